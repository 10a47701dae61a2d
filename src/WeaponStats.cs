using UnityEngine;

[System.Serializable]
public class WeaponStats{
	//used by the weapon.cs
	//used by the shop
	//used by the foxtrail

	//these are all local variables that are spawned but load a prefab
	public string weaponID;
	public string weaponName;//the name in the weapon menu
	public float fireInterval = .2f;//rate of fire
	public int iconRate = 1;//a 1 - 5 for the shop icon
	public int iconPower = 4;//a 1 -5 for the shop icon
	public string weaponToken;
	public float damage;
	public string ammoID;
	public float delayTime;//this isnt a good thing the press and hold in the foxtrail needs this.
	public float projectileSpeed;
	public float range;
	public float projectileCount;
	public int level;//this is the level of THIS weapon used by the shop and destructiblePlayer Character
	public int weaponLevel;//this is the overall level of the weapon, this is the way to increase those level 1 -5 steps shown in the shop
	public Sprite weaponIcon;
	public Sprite weaponinfo;
	public Sprite weapontitle;
	public Sprite weaponequipInfo;
	public Sprite weaponAlreadyMax;
	public int cost;
	public int goldCost;
	public float animationSpeed;
	public int ammoCount;//the set ammo count. (set up in inspector)
	public int ammoCost;
	public string description;
	public float critChance;
	public float critAmount;
	//these aremy buffs
	public int maxAmmo;
	public float damageVsBlockers;
	public int passTrhough;
	public string fireMode;
	public float explosiveRange;
	/// <summary>
	/// Copies only part of the fields: icons, sprites, goldCost, ammoCount, ammoCost, description,
	/// iconRate, iconPower and weaponToken are left unchanged, so those must be set elsewhere.
	/// </summary>
	public void SetWeaponStats(WeaponStats stats){
		weaponID = stats.weaponID;
		weaponName = stats.weaponName;
		fireInterval = stats.fireInterval;
		damage = stats.damage;
		ammoID = stats.ammoID;
		delayTime = stats.delayTime;
		projectileSpeed = stats.projectileSpeed;
		range = stats.range;
		weaponLevel = stats.weaponLevel;
		level = stats.level;
		cost = stats.cost;
		maxAmmo = stats.maxAmmo;
		fireMode = stats.fireMode;
		passTrhough = stats.passTrhough;
		animationSpeed = stats.animationSpeed;
		critChance = stats.critChance;
		critAmount = stats.critAmount;
		damageVsBlockers = stats.damageVsBlockers;
		projectileCount = stats.projectileCount;
		explosiveRange = stats.explosiveRange;
	}
}
