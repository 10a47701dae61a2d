/*
 * Covers the weapon upgrade panel, the weapon card's stat texts, the shop menus and billing, the
 * daily rewards cycle, and the money and salvage counters. Reopen fakes a return after some days
 * by rewinding rewardTime, saving, and restarting, so daily rewards are judged again at start.
 * Panels read PlayerInfo when SetUp runs, so after changing fields the tests call SetUp again
 * before checking the panel.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : Play
{
	static PlayerInfo P => PlayerInfo.instance;
	static UIWeaponUpgrade W => UIWeaponUpgrade.instance;
	static DailyRewards D => DailyRewards.instance;

	void Reopen(int daysAgo, int day)
	{
		// Uses local time; 0 days means a return on the same day.
		P.rewardTime = DateTime.Now.AddDays(-daysAgo);
		P.currentRewardDay = day;
		P.SavePlayerData(false);
		Start();
	}

	[Fact]
	public void OwnedPistolUpgradesForGoldAndTokensAndReopens()
	{
		P.SetLevel(2);
		P.gold = 150;
		P.inventory["Token_Pistol"] = 12;
		P.inventory["Ammo_9mm"] = 5;
		Do("WeaponInfoMenu OpenShop");
		Do("UIWeaponUpgrade SetUp Pistol");
		Assert.Equal("UPGRADE", W.buttonText.text);
		Assert.Equal(("PISTOL", "PISTOL MK2", "12"), (W.currentWeapon.text_weaponName.text, W.nextWeapon.text_weaponName.text, W.currentTokens.text));
		Assert.True(W.buttonBuy.activeSelf);
		Do("UIWeaponUpgrade OnClickBuyUpgrade");
		// 150 gold minus 100 leaves 50 and 12 tokens minus 10 leaves 2; Wep_Pistol_0 is replaced
		// by Wep_Pistol_1, and 9mm ammo goes from 5 to 120.
		Assert.Equal((50, 2, 1, 120), (P.gold, P.inventory["Token_Pistol"], P.inventory["Wep_Pistol_1"], P.inventory["Ammo_9mm"]));
		Assert.False(P.inventory.ContainsKey("Wep_Pistol_0"));
		Assert.Equal("PISTOL MK2", W.currentWeapon.text_weaponName.text);
		// the last level: no next card, nothing to buy, no cost
		Assert.False(W.nextWeapon.gameObject.activeSelf || W.buttonBuy.activeSelf || W.goldCostObj.activeSelf);
		// The card after the last level hides its token count and upgrade cost too.
		Assert.False(W.currentTokens.gameObject.activeSelf || W.upgradeCost.gameObject.activeSelf);
		Assert.Equal((50, 1), (P.gold, P.inventory["Wep_Pistol_1"]));
	}

	[Fact]
	public void PanelShowsWhatBarsAnUpgradeAndHasUpgradeAgrees()
	{
		P.gold = 49;
		P.inventory["Token_Shotgun"] = 4;
		Do("UIWeaponUpgrade SetUp Shotgun");
		Assert.Equal("CREATE", W.buttonText.text);
		Assert.False(W.currentWeapon.gameObject.activeSelf);
		Assert.Equal("SHOTGUN", W.nextWeapon.text_weaponName.text);
		// The shotgun costs 50 gold and 5 tokens; with 49 gold and 4 tokens only the gold warning
		// shows.
		Assert.True(W.notEnoughGold.activeSelf && !W.notEnough.activeSelf && !W.buttonBuy.activeSelf);
		Do("UIWeaponUpgrade OnClickBuyUpgrade");
		Assert.Equal(49, P.gold);
		Assert.False(P.inventory.ContainsKey("Wep_Shotgun_0"));
		P.gold = 50;
		// HasUpgrade checks current state at once, while the panel only changes on SetUp.
		Assert.False(W.HasUpgrade("Shotgun"));
		Do("UIWeaponUpgrade SetUp Shotgun");
		Assert.True(W.notEnough.activeSelf && !W.notEnoughGold.activeSelf && !W.buttonBuy.activeSelf);
		P.inventory["Token_Shotgun"] = 5;
		Assert.True(W.HasUpgrade("Shotgun"));
		Do("UIWeaponUpgrade SetUp Shotgun");
		Assert.True(W.buttonBuy.activeSelf && !W.notEnough.activeSelf);
		Do("UIWeaponUpgrade OnClickBuyUpgrade");
		// 50 gold and 5 tokens both drop to 0, and the shotgun comes with 30 shells.
		Assert.Equal((0, 0, 1, 30), (P.gold, P.inventory["Token_Shotgun"], P.inventory["Wep_Shotgun_0"], P.inventory["Ammo_Shells"]));
		Assert.Equal("UPGRADE", W.buttonText.text);
		Assert.True(W.notLevel.activeSelf && !W.buttonBuy.activeSelf && !W.notEnough.activeSelf);
		// The next shotgun level requires player level 3, and that gate hides the buy button
		// whatever the gold and tokens are.
		Assert.Equal("REQUIRES\nLEVEL 3", W.notLevel.GetComponent<Text>().text);
		P.gold = 999;
		P.inventory["Token_Shotgun"] = 99;
		Assert.False(W.HasUpgrade("Shotgun"));
		P.SetLevel(3);
		// Only the level was missing.
		Assert.True(W.HasUpgrade("Shotgun"));
	}

	[Fact]
	public void WeaponCardShowsTheWeaponsStats()
	{
		Do("UIWeaponUpgrade SetUp Shotgun");
		var c = W.nextWeapon;
		Assert.Equal(new[] { "SHOTGUN", "8", "5", "1.2/sec", "5%", "X2", "0", "0m", "SPREAD", "1" },
			new[] { c.text_weaponName, c.text_Damage, c.text_Projectiles, c.text_FireRate, c.text_CritChance, c.text_CritAmount, c.text_penetration, c.text_area, c.text_fireType, c.text_Level }.Select(t => t.text));
		var w = new WeaponInfo();
		w.myStats.damage = 12.1f;
		w.myStats.fireInterval = 0.15f;
		w.myStats.passTrhough = 2;
		w.myStats.explosiveRange = 3;
		c.SetUp(w);
		// Damage 12.1 shows as 13, rounded up; an interval of 0.15 gives 1/0.15 ≈ 6.7 per second;
		// passTrhough and explosiveRange show as 2 and 3m.
		Assert.Equal(("13", "6.7/sec", "2", "3m"), (c.text_Damage.text, c.text_FireRate.text, c.text_penetration.text, c.text_area.text));
	}

	[Fact]
	public void ShopMenusOpenAndListTheirProducts()
	{
		P.gold = 50;
		P.inventory["Token_Shotgun"] = 5;
		Do("WeaponInfoMenu OpenShop");
		Assert.True(WeaponInfoMenu.instance.menu.activeSelf);
		// With 50 gold and 5 shotgun tokens, only the shotgun's mark shows.
		Assert.Equal(new[] { false, true, false }, WeaponInfoMenu.instance.upgradeMarks.Select(m => m.activeSelf));
		Do("UIDakeShop OnClickShow");
		Assert.True(UIDakeShop.instance.menu.activeSelf);
		var store = UIPurchaseMenu.instance;
		Do("UIPurchaseMenu OnClickSelectCatagory 0");
		Assert.Equal(new[] { "Bag of Gold - 1,000 gold - $0.99", "Chest of Gold - 6,000 gold - $4.99" }, store.slots.Where(s => s.gameObject.activeSelf).Select(s => s.text));
		Do("UIPurchaseMenu OnClickSelectCatagory 1");
		Assert.Equal(1, store.slots.Count(s => s.gameObject.activeSelf));
		Assert.Contains("[billing] dake_small: unpaid", Do("UIPurchaseMenu OnClickBuy 0"));
		Assert.True(store.unpaidMessage.activeSelf);
		// An unpaid purchase grants nothing and shows the unpaid message.
		Assert.Equal((50, 0), (P.gold, P.dake));
		Do("UIPurchaseMenu OnClickSelectCatagory 7");
		// Category 7 lists no products, so every slot is hidden.
		Assert.DoesNotContain(store.slots, s => s.gameObject.activeSelf);
	}

	[Fact]
	public void NewPlayerCollectsDayOneAndTheSameDayNothingOpens()
	{
		Assert.True(D.menu.activeSelf);
		Assert.Equal("Day 1", D.dayText.text);
		P.inventory["Ammo_9mm"] = 0;
		// Collecting schedules a notification 1440 minutes, a full day, ahead.
		Assert.Contains("[notification] in 1440 min", Do("DailyRewards OnClickCollectRewards"));
		// Day one pays 50 gold, 1 dake and 10 9mm rounds, and moves currentRewardDay to 1.
		Assert.Equal((50, 1, 10, 1), (P.gold, P.dake, P.inventory["Ammo_9mm"], P.currentRewardDay));
		Assert.False(D.menu.activeSelf);
		Reopen(0, 1);
		Assert.False(D.menu.activeSelf);
		// On the same day the menu stays closed, but its label already reads the next day.
		Assert.Equal("Day 2", D.dayText.text);
	}

	[Fact]
	public void NextDayOpensTheDaysAndPaysTokensAndAmmoMissedDayOrPastTheLastStartsAgain()
	{
		P.inventory["Wep_Shotgun_0"] = 1;
		P.inventory["Ammo_Shells"] = 0;
		Reopen(1, 2);
		Assert.True(D.menu.activeSelf);
		Assert.Equal("Day 3", D.dayText.text);
		var items = D.rewardItemPosition.Cast<Transform>().Select(t => t.GetComponent<UIRewardItem>()).ToList();
		Assert.Equal(7, items.Count);
		// On day 3 the first two items show as collected, and the fourth is still unknown.
		Assert.Equal(new[] { true, true, false, false }, items.Take(4).Select(i => i.collected.activeSelf));
		Assert.Equal(new[] { false, false, false, true }, items.Take(4).Select(i => i.unKnown.activeSelf));
		Do("DailyRewards OnClickCollectRewards");
		// Day 3 pays shells for the owned shotgun, and its 3 tokens are spread over the salvage
		// token ids.
		Assert.Equal((150, 3, 30, 3), (P.gold, P.dake, P.inventory["Ammo_Shells"], P.currentRewardDay));
		Assert.Equal(3, UIEndGameSalvage.instance.tokenIds.Sum(id => P.inventory.TryGetValue(id, out int n) ? n : 0));
		Assert.True(UIEndGameSalvage.instance.menu.activeSelf && UIEndGameSalvage.instance.closeButton.activeSelf);
		Reopen(2, 4);
		Assert.True(D.menu.activeSelf);
		// After two days away, one day is missed and the cycle starts over from day 0.
		Assert.Equal((0, "Day 1"), (P.currentRewardDay, D.dayText.text));
		Reopen(1, 7);
		Assert.True(D.menu.activeSelf);
		// After day 7 the cycle starts over too.
		Assert.Equal("Day 1", D.dayText.text);
	}

	[Fact]
	public void MoneyAndSalvageDisplaysCountUp()
	{
		P.gold = 1000000;
		Do("DailyRewards OnClickCollectRewards");
		var money = UIMoney.instance;
		// The gold counter counts up instead of jumping to the new total.
		Assert.NotEqual("1,000,050", money.gold.text);
		money.gameObject.SetActive(false);	// hidden mid-count, shown again, then the money changes
		money.gameObject.SetActive(true);
		P.AddGold(50);
		P.AddDake(1, true);
		Do("wait 1.1");
		// Hidden and shown again mid-count, the counter still settles on 1,000,050 + 50, and dake
		// on 1 + 1.
		Assert.Equal(("1,000,100", "2"), (money.gold.text, money.dake.text));
		EnterLevel(1, 1);
		var s = UISalvage.instance;
		Do("UIManager CoinArrived 5");
		Do("UIManager TokenArrived 1");
		// Partway through counting up to 5 coins, the text reads between 1 and 4.
		Assert.InRange(int.Parse(s.coinText.text), 1, 4);
		s.gameObject.SetActive(false);	// hidden mid-count too
		s.gameObject.SetActive(true);
		Do("UIManager CoinArrived 2");
		Do("UIManager TokenArrived 1");
		Do("wait 1");
		// The counts end at 5 + 2 coins and 1 + 1 tokens.
		Assert.Equal(("7", "2"), (s.coinText.text, s.tokenText.text));
	}
}
