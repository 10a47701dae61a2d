using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store: category c lists the products Resources "Purchases/&lt;c&gt;_0", "&lt;c&gt;_1", ...
/// in the slots. A purchase asks the store's billing; a paid product is delivered and saved.
/// </summary>
public class UIPurchaseMenu : MonoBehaviour {
	public static UIPurchaseMenu instance;
	public GameObject menu;
	public List<Text> slots = new List<Text>();
	public GameObject unpaidMessage;

	List<PurchaseInfo> products = new List<PurchaseInfo>();

	void Awake(){
		instance = this;
	}

	public void OnClickSelectCatagory(int catagory){
		menu.SetActive(true);
		products.Clear();
		PurchaseInfo p;
		while((p = Resources.Load("Purchases/" + catagory.ToString() + "_" + products.Count.ToString()) as PurchaseInfo) != null){
			products.Add(p);
		}

		for(int i = 0; i < slots.Count; i++){
			slots[i].gameObject.SetActive(i < products.Count);
			if(i < products.Count)
				slots[i].text = products[i].name + " - " + products[i].description + " - " + products[i].costString;
		}
	}

	public void OnClickBuy(int slot){
		PurchaseInfo p = products[slot];
		AnalyticsManager.instance.SendAttemptIAP(p.id);
		if(!Billing.Purchase(p.id)){
			unpaidMessage.SetActive(true);
			return;
		}

		// delivered as the product's item and amount say
		switch(p.item){
			case "gold": PlayerInfo.instance.AddGold(p.amount); break;
			case "dake": PlayerInfo.instance.AddDake(p.amount, false); break;
			case "starter":
				PlayerInfo.instance.hasStarterPack = true;
				MainMenuController.instance.SetMulti();
				break;
		}
		PlayerInfo.instance.SavePlayerData(false);
		AnalyticsManager.instance.SendMadeIAP(p.id, p.cost);
	}
}
