/*
 * Holds the state machine every character shares: Update dispatches on curState, ChangeState fires
 * the matching Animator trigger and runs the entry work for spawn and dead, and Move, Stop and
 * Attack are the calls subclasses make. GameManager's static OnStop and OnStart events pause and
 * resume the body, saving and restoring its freeze and kinematic flags. Attack spends ammo and
 * launches pooled projectiles, or strikes the nearest target from TargetManager, then blocks
 * attacks for the weapon's fireInterval. Death arrives through DeadCheck, stops the body and
 * destroys the object once deadDestroyTimer runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The body shared by the player and the enemies: state machine, movement, facing, weapons and
/// death. Subclasses drive it (the AI from FixedUpdate, the player from its buttons).
/// </summary>
public class DestructableCharacter : Destructable {

	public enum State
	{
		idle,
		running,
		dead,
		spawn
	}
	public State curState;

	public List<Weapon> weapons = new List<Weapon>();
	public int currentWeapon;
	public Rigidbody2D rigidBody;
	public Animator myAnim;
	public TargetManager myTargetManager;
	public List<Animator> weaponEffects = new List<Animator>();
	public UIHealthBar myHealthbar;
	public Destructable myTarget;
	public bool canAttack = true;
	public bool canMelee = true;
	public bool freeze;
	public bool runningCo;
	public bool lookingLeft;
	public Transform weapon;
	public Transform firepoint;
	public Transform body;
	public ParticleSystem smokeEffect;
	/// <summary>
	/// Counted down in DoDead: 3 gives about three seconds from death to Destroy.
	/// </summary>
	public float deadDestroyTimer = 3f;
	public LayerMask groundLayer;
	public GameObject grenade;
	public WeaponInfo myGrenade;
	public Collider2D myCollider;
	public Collider2D myPolyCollider;
	public BoxCollider2D myBoxCollider;
	/// <summary>
	/// Multiplies myStats.speed in Move; 1 keeps the stats' speed.
	/// </summary>
	public float speedOffset = 1f;

	float spawnTimer;
	bool freezeBeforeStop;
	bool kinematicBeforeStop;
	/// <summary>
	/// Indexed by (int)State, so this order must match the enum's: idle, running, dead, spawn.
	/// </summary>
	static readonly string[] stateTriggers = { "Idle", "Run", "Dead", "Spawn" };

	public override void Awake()
	{
		base.Awake();
		// Uses a Rigidbody2D set by the builder, else the one on this object; a TargetManager is
		// added when none is set, and its owner always points back here.
		if (!rigidBody)
		{
			rigidBody = GetComponent<Rigidbody2D>();
		}
		if (!myTargetManager)
		{
			myTargetManager = gameObject.AddComponent<TargetManager>();
		}
		myTargetManager.owner = this;
	}

	public override void Start()
	{
		base.Start();
		// The sight range is read from myStats.sightRange in Start, after Awake.
		myTargetManager.range = myStats.sightRange;
	}

	void OnEnable()
	{
		// Subscribing in OnEnable and leaving in OnDisable keeps disabled or destroyed characters
		// off the static GameManager events.
		GameManager.OnStop += OnStopMovement;
		GameManager.OnStart += OnStartMovement;
	}

	void OnDisable()
	{
		GameManager.OnStop -= OnStopMovement;
		GameManager.OnStart -= OnStartMovement;
	}

	// pause and pop-up menus: hold still until OnStart, then carry on as before
	void OnStopMovement()
	{
		// The previous freeze and isKinematic are saved before being overwritten so
		// OnStartMovement can restore them; kinematic with zero velocity holds the body still
		// against gravity.
		freezeBeforeStop = freeze;
		freeze = true;
		Stop();
		kinematicBeforeStop = rigidBody.isKinematic;
		rigidBody.velocity = Vector2.zero;
		rigidBody.isKinematic = true;
	}

	void OnStartMovement()
	{
		freeze = freezeBeforeStop;
		rigidBody.isKinematic = kinematicBeforeStop;
	}

	public void ChangeState(State s)
	{
		// Move calls this every frame; returning on the same state keeps the Animator trigger from
		// firing again and the spawn timer from restarting.
		if (curState == s)
		{
			return;
		}
		curState = s;
		myAnim.SetTrigger(stateTriggers[(int)s]);
		if (s == State.spawn)
		{
			// Entering spawn starts spawnTime's countdown, after which DoSpawn switches to idle;
			// entering dead runs EnterDead.
			spawnTimer = myStats.spawnTime;
		}
		else if (s == State.dead)
		{
			EnterDead();
		}
	}

	protected virtual void Update()
	{
		switch (curState)
		{
			case State.idle:
				DoIdle();
				break;
			case State.running:
				DoRunning();
				break;
			case State.dead:
				DoDead();
				break;
			case State.spawn:
				DoSpawn();
				break;
		}
	}

	public virtual void FixedUpdate()
	{
	}

	protected void DoIdle()
	{
	}

	protected void DoRunning()
	{
	}

	protected void DoSpawn()
	{
		spawnTimer -= Time.deltaTime;
		if (spawnTimer <= 0f)
		{
			ChangeState(State.idle);
		}
	}

	protected bool CanAct()
	{
		// GameManager.instance is tested before paused, since a scene may have no GameManager.
		return !freeze && !isDead && !(GameManager.instance && GameManager.instance.paused);
	}

	/// <summary>
	/// Runs along dir.x (and dir.y for flyers) at speed x speedOffset and faces that way.
	/// </summary>
	public void Move(Vector2 dir)
	{
		if (isDead || freeze)
		{
			return;
		}
		if (!rigidBody.isKinematic)
		{
			// free to move again after an AI held it with FreezePositionX
			rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
		}
		float speed = myStats.speed * speedOffset;
		// Air types steer vertically too; ground types keep their vertical velocity so gravity and
		// jumps carry on. Speed 5, speedOffset 1 and dir (-1, 0) give velocity x -5 and a left
		// facing.
		float vy = myStats.characterType == Stats.CharacterType.air ? dir.y * speed : rigidBody.velocity.y;
		rigidBody.velocity = new Vector2(dir.x * speed, vy);
		if (dir.x != 0f)
		{
			Face(dir.x < 0f);
		}
		// Only idle and running switch here; spawn and dead are left alone.
		if (curState == State.idle || curState == State.running)
		{
			ChangeState(dir == Vector2.zero ? State.idle : State.running);
		}
	}

	protected void Face(bool left)
	{
		lookingLeft = left;
		Vector3 s = body.localScale;
		// Facing left keeps the x scale positive and facing right makes it negative, whatever its
		// sign was.
		s.x = Mathf.Abs(s.x) * (left ? 1f : -1f);
		body.localScale = s;
	}

	public void Stop()
	{
		rigidBody.velocity = new Vector2(0f, rigidBody.velocity.y);
		if (curState == State.running)
		{
			ChangeState(State.idle);
		}
	}

	/// <summary>
	/// Fires the current weapon: a ranged one sends pooled projectiles along the facing and
	/// spends a round, a melee one hits the nearest enemy within its attackRange.
	/// </summary>
	public virtual void Attack()
	{
		if (!CanAct() || !canAttack)
		{
			return;
		}
		Weapon w = weapons[currentWeapon];
		if (w.type == Weapon.WeaponType.ranged)
		{
			if (w.currentAmmoCount <= 0)
			{
				return;
			}
			w.currentAmmoCount--;
			// projectileCount is truncated to int. Shots fan out 5 degrees apart around the
			// facing: with 3 the offsets are -5, 0 and +5, added to 180 when looking left; with 1
			// the shot flies straight.
			int count = (int)w.myStats.projectileCount;
			for (int i = 0; i < count; i++)
			{
				float angle = (lookingLeft ? 180f : 0f) + (i - (count - 1) * 0.5f) * 5f;
				GameObject go = ObjectPool.instance.GetAnObject(w.projectile, 3, firepoint.position, Quaternion.Euler(new Vector3(0, 0, angle)));
				go.SetActive(true);
				Projectile p = go.GetComponent<Projectile>();
				p.critical = Crit(w);
				// A crit multiplies damage by critAmount: damage 10 with critAmount 2 gives 20.
				p.myStats.damage = p.critical ? w.myStats.damage * w.myStats.critAmount : w.myStats.damage;
				p.myStats.speed = w.myStats.projectileSpeed;
				p.myStats.range = w.myStats.range;
				p.Fired();
			}
			smokeEffect.Play();
		}
		else
		{
			Strike(w);
		}
		// Cooldown, animation and sound follow a melee swing even when nothing was in reach; a
		// ranged weapon with no ammo returned before this.
		StartCoroutine(AttackDelay());
		myAnim.SetTrigger("Attack");
		soundManager.PlayUnitSound(w.soundType);
	}

	protected bool Crit(Weapon w)
	{
		// critChance is a percentage: 25 crits about one roll in four, 0 never.
		return Random.Range(0f, 100f) < w.myStats.critChance;
	}

	/// <summary>
	/// Hits the nearest enemy if it is within the weapon's range (with the AI's 0.75 reach,
	/// InAttackRange).
	/// </summary>
	protected void Strike(Weapon w)
	{
		Destructable t = myTargetManager.GetClosestTarget();
		// Reach is attackRange plus 0.75, measured between object positions: a range of 1 hits up
		// to 1.75 units away; no target, or one beyond reach, means no hit.
		if (!t || Vector3.Distance(t.transform.position, transform.position) > w.attackRange + 0.75f)
		{
			return;
		}
		Face(t.transform.position.x < transform.position.x);
		bool crit = Crit(w);
		t.TakeDamage(crit ? w.myStats.damage * w.myStats.critAmount : w.myStats.damage, crit);
	}

	public virtual IEnumerator AttackDelay()
	{
		canAttack = false;
		// The wait is read from the weapon current when the attack starts.
		yield return new WaitForSeconds(weapons[currentWeapon].myStats.fireInterval);
		canAttack = true;
	}

	public override void DeadCheck(bool ignorehealthpacks = false)
	{
		// base.DeadCheck decides isDead; ChangeState's early return limits EnterDead to the first
		// call that finds it dead.
		base.DeadCheck(ignorehealthpacks);
		if (isDead)
		{
			ChangeState(State.dead);
		}
	}

	protected virtual void EnterDead()
	{
		Stop();
		myTarget = null;
	}

	protected virtual void DoDead()
	{
		deadDestroyTimer -= Time.deltaTime;
		if (deadDestroyTimer <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
