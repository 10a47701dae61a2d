using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store: category c lists the products Resources "Purchases/&lt;c&gt;_0", "&lt;c&gt;_1", ...
/// in the slots. There is no store billing here: every purchase is answered "unpaid".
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
		AnalyticsManager.instance.SendAttemptIAP(products[slot].id);
		Debug.Log("[billing] " + products[slot].id + ": unpaid");
		unpaidMessage.SetActive(true);
	}
}
