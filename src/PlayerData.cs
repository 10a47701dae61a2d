/*
 * Plain data holder for saved player state. It has scalar progress and currency fields, with times
 * kept as strings, plus arrays of ID/Amount entries for inventory, stats and goals. The three
 * entry classes share the same two-field shape.
 */
using UnityEngine;

public class PlayerData{
	public string PlayerName;
	public int Level;
	public int XP = 0;
	public int Lives;
	public int FBLife = 0;
	public int Gold = 0;
    public int Dake;
	public int CurrentLevel;
	public int CurrentStage;
	public string LastLifeTime;
	public double CurrentHealth;
	public double MaxHealth;
	public int Grenades;
	public string BuffEnds;
	public string RewardDate;
	public int Tutorial = 0;
    public int Shotgun = 0;
    public int DeathMessage = 0;
    public int HasStarterPack = 0;
	public PlayerInventoryItemData[] InventoryItems;
	public PlayerStatItemData[] StatItem;
	public PlayerGoalItem[] GoalItem;

	public int CurrentRewardDay = 0;
}

public class PlayerInventoryItemData{
	public string ID;
	public int Amount;
}

public class PlayerStatItemData{
	public string ID;
	public int Amount;
}

public class PlayerGoalItem{
	public string ID;
	public int Amount;
}
