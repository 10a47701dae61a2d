/*
 * When the player enters, sets the player's sight and attack ranges from this trigger and has the
 * controller update its sight range.
 */
using UnityEngine;

public class TriggerSightRange : TriggerBase {
	public float range = 30;
	public float attackRange = 30;

	protected override void DoAction(){
		UIManager.instance.playerController.myStats.sightRange = range;
		UIManager.instance.playerController.myStats.attackRange = attackRange;
		UIManager.instance.playerController.UpdateSightRange();
	}
}
