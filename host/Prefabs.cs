/*
 * Builds every prefab in code and registers it by name with Engine.NewPrefab, so later
 * Engine.Prefab lookups find it. Register runs the builders in dependency order: projectiles
 * before the weapons that point at them, and weapons, pickups and the enemy grenade before the
 * enemies that carry or drop them. The finished boss prefab is then fetched back and extended.
 * Each builder adds its components, sets the fields the generic wiring can't guess, and ends with
 * Fill so the remaining blank fields get children. The two MonoBehaviours at the end poll
 * character state each frame where an animation event would otherwise call in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// The prefabs, built in code and registered by the names the data (src/Resources) and the
/// scenes use: weapons, zombies, projectiles, grenades, pickups, effects, popups and list rows.
/// </summary>
public static class Prefabs
{
	// Weapons/<id>: ranged or melee, and the projectile a ranged one fires.
	static readonly (string id, bool ranged, string projectile)[] weapons = {
		("Wep_Pistol_0", true, "Projectile"), ("Wep_Pistol_1", true, "Projectile"),
		("Wep_Shotgun_0", true, "Projectile"), ("Wep_Shotgun_1", true, "Projectile"),
		("Wep_Knife_0", false, null), ("Wep_Knife_1", false, null),
		("Wep_Claw_0", false, null), ("Wep_Cleaver_0", true, "Projectile_Enemy"),
		("Wep_BirdBomb_0", false, null), ("Wep_Bite_0", false, null), ("Wep_Smash_0", false, null) };

	public static void Register()
	{
		// Projectiles come first because MakeWeapon reads Engine.Prefab of the projectile for the
		// ranged weapons registered next; team 0 is the player's side and team 1 the enemies', as
		// Zombie sets.
		Shot("Projectile", 0);
		Shot("Projectile_Enemy", 1);
		// Registered weapons pass enemy false, so they keep the ammo count their component starts
		// with.
		foreach (var w in weapons) MakeWeapon(Engine.NewPrefab(w.id), w.id, false);
		Bomb("Grenade", 0);
		Bomb("Grenade_Enemy", 1);
		Pick("PickUp_Coin", PickUp.ItemType.coin);
		Pick("PickUp_Token", PickUp.ItemType.token);
		Pick("PickUp_XP", PickUp.ItemType.xp);
		Pick("PickUp_Health", PickUp.ItemType.health);
		Pick("PickUp_Grenade", PickUp.ItemType.grenade);
		Pick("PickUp_Key", PickUp.ItemType.key);
		// Only the ammo pickup gets an amount and id here (10 rounds); the other pickups keep
		// their component's defaults.
		var ammo = Pick("PickUp_Ammo", PickUp.ItemType.ammo);
		ammo.amount = 10;
		ammo.id = "Ammo_9mm";
		// One effect prefab per EffectManager.EffectType value, named "Effect_" plus the value's
		// name, which is how Level's EffectManager list fetches them; each gets a returnDelay of 1
		// second.
		foreach (EffectManager.EffectType t in Enum.GetValues(typeof(EffectManager.EffectType)))
			Prefab("Effect_" + t, typeof(EffectObject)).GetComponent<EffectObject>().returnDelay = 1f;

		// Zombies come after the coin, the enemy grenade and the weapon prefabs, which Zombie
		// fetches or loads by name.
		Zombie<DestructableAICharacter>("Zombie_Common", DestructableAICharacter.EnemyType.common, "Wep_Claw_0");
		Zombie<DestructableAICharacter>("Zombie_Cleaver", DestructableAICharacter.EnemyType.cleaver, "Wep_Cleaver_0");
		Zombie<DestructableAICharacterBird>("Zombie_Condor", DestructableAICharacter.EnemyType.condor, "Wep_BirdBomb_0");
		Zombie<DestructableAICharacter>("Zombie_Darter", DestructableAICharacter.EnemyType.darter, "Wep_Bite_0");
		Zombie<DesructaleCharacterBoss>("Boss_Hulking", DestructableAICharacter.EnemyType.hulking, "Wep_Smash_0");
		// The boss is extended after Zombie has built its "weapon" child: that child is destroyed
		// on death, a deathEffect child plays particles, and BossDeathClip calls DoDeathItems.
		var boss = Engine.Prefab("Boss_Hulking").GetComponent<DesructaleCharacterBoss>();
		boss.destroyOnDeath.Add(boss.weapon.gameObject);
		boss.particlesOnDeath.Add(Obj("deathEffect", boss.gameObject).AddComponent<ParticleSystem>());
		boss.gameObject.AddComponent<BossDeathClip>();

		Prefab("UIHealthBar", typeof(UIHealthBar));
		Popup("TextPopup");
		Popup("TextPopup_Crit");
		Prefab("UIRewardItem", typeof(UIRewardItem));
		Prefab("UISalvageItem", typeof(UISalvageItem));
		Prefab("AdRewardsItem", typeof(AdRewardsItem));
		// Resupply gets a bare registered prefab and adds the UIResupplyItem itself, set to ammo.
		Resupply(Engine.NewPrefab("UIResupplyItem"), UIResupplyItem.SupplyType.ammo);
		var crate = Prefab("AdDropItem", typeof(AdDropItem));
		// The crate needs the ground mask for the raycast in AdDropItem.Setup, and a 1 by 1
		// trigger box for the player to walk into.
		crate.GetComponent<AdDropItem>().groundLayer = GroundMask;
		Box(crate, 1f, 1f, true);
	}

	/// <summary>A registered prefab with these components, its blank fields filled.</summary>
	static GameObject Prefab(string name, params Type[] comps)
	{
		// Fill runs after every component is added, so it sees the public fields of each one.
		var go = Engine.NewPrefab(name);
		foreach (Type t in comps) go.AddComponent(t);
		Fill(go);
		return go;
	}

	/// <summary>A Weapon on go, as Weapons/id describes it; enemies never run out.</summary>
	static Weapon MakeWeapon(GameObject go, string id, bool enemy)
	{
		var entry = weapons.First(w => w.id == id);
		var weapon = go.AddComponent<Weapon>();
		weapon.id = id;
		weapon.type = entry.ranged ? Weapon.WeaponType.ranged : Weapon.WeaponType.melee;
		weapon.projectile = Engine.Prefab(entry.projectile);
		weapon.soundType = UnitSoundManager.UnitSoundType.weapon;
		// Stats come from the WeaponInfo asset Weapons/<id>; attackRange copies its range, so
		// Strike reaches that range plus 0.75.
		weapon.myStats = ((WeaponInfo)Resources.Load("Weapons/" + id)).myStats;
		weapon.attackRange = weapon.myStats.range;
		// Enemy weapons start with 999 rounds; Attack still spends one per shot.
		if (enemy) weapon.currentAmmoCount = 999;
		Fill(go);
		return weapon;
	}

	static void Shot(string name, int team)
	{
		var go = Prefab(name, typeof(Projectile));
		go.GetComponent<Projectile>().team = team;
		// A 0.3 by 0.3 trigger box: projectiles detect hits without pushing bodies.
		Box(go, 0.3f, 0.3f, true);
	}

	static void Bomb(string name, int team)
	{
		var go = Prefab(name, typeof(Grenade), typeof(Rigidbody2D));
		go.GetComponent<Grenade>().team = team;
		// The grenade's box is solid, so with its Rigidbody2D it lands on ground instead of
		// falling through; pickups below are built the same way.
		Box(go, 0.3f, 0.3f, false);
	}

	static PickUp Pick(string name, PickUp.ItemType type)
	{
		var go = Prefab(name, typeof(PickUp), typeof(UIMovementItem), typeof(Rigidbody2D));
		go.GetComponent<PickUp>().type = type;
		Box(go, 0.4f, 0.4f, false);
		return go.GetComponent<PickUp>();
	}

	static void Popup(string name)
	{
		var go = Engine.NewPrefab(name);
		var popup = go.AddComponent<TextPopup>();
		popup.myTransform = go.AddComponent<RectTransform>();
		popup.lifeTime = 1f;
		// Over its 1 second life the popup keeps scale 1, moves along 0 to 1 and fades from 1 to
		// 0, each linearly.
		popup.scaleCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
		popup.moveCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		popup.fadeCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
		Fill(go);
	}

	/// <summary>A resupply row: maxIcon carries the "full" text.</summary>
	public static UIResupplyItem Resupply(GameObject go, UIResupplyItem.SupplyType type)
	{
		// Reuses a UIResupplyItem already on go, else adds one, so ReadyMenu can pass in bare
		// children.
		var item = go.GetComponent<UIResupplyItem>() ?? go.AddComponent<UIResupplyItem>();
		item.supplyType = type;
		item.maxIcon = Obj("maxIcon", go, typeof(Text));
		Fill(go);
		return item;
	}

	/// <summary>
	/// An enemy (team 1): body box, rigidbody, its weapon on a "weapon" child, the stats of
	/// Zombies/id, a coin to drop.
	/// </summary>
	static void Zombie<T>(string id, DestructableAICharacter.EnemyType type, string weaponId) where T : DestructableCharacter
	{
		var go = Engine.NewPrefab(id);
		var z = go.AddComponent<T>();
		z.team = 1;
		z.rigidBody = go.AddComponent<Rigidbody2D>();
		// A 0.8 by 1.6 body box offset up by half its height, so its bottom edge sits at the
		// pivot.
		var box = Box(go, 0.8f, 1.6f, false);
		box.offset = new Vector2(0f, 0.8f);
		z.myCollider = box;
		z.myBoxCollider = box;
		z.soundManager = go.AddComponent<UnitSoundManager>();
		z.soundManager.weaponClip = Resources.Load<AudioClip>("sfx_" + weaponId);
		var weaponObj = Obj("weapon", go);
		z.weapon = weaponObj.transform;
		// The enemy's single weapon lives on the "weapon" child, built with enemy true.
		z.weapons = new List<Weapon> { MakeWeapon(weaponObj, weaponId, true) };
		z.firepoint = Obj("firepoint", weaponObj).transform;
		z.firepoint.localPosition = new Vector3(-0.5f, 1f, 0f);	// the muzzle on the side enemies face at first (left)
		z.myStats = new Stats();
		// A fresh Stats is filled through SetStats from the CharacterInfo asset Zombies/<id>; the
		// gravity check below reads these stats.
		z.myStats.SetStats(((CharacterInfo)Resources.Load("Zombies/" + id)).myStats);
		z.itemToDrop = new List<GameObject> { Engine.Prefab("PickUp_Coin") };
		z.numberToDrop = 1;
		z.groundLayer = GroundMask;
		z.grenade = Engine.Prefab("Grenade_Enemy");
		z.myGrenade = Resources.Load("Weapons/Wep_BirdBomb_0") as WeaponInfo;
		// Only a T deriving from DestructableAICharacter gets the enemy type; air types get
		// gravityScale 0 so they hover.
		if (z is DestructableAICharacter ai) ai.zombieType = type;
		if (z.myStats.characterType == Stats.CharacterType.air) z.rigidBody.gravityScale = 0f;
		Fill(go);
	}
}

/// <summary>The boss's death clip: its animation event calls DoDeathItems once the boss has died.</summary>
public class BossDeathClip : MonoBehaviour
{
	void Update()
	{
		// Polls each frame; disabling itself right after the first call limits DoDeathItems to one
		// call.
		var boss = GetComponent<DesructaleCharacterBoss>();
		if (!boss.isDead) return;
		enabled = false;
		boss.DoDeathItems();
	}
}

/// <summary>
/// Stands in for the player's walk animation, whose event calls FootStep at each step while it runs.
/// </summary>
public class WalkClip : MonoBehaviour
{
	float next;

	void Update()
	{
		// Outside running the countdown resets to 0, so the first running frame plays a step at
		// once, then one every 0.35 seconds: running from t=0 steps at 0, 0.35 and 0.70.
		if (GetComponent<DestructableCharacter>().curState != DestructableCharacter.State.running) { next = 0f; return; }
		next -= Time.deltaTime;
		if (next > 0f) return;
		next = 0.35f;
		GetComponent<FootStepManager>().FootStep();
	}
}
