/*
 * Boss character that shows its health on the shared boss health bar instead of a floating one.
 * Start registers the boss with UIBossHealth. Each hit lowers health, runs the death check, plays
 * a blood effect and sets the bar to the remaining health fraction.
 */
using UnityEngine;
using System.Collections.Generic;

public class DesructaleCharacterBoss : DestructableCharacter {

    public Sprite icon;

    public List<GameObject> destroyOnDeath = new List<GameObject>();

    public List<ParticleSystem> particlesOnDeath = new List<ParticleSystem>();
    
    /// <summary>
    /// Does not call base.Awake, so any inherited Awake setup is skipped for bosses.
    /// </summary>
    public override void Awake()
    {
        // Nothing
    }

    public override void Start()
    {
        ActivateBoss();
    }

    public void ActivateBoss()
    {
        UIBossHealth.instance.SetUp(this);
    }

    public override void TakeDamage(float amount, bool criticalHit, bool ignorehealthpacks = false)
    {
        if (isDead)
        {
            return;
        }

        // Health is not clamped here, unlike in Destructable.TakeDamage, so it can fall below
        // zero.
        myStats.health -= amount;

        DeadCheck(ignorehealthpacks);

        EffectManager.instance.PlayParticle(EffectManager.EffectType.Blood, transform.position + Vector3.up);
        // The bar shows the health fraction; for example, 50 health of 200 sets it to 0.25.
        UIBossHealth.instance.healthBar.value = myStats.health / myStats.maxHealth;

    }

    /// <summary>
    /// Destroys every object in destroyOnDeath and plays every particle system in particlesOnDeath.
    /// </summary>
    public virtual void DoDeathItems()
    {
        foreach(GameObject thing in destroyOnDeath)
        {
            Destroy(thing);
        }

        foreach(ParticleSystem thing in particlesOnDeath)
        {
            thing.Play();
        }
    }
}
