/*
 * Flying enemy that patrols back and forth between two points about 10 units either side of where
 * it spawns, and drops grenades when it is horizontally over its target. Waypoints are set before
 * base.Start runs, and finding a target switches it to patrol rather than pursue.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestructableAICharacterBird : DestructableAICharacter {
   
    public int curPoint;
    public List<Vector3> waypoints = new List<Vector3>();

    public float offset = 1f;

    public override void Start()
    {
        // Values 6 to 9 out of 0 to 9 (a 4 in 10 chance) make it head left first; otherwise it
        // heads right first.
        if (Random.Range(0, 10) > 5)
        {
            waypoints.Add(transform.position - new Vector3(10, 0, 0));
            waypoints.Add(transform.position + new Vector3(10, 0, 0));
        }

        else
        {
            waypoints.Add(transform.position + new Vector3(10, 0, 0));
            waypoints.Add(transform.position - new Vector3(10, 0, 0));
        }

        for(int i = 0; i < waypoints.Count; i++)
        {
            // Casts toward each waypoint for 11 units against groundLayer and pulls the waypoint
            // back to the hit point, so the bird does not aim inside terrain.
            RaycastHit2D tempHit = Physics2D.Raycast(transform.position, waypoints[i] - transform.position, 11f, groundLayer);

            if(tempHit)
            {
                waypoints[i] = tempHit.point;
            }
        }
        // Called last so that the waypoints already exist when the AI starts.
        base.Start();
    }

    public override void GetTarget()
    {
        if (myTarget == null)
        {
            myTarget = myTargetManager.GetClosestTarget();
            // if we have a target, do the ai stuff like patrol
            if (myTarget)
            {
                AIStartUp();
            }
        }
        // we have a target, so i am going to patrol
        if (myTarget != null)
        {
            // Any held target sends the bird on patrol.
            ChangeAIState(AIState.patrol);
        }
    }
    public virtual void Attack()
    {


        if (freeze || isDead)
        {
            return;
        }

        if (!canMelee)
        {
            return;
        }

        // Needs the cooldown to be over and ammo above zero; the cooldown starts before the
        // grenade spawns.
        if (canAttack && weapons[currentWeapon].currentAmmoCount > 0)
        {
            StartCoroutine(AttackDelay());

            soundManager.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon);
            myAnim.SetTrigger("Attack");
            //SPAWN PROJECTILE
            GameObject go = Instantiate(grenade, firepoint.position, Quaternion.identity) as GameObject;
            // The grenade takes myGrenade's weapon stats but uses the bird's own damage.
            go.GetComponent<Grenade>().myStats.SetWeaponStats(myGrenade.myStats);
            go.GetComponent<Grenade>().myStats.damage = myStats.damage;
        }
    }

    public override void EnterAIPatrol()
    {

    }

    public override void DoAIPatrol()
    {
        // Moves along the unit vector toward the current waypoint each physics step.
        Move(Vector3.Normalize(waypoints[curPoint] - transform.position));

        // Within 0.7 units the bird moves on to the next waypoint, wrapping from the last back to
        // the first.
        if (Vector3.Distance(transform.position, waypoints[curPoint]) < 0.7f)
        {
            // we reached the spot 
            curPoint++;
            if(curPoint >= waypoints.Count)
            {
                curPoint = 0;
            }
        }

        if(myTarget)
        {
            // Drops a grenade only when within 0.5 units horizontally of the target.
            if(Mathf.Abs(myTarget.transform.position.x - transform.position.x) <= 0.5f)
            {
                Attack();
            }
        }
    }
}
