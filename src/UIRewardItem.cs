/*
 * Fills one daily-reward card: three amount labels from the reward's first three entries, a "DAY
 * n" title, and one of three looks chosen by state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRewardItem : MonoBehaviour {

    public Sprite dakeIcon;
    public Sprite goldIcon;
    public Sprite tokenIcon;
    public Sprite ammoIcon;

    public Image rewardIcon;
    public GameObject collected;
    public Text dayTitle;
    public GameObject unKnown;

    public Text ammoAmount;
    public Text dakeAmount;
    public Text goldAmount;


    public void SetUp(Reward reward, int day, int state)
    {
        transform.localScale = new Vector3(1, 1, 1);
        // reward.rewards needs at least three entries: index 0 feeds the gold label, 1 the ammo
        // label and 2 the third label.
        goldAmount.text = reward.rewards[0].amount.ToString();
        ammoAmount.text = reward.rewards[1].amount.ToString();
        dakeAmount.text = reward.rewards[2].amount.ToString();

        dayTitle.text = "DAY " + day.ToString();

        // State 0 shows the icon with the collected mark and state 1 shows the icon alone. Any
        // other value hides the icon behind the unknown marker.
        if(state == 0)
        {
            rewardIcon.gameObject.SetActive(true);
            collected.gameObject.SetActive(true);
            unKnown.gameObject.SetActive(false);
        }
        else if(state == 1)
        {
            rewardIcon.gameObject.SetActive(true);
            collected.gameObject.SetActive(false);
            unKnown.gameObject.SetActive(false);
        }
        else
        {
            rewardIcon.gameObject.SetActive(false);
            collected.gameObject.SetActive(false);
            unKnown.gameObject.SetActive(true);
        }



    }

}
