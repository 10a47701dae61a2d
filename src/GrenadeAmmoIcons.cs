using UnityEngine;
using UnityEngine.UI;
public class GrenadeAmmoIcons : MonoBehaviour {
	public GameObject menu;
	public Text currentCount;
	public Text cost;
	public GameObject buyObj;
	public GameObject cannotAfford;
	public GameObject max;
	private int gCost = 10;


	// Use this for initialization
	public void OnEnable () {
		SetUp();
	}
	
	
	public void SetUp(){
		// Shown as owned/capacity, for example 3/5.
		currentCount.text = PlayerInfo.instance.grenades.ToString() + "/" + PlayerInfo.instance.myBag.grenadeCount.ToString();
		cost.text = gCost.ToString();
		
		// The max object is shown when full and hidden otherwise.
		if(PlayerInfo.instance.grenades >= PlayerInfo.instance.myBag.grenadeCount){
			max.SetActive(true);
		}
		else{
			max.SetActive(false);
		}
	}
	
	
	public void OnClickBuy(){
		// Grenade bought only below the bag's capacity and if gold payment succeeds.
		if(PlayerInfo.instance.grenades < PlayerInfo.instance.myBag.grenadeCount && PlayerInfo.instance.MakePurchaseGold(gCost)){
			PlayerInfo.instance.grenades++;
			SetUp();
		}
		else{
		}
		
	}
	
	public void OnClickBack(){
		menu.SetActive(false);
	}
}
