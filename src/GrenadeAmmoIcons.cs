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
		
		// The max object is hidden when full and shown otherwise.
		if(PlayerInfo.instance.grenades >= PlayerInfo.instance.myBag.grenadeCount){
			max.SetActive(false);
		}
		else{
			max.SetActive(true);
		}
	}
	
	
	public void OnClickBuy(){
		// Grenade bought only if gold payment succeeds; no capacity check here.
		if(PlayerInfo.instance.MakePurchaseGold(gCost)){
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
