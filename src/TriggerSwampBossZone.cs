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
	/// The player leaving clears the flag.
	/// </summary>
	protected virtual void OnTriggerExit2D(Collider2D other){
		if(other.tag == "Player"){
			myItem.player = false;
			triggered = false;
		}
	}
}
