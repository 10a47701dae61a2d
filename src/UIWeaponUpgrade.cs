/*
 * Runs the panel that creates or upgrades a weapon family, whose levels are assets named
 * Wep_<id>_<level>. The owned level is found by scanning inventory keys for the id while skipping
 * token keys, and the next level is the owned weaponLevel plus one, or level 0 when none is owned.
 * HasUpgrade does this lookup silently and reports whether the next level is unlocked and
 * affordable. SetUp does the same lookup while opening the panel, fills both stat cards and
 * chooses between the buy button and three blocking messages. Both write the shared fields curID,
 * curWeap, nextWep, purchaseAmt, goldCost and currentTokensAmt, and OnClickBuyUpgrade spends
 * whatever the last of them stored.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIWeaponUpgrade : MonoBehaviour {

    public static UIWeaponUpgrade instance;

    public GameObject menu;

    public Text currentTokens;
    public Text upgradeCost;

    public GameObject buttonBuy;
    public GameObject notEnough;
    public GameObject notLevel;
    public GameObject notEnoughGold;

    /// <summary>
    /// The family id from the last lookup, used to reopen the panel on the same family after a
    /// purchase.
    /// </summary>
    public string curID = string.Empty;

    public UIWeaponInfo currentWeapon;
    public UIWeaponInfo nextWeapon;

    public WeaponInfo curWeap;
    public WeaponInfo nextWep;

    public Image tokenIcon1;
    public Image TokenIcon2;

    public Text goldCostText;

    public string tokenID;

    public int currentTokensAmt;

    public int purchaseAmt;

    public int goldCost;

    public GameObject goldCostObj;

    public Text buttonText;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns true only when a next level exists, the player's level reaches its required level,
    /// the tokens held cover its token cost, and the gold held covers its gold cost. It overwrites
    /// the shared fields as a side effect.
    /// </summary>
    public bool HasUpgrade(string weaponID)
    {
        curID = weaponID;
        curWeap = null;
        nextWep = null;

        //find out if we already have
        foreach (KeyValuePair<string, int> pair in PlayerInfo.instance.inventory)
        {
            // This is a substring match and the first matching key wins; keys containing "Token"
            // are skipped so that token stacks are not taken for the weapon.
            if( pair.Key.Contains (weaponID) && !pair.Key.Contains("Token"))
            {
                curWeap = Resources.Load("Weapons/" + pair.Key) as WeaponInfo;
                break;
            }
        }

        //if we do have the gun, load the next gun
        if(curWeap != null)
        {
            // Owning weaponLevel 2 of id "A" loads Weapons/Wep_A_3; when no such asset exists the
            // family is at its top level.
            nextWep = Resources.Load("Weapons/Wep_" + weaponID + "_" + (curWeap.myStats.weaponLevel+1).ToString()) as WeaponInfo;
            if(nextWep != null)
            {
                purchaseAmt = nextWep.myStats.cost;
                goldCost = nextWep.myStats.goldCost;
            }
        }
        else
        {
            nextWep = Resources.Load("Weapons/Wep_" + weaponID + "_0") as WeaponInfo;
            if(nextWep != null)
            {
                purchaseAmt = nextWep.myStats.cost;
                goldCost = nextWep.myStats.goldCost;
            }
        }

        if(nextWep != null)
        {
            // Reset first, so that a missing token stack counts as zero.
            currentTokensAmt = 0;
            tokenID = nextWep.myStats.weaponToken;

            foreach (KeyValuePair<string, int> pair in PlayerInfo.instance.inventory)
            {
                if( pair.Key.Contains (nextWep.myStats.weaponToken))
                {
                    currentTokensAmt = pair.Value;
                    break;
                }
            }

            // Below the required level the answer is false, and the costs are not checked.
            if(PlayerInfo.instance.level >= nextWep.myStats.level)
            {
                bool itemReady = true;

                if(purchaseAmt > currentTokensAmt)
                {
                    itemReady = false;
                }

                if(goldCost > PlayerInfo.instance.gold)
                {
                    itemReady = false;
                }

                if(itemReady)
                {
                    return true;
                }
            }
        }

        return false;

    }

    /// <summary>
    /// Opens the panel for one family and rebuilds all of its state; this is the visible
    /// counterpart of HasUpgrade.
    /// </summary>
    public void SetUp(string weaponID)
    {
        curID = weaponID;

        MenuSoundManager.instance.PlaySound("ui_" + weaponID);

        menu.SetActive(true);

        curWeap = null;
        nextWep = null;

        //find out if we already have
        foreach (KeyValuePair<string, int> pair in PlayerInfo.instance.inventory)
        {
            if( pair.Key.Contains (weaponID) && !pair.Key.Contains("Token"))
            {
                curWeap = Resources.Load("Weapons/" + pair.Key) as WeaponInfo;
                break;
            }
        }

        //if we do have the gun, load the next gun
        if(curWeap != null)
        {
            // When a level is already owned, the button reads "upgrade" and the current-weapon
            // card is filled.
            buttonText.text = LanguageManager.instance.GetText("upgrade");
            currentWeapon.SetUp(curWeap);
            currentWeapon.gameObject.SetActive(true);
            nextWep = Resources.Load("Weapons/Wep_" + weaponID + "_" + (curWeap.myStats.weaponLevel+1).ToString()) as WeaponInfo;
             if(nextWep != null)
            {
                nextWeapon.SetUp(nextWep);
                purchaseAmt = nextWep.myStats.cost;
                goldCost = nextWep.myStats.goldCost;
                // A gold cost of zero or less hides the gold cost row.
                if(goldCost <= 0)
                {
                    goldCostObj.SetActive(false);
                }
                else
                {
                    goldCostObj.SetActive(true);
                }
                nextWeapon.gameObject.SetActive(true);
            }
            else
            {
                // No next level exists, so the next-weapon card is hidden.
                nextWeapon.gameObject.SetActive(false);
            }
        }
        else
        {
            currentWeapon.gameObject.SetActive(false);
            buttonText.text = LanguageManager.instance.GetText("create");
            //if we don't we need to load the weapon first
            nextWep = Resources.Load("Weapons/Wep_" + weaponID + "_0") as WeaponInfo;
            if(nextWep != null)
            {
                purchaseAmt = nextWep.myStats.cost;
                nextWeapon.SetUp(nextWep);
                nextWeapon.gameObject.SetActive(true);

                goldCost = nextWep.myStats.goldCost;
                if(goldCost <= 0)
                {
                    goldCostObj.SetActive(false);
                }
                else
                {
                    goldCostObj.SetActive(true);
                }
            }
            else
            {
                nextWeapon.gameObject.SetActive(false);
            }

        }

        // With no next level, goldCost keeps its earlier value, but the row that shows it is
        // hidden further down.
        goldCostText.text = PlayerInfo.instance.GetCommas(goldCost);

        // Without a next level there is nothing to buy: the buy button and the cost rows hide.
        upgradeCost.gameObject.SetActive(nextWep != null);
        currentTokens.gameObject.SetActive(nextWep != null);

        if(nextWep != null)
        {
            upgradeCost.text = PlayerInfo.instance.GetCommas(nextWep.myStats.cost);

            // Reset so that a missing token stack shows and counts as zero.
            currentTokens.text = "0";
            currentTokensAmt = 0;

            tokenIcon1.sprite = Resources.Load<Sprite>("Tokens/Icons/" + nextWep.myStats.weaponToken);
            TokenIcon2.sprite = Resources.Load<Sprite>("Tokens/Icons/" + nextWep.myStats.weaponToken);


            tokenID = nextWep.myStats.weaponToken;
            foreach (KeyValuePair<string, int> pair in PlayerInfo.instance.inventory)
            {
                if( pair.Key.Contains (nextWep.myStats.weaponToken))
                {
                    currentTokensAmt = pair.Value;
                    currentTokens.text = PlayerInfo.instance.GetCommas(pair.Value);
                    break;
                }
            }

            // The level check comes first, so a locked level shows only the level message,
            // whatever the costs.
            if(PlayerInfo.instance.level < nextWep.myStats.level)
            {
                    buttonBuy.SetActive(false);
                    notLevel.SetActive(true);
                    notLevel.GetComponent<Text>().text = "REQUIRES\nLEVEL " + nextWep.myStats.level.ToString();
                    notEnough.SetActive(false);
                    notEnoughGold.SetActive(false);
            }
            else
            {
                bool itemReady = true;

                // Tokens are checked before gold, so when both fall short the gold message is the
                // one left showing.
                if(purchaseAmt > currentTokensAmt)
                {
                    notEnoughGold.SetActive(false);
                    notEnough.SetActive(true);
                    buttonBuy.SetActive(false);
                    notLevel.SetActive(false);
                    itemReady = false;
                }

                if(goldCost > PlayerInfo.instance.gold)
                {
                    notEnoughGold.SetActive(true);
                    notEnough.SetActive(false);
                    buttonBuy.SetActive(false);
                    notLevel.SetActive(false);
                    itemReady = false;
                }

                if(itemReady)
                {
                    notEnoughGold.SetActive(false);
                    notEnough.SetActive(false);
                    buttonBuy.SetActive(true);
                    notLevel.SetActive(false);

                }

            }
        }
        else
        {
            buttonBuy.SetActive(false);
            goldCostObj.SetActive(false);
        }


    }

    /// <summary>
    /// Charges goldCost and, only if the charge succeeds, removes the owned weapon, spends
    /// purchaseAmt tokens, adds the next weapon and a full ammo load whose cap is rounded up after
    /// the bag multiplier. It relies on nextWep from the last SetUp and then rebuilds the panel.
    /// </summary>
    public void OnClickBuyUpgrade()
    {
        MenuSoundManager.instance.PlaySound("ui_button");
        if(PlayerInfo.instance.MakePurchaseGold(goldCost))
        {
            if(curWeap != null)
            {
                PlayerInfo.instance.RemoveInventoryItem(curWeap.myStats.weaponID,99999,true, true);
            }

            PlayerInfo.instance.RemoveInventoryItem(nextWep.myStats.weaponToken, purchaseAmt, true, false);
            PlayerInfo.instance.AddInventoryItem(nextWep.myStats.weaponID, 1, true);
            PlayerInfo.instance.AddInventoryItem(nextWep.myStats.ammoID, Mathf.CeilToInt(nextWep.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier), Mathf.CeilToInt (nextWep.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier), true);

            // Copied before CheckWeapons runs, because HasUpgrade and SetUp both overwrite curID.
            string reopenID = curID;

            WeaponInfoMenu.instance.CheckWeapons();
            SetUp(reopenID);
        }


    }

    /// <summary>
    /// Only hides the panel; the stored state is kept.
    /// </summary>
    public void OnClickBack()
    {
        MenuSoundManager.instance.PlaySound("ui_button");
        menu.SetActive(false);
    }

}
