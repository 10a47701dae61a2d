using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapon menu: weaponIds[i] (as UIWeaponUpgrade takes them, e.g. "Shotgun") shows
/// upgradeMarks[i] while its next level can be made.
/// </summary>
public class WeaponInfoMenu : MonoBehaviour {
	public static WeaponInfoMenu instance;
	public GameObject menu;
	public List<string> weaponIds = new List<string>();
	public List<GameObject> upgradeMarks = new List<GameObject>();

	void Awake(){
		instance = this;
	}

	public void OpenShop(){
		menu.SetActive(true);
		CheckWeapons();
	}

	public void CheckWeapons(){
		for(int i = 0; i < weaponIds.Count; i++){
			upgradeMarks[i].SetActive(UIWeaponUpgrade.instance.HasUpgrade(weaponIds[i]));
		}
	}
}
