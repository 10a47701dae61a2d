using UnityEngine;

/// <summary>
/// A weapon asset (Weapons/Wep_id_level): its stats and the weapon prefab (a Weapon component).
/// </summary>
public class WeaponInfo : ScriptableObject {
	public WeaponStats myStats = new WeaponStats();
	public GameObject myPrefab;
}
