using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player. Weapons, ammo, grenades and health come from PlayerInfo when the level starts:
/// every inventory key starting "Wep_" is a WeaponInfo (Weapons/key) whose prefab is made under
/// the weapon holder, its rounds are inventory[ammoID]. The HUD is refreshed on every change.
/// </summary>
public class DestructablePlayerCharacter : DestructableCharacter {

	public static DestructablePlayerCharacter player;

	public float invTimer;
	public float invulnerableTime = 1f;
	public int grenadeCount;
	public int healthPacks;
	public Transform camTarget;
	public Vector3 lastcheckPoint;

	PlayerStat playerStat;
	bool moved;
	bool jumping;
	bool falling;
	float lastY;

	public override void Awake()
	{
		player = this;
		base.Awake();
		playerStat = gameObject.AddComponent<PlayerStat>();
		playerStat.player = this;
	}

	public override void Start()
	{
		base.Start();
		PlayerInfo info = PlayerInfo.instance;
		foreach (KeyValuePair<string, int> pair in info.inventory)
		{
			if (!pair.Key.StartsWith("Wep_"))
			{
				continue;
			}
			WeaponInfo wi = Resources.Load("Weapons/" + pair.Key) as WeaponInfo;
			GameObject go = Instantiate(wi.myPrefab, weapon.position, Quaternion.identity) as GameObject;
			go.transform.SetParent(weapon);
			Weapon w = go.GetComponent<Weapon>();
			w.myStats = wi.myStats;
			int ammo;
			info.inventory.TryGetValue(w.myStats.ammoID, out ammo);
			w.currentAmmoCount = ammo;
			weapons.Add(w);
		}
		grenadeCount = info.grenades;
		myStats.maxHealth = info.maxHealth;
		myStats.health = info.currentHealth;
		ShowWeapon();
		lastcheckPoint = transform.position;
		playerStat.SaveStats();
		RefreshHud();
	}

	protected override void Update()
	{
		base.Update();
		if (invTimer > 0f)
		{
			invTimer -= Time.deltaTime;
		}
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		// landed: it came down and has stopped coming down
		float y = transform.position.y;
		if (jumping && !freeze)
		{
			if (y < lastY - 0.0001f)
			{
				falling = true;
			}
			else if (falling)
			{
				jumping = falling = false;
				UIManager.instance.CanJump();
			}
		}
		lastY = y;
	}

	void LateUpdate()
	{
		// the move buttons call MoveLeft/MoveRight every frame they are held
		if (!moved && curState == State.running)
		{
			Stop();
		}
		moved = false;
		CameraFollow.instance.Follow();
	}

	public void MoveLeft()
	{
		if (CanAct())
		{
			moved = true;
			Move(Vector2.left);
		}
	}

	public void MoveRight()
	{
		if (CanAct())
		{
			moved = true;
			Move(Vector2.right);
		}
	}

	public void TurnLeft()
	{
		if (CanAct())
		{
			Face(true);
		}
	}

	public void TurnRight()
	{
		if (CanAct())
		{
			Face(false);
		}
	}

	public void Jumped()
	{
		jumping = true;
		if (!CanAct())
		{
			// no jump: the next FixedUpdate counts it as landed, so the button works again
			falling = true;
			return;
		}
		falling = false;
		rigidBody.velocity = new Vector2(rigidBody.velocity.x, myStats.jumpForce);
	}

	public override void Attack()
	{
		base.Attack();
		RefreshHud();
	}

	/// <summary>
	/// A swipe: the knife (first melee weapon) hits the nearest enemy.
	/// </summary>
	public void MeleeAttack()
	{
		if (!CanAct() || !canAttack)
		{
			return;
		}
		Strike(weapons.Find(x => x.type == Weapon.WeaponType.melee));
		StartCoroutine(AttackDelay());
		myAnim.SetTrigger("Melee");
	}

	public void ThrowGrenade()
	{
		if (!CanAct() || grenadeCount <= 0)
		{
			return;
		}
		grenadeCount--;
		GameObject go = Instantiate(grenade, firepoint.position, Quaternion.identity) as GameObject;
		go.GetComponent<Grenade>().myStats.SetWeaponStats(myGrenade.myStats);
		go.GetComponent<Rigidbody2D>().velocity = new Vector2(lookingLeft ? -5f : 5f, 5f);
		RefreshHud();
	}

	public void SwitchWeapon()
	{
		if (isDead)
		{
			return;
		}
		currentWeapon = (currentWeapon + 1) % weapons.Count;
		ShowWeapon();
		RefreshHud();
	}

	void ShowWeapon()
	{
		for (int i = 0; i < weapons.Count; i++)
		{
			weapons[i].gameObject.SetActive(i == currentWeapon);
		}
	}

	public void AddCoin(int amount)
	{
		UISalvage.instance.AddCoins(amount);
		RefreshHud();
	}

	/// <summary>
	/// Adds rounds to every weapon using ammoId, up to maxAmmo x the bag's ammoMultiplier.
	/// </summary>
	public void AddAmmo(string ammoId, int amount)
	{
		foreach (Weapon w in weapons)
		{
			if (w.myStats.ammoID == ammoId)
			{
				w.currentAmmoCount = Mathf.Min(w.currentAmmoCount + amount, MaxAmmo(w));
			}
		}
		RefreshHud();
	}

	public void AddGrenade(int amount)
	{
		grenadeCount = Mathf.Min(grenadeCount + amount, PlayerInfo.instance.myBag.grenadeCount);
		RefreshHud();
	}

	public void AddHealthPack(int amount)
	{
		healthPacks = Mathf.Min(healthPacks + amount, UIManager.instance.healthPacks.Count);
		RefreshHud();
	}

	int MaxAmmo(Weapon w)
	{
		return Mathf.CeilToInt(w.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier);
	}

	public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
	{
		if (isDead || invTimer > 0f)
		{
			return;
		}
		invTimer = invulnerableTime;
		UIManager.instance.damaged = true;
		base.TakeDamage(amount, criticalHit, ignorehealthpacks);
		RefreshHud();
	}

	/// <summary>
	/// At zero health a health pack brings the player back to full, except for a fall (a death
	/// zone) or when ignorehealthpacks.
	/// </summary>
	public override void DeadCheck(bool ignorehealthpacks = false)
	{
		if (myStats.health <= 0f && healthPacks > 0 && !ignorehealthpacks && !diedFromFall)
		{
			healthPacks--;
			myStats.health = myStats.maxHealth;
			return;
		}
		base.DeadCheck(ignorehealthpacks);
	}

	protected override void EnterDead()
	{
		base.EnterDead();
		GameManager.instance.PlayerDied();
	}

	protected override void DoDead()
	{
		// the player stays; Continue brings it back
	}

	/// <summary>
	/// Alive again at the last checkpoint with the stats saved there.
	/// </summary>
	public void Continue()
	{
		playerStat.LoadStats(false);
		isDead = false;
		diedFromFall = false;
		freeze = false;
		transform.position = lastcheckPoint;
		rigidBody.velocity = Vector2.zero;
		jumping = falling = false;
		ChangeState(State.idle);
		UIManager.instance.CanJump();
		RefreshHud();
	}

	public void SaveAtCheckpoint()
	{
		lastcheckPoint = transform.position;
		playerStat.SaveStats();
		PlayerInfo info = PlayerInfo.instance;
		info.currentHealth = myStats.health;
		info.grenades = grenadeCount;
		foreach (Weapon w in weapons)
		{
			info.inventory[w.myStats.ammoID] = w.currentAmmoCount;
		}
		info.SavePlayerData(false);
	}

	public void UpdateSightRange()
	{
		myTargetManager.range = myStats.sightRange;
	}

	void RefreshHud()
	{
		UIManager ui = UIManager.instance;
		ui.SetHealth(myStats.health / myStats.maxHealth);
		ui.SetHealthPacks(healthPacks);
		ui.SetGrenadeCount(grenadeCount);
		ui.SetGrenadeTotal(PlayerInfo.instance.myBag.grenadeCount);
		ui.SetCoinAmount(UISalvage.instance.coinsCollected);
		Weapon cur = weapons[currentWeapon];
		bool hasOther = weapons.Exists(x => x != cur && x.type == Weapon.WeaponType.ranged && x.currentAmmoCount > 0);
		ui.SetAmmoCount(cur.currentAmmoCount, hasOther);
		ui.SetAmmoTotal(MaxAmmo(cur));
		ui.SetWeaponIcon(cur.myStats.weaponIcon, (cur.myStats.weaponLevel + 1).ToString());
	}
}
