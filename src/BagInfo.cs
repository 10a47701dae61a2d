using UnityEngine;

/// <summary>
/// The player's bag: how much ammo (times each weapon's maxAmmo) and how many grenades it holds.
/// </summary>
[System.Serializable]
public class BagInfo {
	public float ammoMultiplier = 1f;
	public int grenadeCount = 3;
}
