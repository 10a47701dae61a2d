/*
 * Exercises the map, stage select, resupply, loading and grenade shop screens, checking UI object
 * visibility and texts together with PlayerInfo state. Each test writes PlayerInfo fields before
 * opening a screen, because the screens are expected to read progress when they open. The static
 * helpers address map buttons by 1-based stage number and read markers through activeSelf.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : Play
{
	static PlayerInfo P => PlayerInfo.instance;
	/// <summary>
	/// Subtracts one from the stage number, so B(11) is stageButtons[10], the last button, which
	/// these tests treat as the boss.
	/// </summary>
	static LevelButton B(int stage) => MapController.instance.stageButtons[stage - 1];
	static bool Locked(int stage) => B(stage).lockIcon.activeSelf;
	static bool Star(int stage, int i = 0) => B(stage).stars[i].activeSelf;
	/// <summary>
	/// The ammo row is looked up as "UIResupplyItem(Clone)", the name Unity gives an instantiated
	/// copy, while the health and grenade rows have fixed names.
	/// </summary>
	static UIResupplyItem Item(string name) => Named(name).GetComponent<UIResupplyItem>();

	[Fact]
	public void MapShowsStagesUnlockedToProgressWithStars()
	{
		// With currentStage 4, stages 1 to 3 count as cleared and stage 4 is the open one.
		P.currentStage = 4;
		// Gives stage 2 its second star (index 1), so the total is three first stars plus this
		// goal, which is the 4 checked at the end.
		P.goalsProgress["Level_1_Stage_2_Goal_1"] = 1;
		Do("MainMenuController OnClickMap");
		Do("MapController OnClickLevel 1");
		Assert.True(MapController.instance.map.activeSelf && MapController.instance.stageMenu.activeSelf);
		Assert.All(new[] { 1, 2, 3, 4 }, s => Assert.False(Locked(s)));
		Assert.All(new[] { 5, 10, 11 }, s => Assert.True(Locked(s)));
		// Only stages below currentStage show a first star; open stage 4 does not.
		Assert.Equal(new[] { true, true, true, false, false }, new[] { 1, 2, 3, 4, 5 }.Select(s => Star(s)));
		Assert.True(Star(2, 1) && !Star(1, 1) && !Star(2, 2));
		// Opening the map is expected to write goal 0 as 1 for cleared stages and 0 for the open
		// stage.
		Assert.Equal(1, P.goalsProgress["Level_1_Stage_3_Goal_0"]);
		Assert.Equal(0, P.goalsProgress["Level_1_Stage_4_Goal_0"]);
		Assert.Equal("BOSS", B(11).StageText.text);
		// Level 1's boss costs 10 stars; the other tests expect 25 for level 2 and 60 for level 4.
		Assert.Equal("10", B(11).starCost.text);
		Do("MapController OnClickLevel 2");
		// No level 2 stage shows a star, yet GetStarCount still counts the level 1 goals.
		Assert.DoesNotContain(MapController.instance.stageButtons, b => b.stars[0].activeSelf);
		Assert.Equal(4, P.GetStarCount());
	}

	[Fact]
	public void MapRulesFollowLevelsAndLevelData()
	{
		P.currentLevel = 2;
		Do("MapController OnClickLevel 1");
		// currentLevel 2 means all of level 1 counts as done, so all 11 stages unlock and stages 1
		// to 10 show a star.
		Assert.All(Enumerable.Range(1, 11), s => Assert.False(Locked(s)));
		Assert.All(Enumerable.Range(1, 10), s => Assert.True(Star(s)));
		Do("MapController OnClickLevel 2");
		// In the current level only stage 1 is open.
		Assert.All(MapController.instance.stageButtons, b => Assert.Equal(b.stage > 1, b.lockIcon.activeSelf));
		Assert.False(Star(1));
		Assert.Equal("25", B(11).starCost.text);
	}

	[Fact]
	public void StageSelectOpensUnlockedStagesAndGuardsTheBoss()
	{
		P.currentStage = 3;
		Do("MainMenuController OnClickMap");
		Do("MapController OnClickLevel 1");
		Do("LevelButton#3 OnClickSelect");
		Assert.True(UILevelReadyMenu.instance.menu.activeSelf);
		Assert.Equal("Level_1_Stage_3", UILevelReadyMenu.instance.levelID);
		Assert.Equal("LEVEL 1 - STAGE 3", UILevelReadyMenu.instance.stageText.text);
		Do("LevelButton#4 OnClickSelect");
		// Selecting locked stage 4 leaves the ready menu on stage 3.
		Assert.Equal("Level_1_Stage_3", UILevelReadyMenu.instance.levelID);
		Do("LevelButton#11 OnClickSelect");
		Assert.True(B(11).starWaring.activeSelf);
		// Cost 10 minus the 2 stars from cleared stages 1 and 2 gives "8 MORE", and the ready menu
		// stays unchanged.
		Assert.Equal("YOU NEED 8 MORE", B(11).starAmount.text);
		Assert.Equal("Level_1_Stage_3", UILevelReadyMenu.instance.levelID);
	}

	[Fact]
	public void BossOpensWithStarsWhenUnlockedAndLevelFourIsComingSoon()
	{
		P.currentStage = 11;
		// Each goal entry set to 1 is expected to add a star, raising the total toward the boss
		// cost.
		for (int i = 0; i < 4; i++) P.goalsProgress["Extra_" + i] = 1;
		Do("MapController OnClickLevel 1");
		Do("LevelButton#11 OnClickSelect");
		Assert.False(B(11).starWaring.activeSelf);
		Assert.Equal("Level_1_Stage_11", UILevelReadyMenu.instance.levelID);
		Do("MapController OnClickLevel 4");
		Assert.Equal("60", B(11).starCost.text);
		Do("LevelButton#11 OnClickSelect");
		// Level 4's boss has a cost but shows the coming-soon marker instead of opening.
		Assert.True(B(11).bossCommingSoon.activeSelf);
	}

	[Fact]
	public void ResupplyBuysWhatGoldAllowsAndRefreshesAll()
	{
		P.gold = 12;
		P.currentHealth = 42;
		P.grenades = 1;
		P.inventory["Ammo_9mm"] = 82;
		Do("MainMenuController OnClickPlay");
		UIResupplyItem health = Item("healthItem"), gren = Item("grenadeItem"), ammo = Item("UIResupplyItem(Clone)");
		// Health is 42 of 100 and costs 6 to fill; grenades are 1 of 3 and cost 20, 10 per missing
		// grenade; ammo is 82 of 90 and costs 2.
		Assert.Equal(("42/100", "6"), (health.amount.text, health.cost.text));
		Assert.Equal(("1/3", "20"), (gren.amount.text, gren.cost.text));
		Assert.Equal(("82/90", "2"), (ammo.amount.text, ammo.cost.text));
		// Changed without a refresh; the health purchase refreshes every row, which is why the
		// grenade row then reads 2/3 and 10.
		P.grenades = 2;
		Do("healthItem OnClickPurchase");
		// 12 gold minus 6 leaves 6.
		Assert.Equal((100f, 6), (P.currentHealth, P.gold));
		Assert.True(health.maxIcon.activeSelf && !health.buyButton.activeSelf && !health.cost.gameObject.activeSelf);
		Assert.Equal(0, health.totalCost);
		Assert.Equal(("2/3", "10"), (gren.amount.text, gren.cost.text));
		Do("grenadeItem OnClickPurchase");
		// The grenade costs 10 but only 6 gold is left, so nothing changes.
		Assert.Equal((2, 6), (P.grenades, P.gold));
		Do("UIResupplyItem(Clone) OnClickPurchase");
		// The ammo fill costs 2: 6 minus 2 leaves 4.
		Assert.Equal((90, 4), (P.inventory["Ammo_9mm"], P.gold));
		Assert.Equal("90/90", ammo.amount.text);
		Do("healthItem OnClickPurchase");
		// Health is already full with totalCost 0, so gold is unchanged.
		Assert.Equal(4, P.gold);
	}

	[Fact]
	public void PlayLoadsTheStageThroughLoadingScene()
	{
		var built = new List<string>();
		var build = Engine.SceneBuilder;
		// Records every scene name built while still calling the original builder.
		Engine.SceneBuilder = n => { built.Add(n); return build(n); };
		P.currentStage = 2;
		Do("MainMenuController OnClickPlay");
		// Set to 0 so the test can see that loading restores it to 1.
		Time.timeScale = 0f;
		Do("UILevelReadyMenu OnClickPlay");
		Do("wait 0.2");
		Assert.Equal("Level_1_Stage_2", PlayerPrefs.GetString("SceneToLoad"));
		// The stage is built only after LoadingScene, which reads the stage name from the
		// "SceneToLoad" preference.
		Assert.Equal(new[] { "LoadingScene", "Level_1_Stage_2" }, built);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("Level_1_Stage_2", Engine.CurrentScene);
	}

	[Fact]
	public void GrenadeShopBuysOneForTenGold()
	{
		var shop = One<GrenadeAmmoIcons>();
		Assert.Equal(("3/3", "10"), (shop.currentCount.text, shop.cost.text));
		// Grenades start full at 3, so the max marker shows.
		Assert.True(shop.max.activeSelf);
		P.gold = 15;
		Do("GrenadeAmmoIcons OnClickBuy");
		// Buying at the maximum changes nothing.
		Assert.Equal((3, 15), (P.grenades, P.gold));
		P.grenades = 1;
		Do("GrenadeAmmoIcons OnClickBuy");
		Assert.Equal((2, 5), (P.grenades, P.gold));
		Assert.Equal("2/3", shop.currentCount.text);
		Assert.False(shop.max.activeSelf);
		Do("GrenadeAmmoIcons OnClickBuy");
		// 5 gold is below the cost of 10, so nothing changes.
		Assert.Equal((2, 5), (P.grenades, P.gold));
	}
}
