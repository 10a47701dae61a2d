/*
 * Shows the shop menu on click; Awake sets the shared instance.
 */
using UnityEngine;

public class UIDakeShop : MonoBehaviour {
	public static UIDakeShop instance;
	public GameObject menu;

	void Awake(){
		instance = this;
	}

	public void OnClickShow(){
		menu.SetActive(true);
	}
}
