/*
 * Ends the level through UIManager when the player enters.
 */
using UnityEngine;

public class TriggerExit : TriggerBase {
	protected override void DoAction(){
		UIManager.instance.EndLevel();
	}
}
