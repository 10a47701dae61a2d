/*
 * Fills one reward row's icon, title and amount text from a RewardItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdRewardsItem: MonoBehaviour {
	public Image icon;
	public Text title;
	public Text amount;

	public void SetUp(RewardItem item){
		icon.sprite = item.itemIcon;
		title.text = item.itemName;
		amount.text = item.amount.ToString ();
	}
}
