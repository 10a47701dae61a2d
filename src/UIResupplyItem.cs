/*
 * Shows one restock row for health, grenades or one gun's ammo, with the amount held, the cap and
 * the gold needed to fill up to the cap. SetUp reads the player's current state into curItem,
 * maxItem and totalCost. It then picks the amount colour and which of the buy button, full label,
 * coin icon and cost label are shown. OnClickPurchase charges totalCost and, if the charge
 * succeeds, calls SuccessPurcahse to top the supply up and asks the ready menu to rebuild its
 * rows. For ammo, SetUp has to run before a purchase, because it sets the ammoID and maxItem that
 * the refill uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIResupplyItem : MonoBehaviour {

    public SupplyType supplyType;
    public Color empty;
    public Color full;
    public Color needs;
    public Text cost;
    public Text amount;
    public Image icon;
    public int totalCost;
    public int curItem;
    public int maxItem;
    public string gunID;
    public string ammoID;

    public GameObject buyButton;
    public GameObject maxIcon;
    public GameObject coinIcon;

    public void SetUp()
    {
        totalCost = 0;

        maxIcon.GetComponent<Text>().text = LanguageManager.instance.GetText("full");

        switch(supplyType)
        {
            case SupplyType.health:
            amount.text = Mathf.CeilToInt(PlayerInfo.instance.currentHealth).ToString() + "/" + Mathf.CeilToInt(PlayerInfo.instance.maxHealth).ToString();
            // Health costs a tenth of the missing health, rounded up: with max 100 and current 73
            // this is ceil(2.7) = 3 gold.
            totalCost = Mathf.CeilToInt((PlayerInfo.instance.maxHealth - PlayerInfo.instance.currentHealth) * 0.1f);
            curItem = Mathf.CeilToInt(PlayerInfo.instance.currentHealth);
            maxItem = Mathf.CeilToInt(PlayerInfo.instance.maxHealth);
            cost.text = PlayerInfo.instance.GetCommas(totalCost);
            break;

            case SupplyType.grenade:
            amount.text = PlayerInfo.instance.grenades.ToString() + "/" + PlayerInfo.instance.myBag.grenadeCount.ToString();
            // Each missing grenade costs ten gold: a cap of 5 with 2 held gives 30.
            totalCost = Mathf.CeilToInt( (PlayerInfo.instance.myBag.grenadeCount - PlayerInfo.instance.grenades) * 10);
            curItem = PlayerInfo.instance.grenades;
            maxItem = PlayerInfo.instance.myBag.grenadeCount;
            cost.text = PlayerInfo.instance.GetCommas(totalCost);
            break;

            case SupplyType.ammo:
            // gunID names a weapon asset under Weapons, and its stats supply the ammo key, the cap
            // and the price.
            WeaponInfo tempWeapon = Resources.Load("Weapons/" + gunID) as WeaponInfo;
            icon.sprite = Resources.Load<Sprite>("AmmoIcons/" + tempWeapon.myStats.ammoID);
            if(PlayerInfo.instance.inventory.ContainsKey(tempWeapon.myStats.ammoID))
            {
                curItem = PlayerInfo.instance.inventory[tempWeapon.myStats.ammoID];
            }
            else
            {
                curItem = 0;
            }
            // The bag's multiplier scales the cap, rounded up: maxAmmo 60 with a multiplier of 1.5
            // gives 90.
            maxItem = Mathf.CeilToInt(tempWeapon.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier);
            // Clamping makes a stack above the cap read as full and stops its price from going
            // negative.
            curItem = Mathf.Clamp(curItem, 0, maxItem);
            // Each missing round costs ammoCost divided by ammoCount, and the total is rounded
            // down: with a cap of 90, 30 held, ammoCount 20 and ammoCost 50, this is floor(60 / 20
            // * 50) = 150.
            totalCost = Mathf.FloorToInt(((float)maxItem - (float)curItem) / tempWeapon.myStats.ammoCount * tempWeapon.myStats.ammoCost);
            amount.text = curItem.ToString() + "/" + maxItem.ToString();
            cost.text = PlayerInfo.instance.GetCommas(totalCost);
            ammoID = tempWeapon.myStats.ammoID;
            break;
        }

        // A negative total, such as health above its maximum, is stored as zero.
        if(totalCost < 1)
        {
            totalCost = 0;
        }

        // The empty case is tested before the full case, so a row holding zero always stays
        // buyable, even when its cap is zero.
        if(curItem == 0)
        {
            amount.color = empty;
            buyButton.SetActive(true);
            maxIcon.SetActive(false);
            coinIcon.SetActive(true);
            cost.gameObject.SetActive(true);
        }
        else if(curItem >= maxItem)
        {
            amount.color = full;
            buyButton.SetActive(false);
            maxIcon.SetActive(true);
            coinIcon.SetActive(false);
            cost.gameObject.SetActive(false);
            // A full row charges nothing, and its buy button is hidden as well.
            totalCost = 0;
        }
        else
        {
            amount.color = needs;
            buyButton.SetActive(true);
            maxIcon.SetActive(false);
            coinIcon.SetActive(true);
            cost.gameObject.SetActive(true);
        }

    }

    public void OnClickPurchase()
    {
        MenuSoundManager.instance.PlaySound("ui_button");
        if(PlayerInfo.instance.MakePurchaseGold(totalCost))
        {
            SuccessPurcahse(true);
            UILevelReadyMenu.instance.ResetUPItems();
        }
    }

    /// <summary>
    /// Refills the supply to its cap; passing needSave false applies the refill without saving
    /// player data.
    /// </summary>
    public void SuccessPurcahse(bool needSave=true)
    {
        switch(supplyType)
        {
            case SupplyType.health:
            // Adds a whole max-health's worth of health.
            PlayerInfo.instance.AddHealth(PlayerInfo.instance.maxHealth);
            break;
            case SupplyType.grenade:
            PlayerInfo.instance.grenades = PlayerInfo.instance.myBag.grenadeCount;
            break;
            case SupplyType.ammo:
            // Grants maxItem units of the ammo key that SetUp last stored.
            PlayerInfo.instance.AddInventoryItem(ammoID, maxItem, maxItem, false);
            break;
        }

        if(needSave)
        {
            PlayerInfo.instance.SavePlayerData(true);
        }

    }

    public enum SupplyType
    {
        health,
        grenade,
        ammo
    }

}
