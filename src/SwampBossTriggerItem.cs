using UnityEngine;

/// <summary>
/// Set by TriggerSwampBossZone while the player is in the boss's zone.
/// </summary>
public class SwampBossTriggerItem : MonoBehaviour {
	public bool player;
}
