/*
 * Fills a weapon stat card from a WeaponInfo asset: level, name, description, damage, projectile
 * count, crit chance and multiplier, fire rate, penetration, blast range, fire mode and icon. The
 * weapon is also kept in myWeapon.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWeaponInfo : MonoBehaviour {

    public WeaponInfo myWeapon;

    public Text text_weaponName;
    public Text text_description;
    public Text text_Damage;
    public Text text_Projectiles;
    public Text text_CritChance;
    public Text text_CritAmount;
    public Text text_FireRate;
    public Text text_Level;
    public Text text_penetration;
    public Text text_area;
    public Text text_fireType;

    public Color isLevelColor;
    public Color isNotLevelColor;

    public Image wepIcon;

    public void SetUp(WeaponInfo wepon)
    {
        myWeapon = wepon;

        text_Level.text = myWeapon.myStats.level.ToString();
        text_weaponName.text = myWeapon.myStats.weaponName;
        text_description.text = myWeapon.myStats.description;
        // Damage is rounded up to a whole number before separators are added.
        text_Damage.text = PlayerInfo.instance.GetCommas(Mathf.CeilToInt (myWeapon.myStats.damage));
        text_Projectiles.text = myWeapon.myStats.projectileCount.ToString();
        text_CritChance.text = myWeapon.myStats.critChance.ToString() + "%";
        text_CritAmount.text = "X" + myWeapon.myStats.critAmount.ToString();
        // The fire interval in seconds becomes shots per second, rounded to one decimal: an
        // interval of 0.3 shows "3.3/sec".
        text_FireRate.text = System.Math.Round(1 / myWeapon.myStats.fireInterval,1).ToString() + "/sec";

        text_penetration.text = myWeapon.myStats.passTrhough.ToString();
        text_area.text = myWeapon.myStats.explosiveRange.ToString() + "m";
        text_fireType.text = myWeapon.myStats.fireMode;

        wepIcon.sprite = myWeapon.myStats.weaponIcon;

    }

}
