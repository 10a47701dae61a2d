using UnityEngine;

/// <summary>
/// The swamp's boss; TriggerSwampBossZone holds it.
/// </summary>
public class DestructableCharacterBossSwamp : DesructaleCharacterBoss {
}
