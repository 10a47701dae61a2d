/*
 * Health holder for anything that can be destroyed. Damage and healing keep health between zero
 * and maxHealth, and reaching zero marks the object dead and spawns drops. Subclasses override
 * TakeDamage, DeadCheck and DropItem to add their own effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class Destructable : BaseObject {

    public enum DeathType
    {
        shot,
        explosion,
        horizontalSlice,
        verticleSlice
    }
    public DeathType deathType;
    public Transform targetPoint;
    public bool blockade;
    public bool isDead;
    public Stats myStats;
    public List<GameObject> itemToDrop = new List<GameObject>();
    public float numberToDrop;
    public bool targetable = false;
    public UnitSoundManager soundManager;
    public bool immuneToDeathZone; 
    public bool diedFromFall = false;
     
    public virtual void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        // Damage to a dead object is ignored, so this path cannot mark it dead or drop items a
        // second time.
        if(isDead)
        {
            return;
        }
        myStats.health -= amount;
        myStats.health = Mathf.Clamp(myStats.health, 0, myStats.maxHealth);

        DeadCheck(ignorehealthpacks);
    }
    public virtual void DeadCheck(bool ignorehealthpacks = false)
    {
        // The <= test lets the clamped value of exactly zero count as death.
        if (myStats.health <= 0f)
        {
            isDead = true;
            DropItem();
        }
    }
    public virtual void DropItem()
    {
        if(itemToDrop.Count > 0)
        {
            // numberToDrop is a float, so for example 2.5 spawns three items (i = 0, 1, 2).
            for (int i = 0; i < numberToDrop; i++)
            {
                // Each spawn picks its prefab independently at random, so the same item can drop
                // more than once.
                Instantiate(itemToDrop[Random.Range(0, itemToDrop.Count)], transform.position, Quaternion.identity);
            }
        }
    }
    public virtual void Heal(float amount)
    {
        // A dead object cannot be healed back.
        if(isDead)
        {
            return;
        }
        myStats.health += amount;
        myStats.health = Mathf.Clamp(myStats.health, 0, myStats.maxHealth);
    }
}
