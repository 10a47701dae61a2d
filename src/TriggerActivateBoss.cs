/*
 * When the player enters, activates the boss object and every object in objToStart.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerActivateBoss : TriggerBase {
	public GameObject boss;
	public List<GameObject> objToStart = new List<GameObject>();
	
	protected override void DoAction(){
		boss.SetActive(true);
		foreach(GameObject items in objToStart){
			items.SetActive(true);
		}
	}
}
