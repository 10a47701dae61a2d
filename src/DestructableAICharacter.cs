/*
 * Drives a 2D enemy. Start loads weapon stats, adds the enemy to the goal count, then either
 * starts the AI or leaves it shut down until a target turns up. Each physics step first runs the
 * inherited character state (idle, running, dead, spawn) and then, while alive, the AI state (idle
 * wander, passive, patrol, pursue). Attacks go through the DoFire coroutine: ranged weapons fire
 * pooled projectiles and melee weapons damage the target if it is in range, while AttackDelay
 * gates canAttack. On death, DeadCheck counts the kill, returns the health bar and disables
 * colliders, and EnterDead freezes the body and hands out rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DestructableAICharacter : DestructableCharacter {

    /// <summary>
    /// Behaviour layer kept in curAIState, separate from the inherited curState that FixedUpdate
    /// also switches on.
    /// </summary>
    public enum AIState
    {
        idle,
        patrol,
        pursue,
        passive
    }
    public AIState curAIState;

    public enum EnemyType
    {
        common,
        hulking,
        cleaver,
        condor,
        darter
    }
    /// <summary>
    /// Passed to AchivementManager.ZombieKilled when this enemy dies.
    /// </summary>
    public EnemyType zombieType;
    /// <summary>
    /// Layers that block walking: idle wandering and pursuit cast a 1-unit ray against these layers
    /// and stand still on a hit.
    /// </summary>
    public LayerMask zBlockLayer;
    /// <summary>
    /// Set by AIStartUp and cleared by AIShutDown.
    /// </summary>
    public bool hasAIStarted = false;
    /// <summary>
    /// When true, Start wakes the AI at once and skips the sight-range check.
    /// </summary>
    public bool startActive;
    public bool ambush;

    public float rotSpeed = 10;
    /// <summary>
    /// Switches WeaponTrack to its alternative angle math and gives right-facing ranged projectiles
    /// an extra 180 degrees of z rotation.
    /// </summary>
    public bool reverseRot;

    /// <summary>
    /// Seconds left in the current idle wander walk; while it is above zero, DoAIIdle walks in
    /// rdirection.
    /// </summary>
    public float rtimer = 0;
    /// <summary>
    /// Seconds left in the idle pause between walks. The initial value of 1 means a new enemy
    /// pauses for one second before its first walk.
    /// </summary>
    public float rdelay = 1f;
    /// <summary>
    /// Wander direction: 0 walks left and any other value walks right.
    /// </summary>
    public int rdirection = 0;

    /// <summary>
    /// Only counted enemies are added to GoalManager's zombie total in Start; kills are counted in
    /// DeadCheck either way.
    /// </summary>
    public bool counted = false;

    public override void Awake()
    {
        base.Awake();
    }
    public override void Start()
    {
        base.Start();

        if (counted)
        {
            GoalManager.instance.numberofZombies++;
            GoalManager.instance.SetNumberOfEnemies();
        }

        // Loads the WeaponInfo asset at "Weapons/" plus the current weapon's id and writes its
        // stats onto the prefab's Weapon component.
        WeaponInfo tempWep = Resources.Load("Weapons/" + weapons[currentWeapon].id) as WeaponInfo;

        Weapon prefabWeapon = tempWep.myPrefab.GetComponent<Weapon>();
        prefabWeapon.myStats.SetWeaponStats(tempWep.myStats);

        // Attack range always comes from weapons[0], whatever currentWeapon is.
        myStats.attackRange = weapons[0].myStats.range;

        ChangeState(State.spawn);

        if (startActive)
        {
            AIStartUp();
        }


        else
        {
            // A positive sightRange leaves the enemy shut down until GetTarget finds a target and
            // calls AIStartUp; with zero sight there is nothing to wait for, so it starts at once.
            if (myStats.sightRange > 0f)
            {
                AIShutDown();

            }
            else
            {
                AIStartUp();
            }
        }
    }

    public virtual void AIShutDown()
    {
        // Freezes position and rotation and makes the body kinematic, so a dormant enemy neither
        // walks nor falls.
        rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation| RigidbodyConstraints2D.FreezePositionX|RigidbodyConstraints2D.FreezePositionY;
        rigidBody.isKinematic = true;
        myAnim.enabled = false;
        hasAIStarted = false;
        myTargetManager.ShutDown();

        ReturnHealthBar();
        //SHOOT SHUT DOWN
        StopCoroutine("DoFire");
        // Bounds check, because weaponEffects may hold fewer entries than there are weapons.
        if (weaponEffects.Count > currentWeapon)
        {
            weaponEffects[currentWeapon].SetTrigger("Fire");
        }
    }
    public virtual void AIStartUp()
    {
        // A dead enemy is never woken again.
        if(isDead)
        {
            return;
        }

        // Fetches a bar only if none is held, so repeated wake-ups do not take extra bars from the
        // pool.
        SetUpHealthBar();

        if (rigidBody)
        {
            rigidBody.isKinematic = false;

            if (myStats.speed != 0f)
            {
                // The second assignment replaces the first, leaving only rotation frozen so the
                // enemy can move in X and Y.
                rigidBody.constraints = RigidbodyConstraints2D.None;
                rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            else
            {
                // Stationary enemies (speed 0) are pinned in X but can still fall.
                rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            }
        }


        // Starts the attack cooldown, so a freshly woken enemy cannot strike until fireInterval +
        // 0.3 seconds have passed.
        AttackDelayStart();
        myAnim.enabled = true;
        hasAIStarted = true;
        if (weaponEffects.Count > currentWeapon)
        {
            weaponEffects[currentWeapon].SetTrigger("Fire");
        }
    }

    public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        if (isDead)
        {
            // Checked before base.TakeDamage so hits on a corpse show no damage number.
            return;
        }

        base.TakeDamage(amount, criticalHit, ignorehealthpacks);

        if(myHealthbar)
        {
            // The bar shows the health fraction, e.g. 30 of 120 gives 0.25. If the killing blow
            // already returned the bar, myHealthbar is null and this is skipped.
            myHealthbar.SetHealth(myStats.health / myStats.maxHealth);
        }

        if (criticalHit)
        {
            // Damage text pops up 2 units above the enemy, using the critical style for critical
            // hits.
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.critDamage, transform.position + (Vector3.up * 2), UICombatText.instance.SetNumber(amount));
        }

        else
        {
            UICombatText.instance.ShowText(UICombatText.PopUpTypes.damage, transform.position + (Vector3.up * 2), UICombatText.instance.SetNumber(amount));
        }
    }
    public override void DropItem()
    {
        if (itemToDrop.Count > 0)
        {
            for (int i = 0; i < numberToDrop; i++)
            {
                // The integer Random.Range excludes its upper bound, so each drop splits into 3 or
                // 4 pickups, or into 1 when showFX is off.
                int rint = Random.Range(3, 5);

                if(!XPManager.instance.showFX)
                {
                    rint = 1;
                }

                for (int j = 0; j < rint; j++)
                {
                    GameObject tempGo = ObjectPool.instance.GetAnObject(itemToDrop[Random.Range(0, itemToDrop.Count)], 10, transform.position);
                    tempGo.SetActive(true);
                    tempGo.GetComponent<PickUp>().StartUp(transform.position);
                    // Each pickup carries gold divided by the split, rounded up. For example, 10
                    // gold split 3 ways gives 4 per pickup, 12 in total, so the total can exceed
                    // myStats.gold.
                    tempGo.GetComponent<PickUp>().amount = Mathf.CeilToInt((float)myStats.gold/(float)rint);
                    // Pushes the pickup upward with a horizontal impulse of -3 to 2 whole units,
                    // scattering the drops.
                    tempGo.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-3, 3), 5), ForceMode2D.Impulse);
                }
            }
        }
    }
    // AI ATTACK
    public override IEnumerator AttackDelay()
    {
        // Blocks attacks for fireInterval + 0.3 seconds, e.g. 1.3 s for a 1 s interval. The extra
        // 0.3 s equals the wind-up wait in DoFire.
        canAttack = false;
        yield return new WaitForSeconds(weapons[currentWeapon].myStats.fireInterval + 0.3f);
        canAttack = true;
    }
    public override void DeadCheck(bool ignorehealthpacks = false)
    {
        // do normal death stuff
        base.DeadCheck(ignorehealthpacks);

        // Runs only once base.DeadCheck has marked the enemy dead.
        if (isDead)
        {
            //Achivement Stuff
            GoalManager.instance.numberOfKills++;
            GoalManager.instance.SetNumberOfEnemies();
            // Clear from lists
            UIManager.instance.playerController.myTargetManager.Died(this);

            // Remove Healthbar
            ReturnHealthBar();
            // Turn off colliders
            if(myCollider)
            {
                // Colliders are turned off so the corpse no longer blocks movement or takes hits.
                myCollider.enabled = false;
            }
            if (myPolyCollider)
            {
                myPolyCollider.enabled = false;
            }
            if (myBoxCollider)
            {
                myBoxCollider.enabled = false;
            }

         
        }

    }
    public virtual void ReturnHealthBar()
    {
        if (myHealthbar && myHealthbar.gameObject)
        {
            // Clears the bar's links to this enemy before it goes back to the pool, so a reused
            // bar does not track a dead unit.
            myHealthbar.myUnit = null;
            myHealthbar.des = null;
            ObjectPool.instance.ReturnAnObjectPosition(myHealthbar.gameObject);
        }
        // Cleared even when no bar object existed, so SetUpHealthBar will fetch a fresh one.
        myHealthbar = null;
    }
    protected override void EnterDead()
    {
        base.EnterDead();

        if (rigidBody)
        {
            // With zero gravity and position frozen, the corpse stays where it died.
            rigidBody.gravityScale = 0f;
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        }

        // Rewards spawn 1 unit above the corpse; the XP amount uses the difficulty set in
        // SetUpHealthBar.
        XPManager.instance.AddXPItem(myStats.xp, myStats.difficulty, transform.position + Vector3.up);
        TokenManager.instance.DropToken(transform.position + Vector3.up);
        AchivementManager.instance.ZombieKilled(zombieType);
        LeaderboardManager.instance.AddScore(LeaderBoardInfo.LeaderboardType.kills, 1);
    }


    // AI CHARACTER


    //Make health bar
    public virtual void SetUpHealthBar()
    {
        if (!myHealthbar)
        {
            // Difficulty is worked out from level before the bar is fetched and is used again for
            // XP in EnterDead.
            myStats.difficulty = PlayerInfo.instance.GetDifficulty(myStats.level);
            myHealthbar = UIHealthBarManager.instance.GetHealthBar(this);
        }
    }


    // AI Stuff
    public virtual void GetTarget()
    {
        // Only looks for a new target when none is held; acquiring one wakes a dormant enemy.
        if (myTarget == null)
        {
            myTarget = myTargetManager.GetClosestTarget();
            // if we have a target, do the ai stuff like patrol
            if (myTarget)
            {
                AIStartUp();
            }
        }
        // we have a target, so i am going to chase it
        if (myTarget != null)
        {
            // Any held target switches the AI to pursue; ChangeAIState ignores the call if it is
            // already pursuing.
            ChangeAIState(AIState.pursue);
        }
    }
    public virtual bool InAttackRange()
    {
        // Adds 0.75 units of slack, e.g. attackRange 2 accepts targets up to 2.75 away. Uses full
        // 3D distance, and myTarget must not be null.
        if(Vector3.Distance(myTarget.transform.position, transform.position) <= myStats.attackRange + 0.75f)
        {
            return true;
        }
        return false;
    }
    public override void Attack()
    {
        // Facing is updated before the freeze and canMelee checks, so the enemy turns toward its
        // target even when it cannot attack.
        LookInDirection();

        if(freeze)
        {
            return;
        }

        if(!canMelee)
        {
            return;
        }

        if (myTarget && weapon)
        {
            if (myTarget.targetPoint)
            {
                WeaponTrack(myTarget.targetPoint.position);
            }
            else
            {
                WeaponTrack(myTarget.transform.position);
            }
        }
        if (canAttack)
        {
            // Started by name so that AIShutDown's StopCoroutine("DoFire") can stop it.
            StartCoroutine("DoFire");
        }
    }
    protected void AttackDelayStart()
    {
        if (!runningCo)
        {
            StartCoroutine(AttackDelay());
        }
    }
    protected virtual IEnumerator DoFire()
    {
        // Animation and cooldown start at once, while damage lands only after the 0.3 s wind-up
        // below.
        myAnim.SetTrigger("Attack");
        AttackDelayStart();
        yield return new WaitForSeconds(0.3f);
        soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);

        if (weapons[currentWeapon].type == Weapon.WeaponType.ranged)
        {
            // figure out what direction we are facing

            if (!lookingLeft)
            {
                if (weaponEffects.Count > currentWeapon)
                {
                    weaponEffects[currentWeapon].SetTrigger("Fire");
                }

                // show smoke
                if (smokeEffect)
                {
                    smokeEffect.Play();
                }

                GameObject proj = ObjectPool.instance.GetAnObject(weapons[currentWeapon].projectile, 3, firepoint.position, firepoint.rotation);
                proj.SetActive(true);
                Projectile p = proj.GetComponent<Projectile>();
                // Damage comes from the character, while speed and range come from the weapon.
                p.myStats.damage = myStats.damage;
                p.myStats.speed = weapons[currentWeapon].myStats.projectileSpeed;
                p.myStats.range = weapons[currentWeapon].myStats.range;
                Vector3 rot = proj.transform.rotation.eulerAngles;
                rot.y = -180;

                if (reverseRot)
                {
                    // reverseRot weapons need an extra half turn about z to fly the right way.
                    rot.z -= 180;
                }

                proj.transform.rotation = Quaternion.Euler(rot);
                p.Fired();
            }
            else
            {
                // flip it
                if (weaponEffects.Count > currentWeapon)
                {
                    weaponEffects[currentWeapon].SetTrigger("Fire");
                }

                // show smoke
                if (smokeEffect)
                {
                    smokeEffect.Play();
                }

                GameObject proj = ObjectPool.instance.GetAnObject(weapons[currentWeapon].projectile, 3, firepoint.position, firepoint.rotation);
                proj.SetActive(true);
                Projectile p = proj.GetComponent<Projectile>();
                p.myStats.damage = myStats.damage;
                p.myStats.speed = weapons[currentWeapon].myStats.projectileSpeed;
                p.myStats.range = weapons[currentWeapon].myStats.range;
                // Left-facing shot: a plain half turn about z replaces the y mirroring used on the
                // right.
                proj.transform.Rotate(0, 0, 180);
                p.Fired();
            }
            // Ammo drops by one per ranged shot whichever way the enemy faces; melee attacks do
            // not use ammo.
            weapons[currentWeapon].currentAmmoCount--;
        }
        else if (myTarget && InAttackRange())
        {
            // Range is checked again after the wind-up, so a target that stepped away during the
            // 0.3 s is not hit.
            myTarget.TakeDamage(myStats.damage, false); 
        }
    }
    public virtual void ChangeAIState(AIState newState)
    {
        // Only a real change runs EnterAIState, so entry actions fire once per transition.
        if (curAIState != newState)
        {
            curAIState = newState;
            EnterAIState(newState);
        }
    }
    public virtual void EnterAIState(AIState newState)
    {
        switch (newState)
        {
            // Idle is the only state with an entry action: it immediately looks for a target.
            case AIState.idle:
                EnterAIIdle();
                break;
            case AIState.passive:
                break;
            case AIState.patrol:
                break;
            case AIState.pursue:
                break;
        }
    }
    //Call base function to do other things.
    public override void FixedUpdate()
    {
        // The base update runs before the pause and freeze checks, so it happens even while paused
        // or frozen.
        base.FixedUpdate();

        if(GameManager.instance.paused)
        {
            return;
        }


        if (freeze)
        {
            return;
        }

        // The character state machine still runs for dead enemies, which lets DoDead count down.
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

        // Once dead, AI behaviour and health-bar tracking stop.
        if (isDead)
        {
            return;
        }

        if (freeze)
        {
            return;
        }

        switch (curAIState)
        {
            case AIState.idle:
                DoAIIdle();
                break;
            case AIState.passive:
                DoAIPassive();
                break;
            case AIState.patrol:
                DoAIPatrol();
                break;
            case AIState.pursue:
                DoAIPursue();
                break;
        }

        if(myHealthbar && !isDead)
        {
            // Keeps the floating health bar following the enemy every physics step.
            myHealthbar.SetPosiition();
        }
    }
    /// <summary>
    /// The override is empty, so inherited Update behaviour does not run for AI characters.
    /// </summary>
    protected override void Update()
    {
        //Nothing
    }

    protected override void DoDead()
    {
        // Counts down with fixedDeltaTime because it is called from FixedUpdate.
        deadDestroyTimer -= Time.fixedDeltaTime;
        if (deadDestroyTimer <= 0f)
        {
            // Never destroys the player's own object, even if this component sits on it.
            if (transform != UIManager.instance.playerController.transform)
            {
                Destroy(gameObject);
            }
        }
    }

    //AI STATES
    public virtual void EnterAIIdle()
    {
        GetTarget();
    }
    public virtual void EnterAIPassive()
    {
        
    }
    public virtual void EnterAIPursue()
    {

    }
    public virtual void EnterAIPatrol()
    {

    }

    /// <summary>
    /// Wander cycle: walk for rtimer seconds, then pause for rdelay seconds, then choose a new
    /// walk. A walk lasts 2 to 3 seconds in a random direction, and a pause lasts 2, 3, 4 or 5
    /// whole seconds because the integer Random.Range excludes 6.
    /// </summary>
    public virtual void DoAIIdle()
    {
        rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;

        if (rtimer > 0)
        {
            rtimer -= Time.fixedDeltaTime;

      

            Vector2 tempDir = Vector2.zero;

            if (rdirection == 0)
            {
                tempDir = Vector2.left;
            }
            else
            {
                tempDir = Vector2.right;
            }

            // Casts 1 unit ahead from 0.5 units above the feet; anything on zBlockLayer stops the
            // walk for this step.
            RaycastHit2D tempHit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y) + new Vector2(0, 0.5f), tempDir, 1f, zBlockLayer);
            if (!tempHit)
            {
                // GOOD TO GO
                Move(tempDir);
                

            }
            else
            {
                // BAD STOP
                Move(Vector2.zero);
                rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;

            }

            // As soon as the walk ends, a new pause length is chosen.
            if (rtimer <= 0)
            {
                rdelay = Random.Range(2, 6);
            }
        }
        else
        {
            if (rdelay > 0)
            {
                rdelay -= Time.fixedDeltaTime;
                Move(Vector2.zero);
                rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;

                if (rdelay <= 0)
                {
                    rtimer = Random.Range(2f, 3f);
                    // The integer Random.Range(0, 2) gives 0 (left) or 1 (right).
                    rdirection = Random.Range(0, 2);
                }
            }
        }

            // Runs on every idle step, walking or pausing, so spotting a target ends the wander.
            GetTarget();
    }
    public virtual void DoAIPassive()
    {

        // Mobile enemies may move in X; stationary ones are pinned.
        if (myStats.speed != 0)
        {
            rigidBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
        else
        {
            rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
    }

    /// <summary>
    /// Runs after Update and animation, so the weapon rotation set here is the one drawn for the
    /// frame.
    /// </summary>
    public virtual void LateUpdate()
    {
        if (myTarget && weapon)
        {
            if (myTarget.targetPoint)
            {
                WeaponTrack(myTarget.targetPoint.position);
            }
            else
            {
                WeaponTrack(myTarget.transform.position);
            }
        }
    }

    /// <summary>
    /// Requires myTarget to be set. Losing sight drops the target and returns both state machines
    /// to idle, which makes EnterAIIdle search again.
    /// </summary>
    public virtual void DoAIPursue()
    {
        if (!myTargetManager.CanSee(myTarget.transform))
        {
            myTarget = null;
            ChangeAIState(AIState.idle);
            ChangeState(State.idle);
        }
        else if (InAttackRange())
        {
            // Attack
            ChangeState(State.idle);
            rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            Stop();

            if (!myTarget.isDead)
            {
                if (weapons[currentWeapon].type == Weapon.WeaponType.ranged)
                {
                    if(myTargetManager.CanSee(myTarget.transform))
                    {
                        Attack();
                    }
                }
                else 
                {
                    Attack();
                }
            }
            
        }
        else if (Mathf.Abs(transform.position.x - myTarget.transform.position.x) > 1)
        {

            if (myTarget.transform.position.x < transform.position.x)
            {


                RaycastHit2D tempHit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y) + new Vector2(0, 0.5f), new Vector2(-1, 0), 1f, zBlockLayer);
                if (!tempHit)
                {
                    Move(new Vector2(-1, 0));
                }
                else
                {
                    Move(Vector2.zero);
                    rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
                }
            }
            else
            {
                RaycastHit2D tempHit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y) + new Vector2(0, 0.5f), new Vector2(1, 0), 1f, zBlockLayer);
                if (!tempHit)
                {
                    Move(new Vector2(1, 0));
                }
                else
                {
                    Move(Vector2.zero);
                    rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
                }
            }
        }
        else
        {
            Move(Vector2.zero);
            rigidBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        }
    }
    public virtual void DoAIPatrol()
    {

    }

    /// <summary>
    /// Rotates the weapon pivot toward lookPos using the Atan2 angle in degrees. Facing right, the
    /// direction's x is mirrored to match the body's -1 x scale. For example, with a target
    /// straight to the right, dir (1,0) becomes (-1,0), the angle is 180, and the rotation is
    /// (180,0,0).
    /// </summary>
    protected void WeaponTrack(Vector3 lookPos)
    {

        if(!reverseRot)
        {
            Vector3 dir = ((lookPos) - weapon.position).normalized;

            if (!lookingLeft)
            {
                dir.x = -dir.x;
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                Quaternion rot = new Quaternion();
                rot.eulerAngles = new Vector3(180, 0, angle - 180);
                weapon.rotation = rot;
            }
            else
            {
                // Facing left with a target straight left: dir (-1,0) gives an angle of 180, so
                // the z rotation is 0.
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                Quaternion rot = new Quaternion();
                rot.eulerAngles = new Vector3(0, 0, angle - 180);
                weapon.rotation = rot;
            }
        }

        else
        {
            // FLIP SIDED


            if (!lookingLeft)
            {
                Vector3 dir = ((lookPos) - weapon.position).normalized;
                dir.x = -dir.x;
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                Quaternion rot = new Quaternion();
                rot.eulerAngles = new Vector3(0, 0, angle - 180);
                weapon.rotation = rot;
            }
            else
            {
                Vector3 dir = ((lookPos) - weapon.position).normalized;

                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                Quaternion rot = new Quaternion();
                // The reverseRot branch adds 180 instead of subtracting it; the two differ by a
                // full turn, so this gives the same z angle as the normal left-facing branch.
                rot.eulerAngles = new Vector3(0, 0, angle +180);
                weapon.rotation = rot;
            }
        }

    }

    protected void LookInDirection()
    {
        // With no target, lookDir stays zero and neither branch runs, so facing is kept; the same
        // happens when the target shares this x.
        Vector2 lookDir = new Vector2(0, 0);

        if (myTarget)
        {
            if (myTarget.targetPoint)
            {
                lookDir = myTarget.targetPoint.position - transform.position;
            }
            else
            {
                lookDir = myTarget.transform.position - transform.position;
            }
        }

        if (lookDir.x < 0)
        {
            Vector3 tempScale = body.localScale;
            // A body x scale of 1 means facing left and -1 means facing right, and lookingLeft is
            // kept in step with it.
            tempScale.x = 1;
            body.localScale = tempScale;
            lookingLeft = true;
        }
        else if (lookDir.x > 0)
        {
            Vector3 tempScale = body.localScale;
            tempScale.x = -1;
            body.localScale = tempScale;
            lookingLeft = false;
        }
    }
}
