using UnityEngine;

/// <summary>
/// One reward of the in-level video: item is "xp", "gold", "dake" or "ammo".
/// </summary>
[System.Serializable]
public class RewardItem {
	public string item;
	public string itemName;
	public Sprite itemIcon;
	public float chance;
	public int amount;
}
