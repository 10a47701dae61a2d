/*
 * Holds a weapon's data: ranged or melee type, its stats, the prefabs for the projectile or melee
 * attack, the muzzle flash and the ammo, the current ammo count, two sprites, a sound type, and an
 * attack range that defaults to 1.
 */
using UnityEngine;

public class Weapon : BaseObject {

    public enum WeaponType
    {
        ranged,
        melee
    }

    public WeaponType type;

    public WeaponStats myStats;
    //rocket for ranged, attack prefab for melee
    public GameObject projectile;
    public GameObject muzzleFlash;
    public GameObject ammo;

    public int currentAmmoCount;

    public Sprite weapon;
    public Sprite weaponHud;
    public UnitSoundManager.UnitSoundType soundType;
    public float attackRange = 1;

}
