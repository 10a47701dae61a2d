using UnityEngine;

[System.Serializable]//all stats used by a destructable
public class Stats {
	public enum CharacterType{
		ground,//can only walk
		air,//can fly and walk
		water//can swim and walk on land
	}

	public string characterName;//only used by players
	public CharacterType characterType;//used to know were a character can go around a map

	public int level;
	public int xp;
	public int gold;
	public int difficulty;
	//public actual stats below
	public float health;
	public float maxHealth;
	public float speed;
	public float jumpForce;
	public float doubleJumpForce;
	public float meleeDamage;
	public float spawnTime;
	
	
	public float sightRange;
	public float attackRange;
	public float damage;
	
	
	/// <summary>
	/// Every field is copied, characterType included; a new field must be added here or it stays at
	/// its default on copies.
	/// </summary>
	public void SetStats(Stats newStats){
		characterName = newStats.characterName;
		level = newStats.level;
		xp = newStats.xp;
		gold = newStats.gold;
		difficulty = newStats.difficulty;
		health = newStats.health;
		maxHealth = newStats.maxHealth;
		speed = newStats.speed;
		jumpForce = newStats.jumpForce;
		doubleJumpForce = newStats.doubleJumpForce;
		meleeDamage = newStats.meleeDamage;
		spawnTime = newStats.spawnTime;
		sightRange = newStats.sightRange;
		attackRange = newStats.attackRange;
		damage = newStats.damage;
		characterType = newStats.characterType;
	}
}
