/*
 * Loads and saves the player's per-weapon ammo, grenade count and health in PlayerPrefs. The keys
 * are "Ammo_" plus ammoID, "Grenade_" and "Health".
 */
using UnityEngine;

public class PlayerStat : MonoBehaviour{
	public DestructablePlayerCharacter player;

	public void LoadStats(bool firstLoad){
		foreach(Weapon item in player.weapons){
			item.currentAmmoCount = PlayerPrefs.GetInt("Ammo_" + item.myStats.ammoID,0);
		}

		player.grenadeCount = PlayerPrefs.GetInt("Grenade_",0);
		// A missing Health key reads as 0. On first load, health starts at maxHealth instead.
		if(! firstLoad){
			player.myStats.health = PlayerPrefs.GetFloat("Health",0);
		}
		else{
			player.myStats.health = player.myStats.maxHealth;
		}
	}

	public void SaveStats(){
		foreach(Weapon item in player.weapons){
			PlayerPrefs.SetInt("Ammo_" + item.myStats.ammoID,item.currentAmmoCount);
		}
		
		PlayerPrefs.SetInt("Grenade_",player.grenadeCount);
		PlayerPrefs.SetFloat("Health",player.myStats.health);
	}
}
