using UnityEngine;

public class TriggerSwampBossZone : TriggerBase {
	public DestructableCharacterBossSwamp swampBoss;//set by triggeritem (unity)
	public SwampBossTriggerItem myItem;//set by triggeritem (unity)

	/// <summary>
	/// Marks the player inside the zone for the boss item.
	/// </summary>
	protected override void DoAction(){
		myItem.player = true;
		
	}
	
	/// <summary>
	/// Any collider leaving clears the flag, with no tag check.
	/// </summary>
	protected virtual void OnTriggerExit2D(Collider2D other){
		myItem.player = false;
		triggered = false;
	}
}
