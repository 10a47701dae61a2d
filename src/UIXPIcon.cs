/*
 * Shows the player's level and an XP bar whose fill is squeezed into the range between min and
 * max. Start fills both from PlayerInfo, and SetXP can be called later with a fraction from 0 to
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIXPIcon : MonoBehaviour {

    public static UIXPIcon instance;
    public Image xPBar;
    public Text level;
    public Text xpAmt;

    public float min = 0.065f;
    public float max = 0.831f;

    public void Awake()
    {
        instance = this;
    }

	public void Start () {

        level.text = PlayerInfo.instance.level.ToString();
        SetXP(PlayerInfo.instance.GetXPPercent());

	}

    public void SetXP(float amount)
    {
        // Maps the fraction from 0–1 onto min–max: 0.5 gives (0.831 − 0.065) × 0.5 + 0.065 =
        // 0.448.
        xPBar.fillAmount = ((max - min) * amount) + min;

        // The XP number label is optional; without it only the bar updates.
        if(xpAmt)
        {
            xpAmt.text = PlayerInfo.instance.GetXPNumber();
        }
        

    }

    public void LevelUpCheck()
    {
    }




}
