/*
 * Keeps the lives panel current every frame while it is open. Icons below the life count are full,
 * the one at the count fills as the next life's wait runs down, and any later ones are empty. The
 * label shows the minutes and seconds left, or FULL once the count reaches the maximum.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The lives panel: a heart per life (the next one filling up) and the time to the next life.
/// </summary>
public class UILifeRegen : MonoBehaviour {
	public static UILifeRegen instance;

	public GameObject menu;
	public List<UILifeIcon> icons = new List<UILifeIcon>();
	public Text nextLifeTime;

	void Awake(){
		instance = this;
	}

	public void SetUp(){
		menu.SetActive(true);
		Refresh();
	}

	public void Update(){
		if(menu && menu.activeSelf){
			Refresh();
		}
	}

	void Refresh(){
		TimeSpan left = PlayerInfo.instance.GetTimeToNextLife();
		int lives = PlayerInfo.instance.lives;
		for(int i = 0; i < icons.Count; i++){
			if(i < lives){
				icons[i].SetSFillAmount(1);
			}
			else if(i == lives){
				// For example, if LifeMinutes were 30 and 12 minutes were left, the filling icon
				// would show 1 − 12/30 = 0.6.
				icons[i].SetSFillAmount(1f - (float)(left.TotalMinutes / PlayerInfo.LifeMinutes));
			}
			else{
				icons[i].SetSFillAmount(0);
			}
		}

		if(lives >= PlayerInfo.MaxLives){
			nextLifeTime.text = "FULL";
		}
		else{
			// Minutes are the whole total, so a wait longer than an hour shows as 75:00, not
			// 15:00.
			nextLifeTime.text = ((int)left.TotalMinutes).ToString("00") + ":" + left.Seconds.ToString("00");
		}
	}

	public void OnClickClose(){
		menu.SetActive(false);
	}
}
