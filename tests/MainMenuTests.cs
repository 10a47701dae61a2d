/*
 * Checks the main menu: showing saved player data, the lives rule for Play, life regeneration,
 * saving on quit, sign-ins, friend markers on stage buttons, rating and starter-pack prompts,
 * purchases, and the debug panel. Start reruns startup so tests can save data, restart and see it
 * reloaded. Finish plays a stage to its exit and returns to the menu, so prompts raised by
 * finishing a stage can be asserted there.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainMenuTests : Play
{
	static PlayerInfo P => PlayerInfo.instance;
	static MainMenuController Menu => MainMenuController.instance;

	void Finish(int level, int stage)
	{
		// Health is refilled first so the run to the exit is not cut short by damage.
		P.currentHealth = P.maxHealth;
		EnterLevel(level, stage);
		Do("hold UIManager OnHoldRight 25");
		Assert.True(UIManager.instance.gameOver);
		Do("GameManager OnClickNext");
		Do("wait 0.5");
	}

	[Fact]
	public void StartShowsTheSavedPlayer()
	{
		// A fresh player starts with 3 lives.
		Assert.Equal(3, P.lives);
		P.playerName = "Ann"; P.gold = 1234; P.dake = 7; P.level = 2; P.xp = 100; P.lives = 2;
		// Setting lastLifeTime to now keeps regeneration from adding a life during the test.
		P.lastLifeTime = UnbiasedTime.Instance.Now();
		P.SavePlayerData(false);
		Start();
		Do("wait 1.2");
		Assert.Equal("Ann", Menu.playerName.text);
		// Two of three lives show as two full icons and one empty one.
		Assert.Equal(new[] { 1f, 1f, 0f }, One<UIifeManager>().icons.Select(i => i.fill.fillAmount));
		Assert.Equal("1,234", UIMoney.instance.gold.text);
		Assert.Equal("7", UIMoney.instance.dake.text);
		Assert.Equal("2", UIXPIcon.instance.level.text);
		Assert.Equal(0.448f, UIXPIcon.instance.xPBar.fillAmount, 3);
	}

	[Fact]
	public void PlayNeedsALifeOrTheFacebookLifeOfTheFirstLogin()
	{
		// Three deaths use up every life, so Play shows the lives warning.
		for (int i = 0; i < 3; i++) Do("PlayerInfo PlayerDied");
		Do("MainMenuController OnClickPlay");
		Assert.True(Menu.livesWarning.activeSelf);
		Assert.False(UILevelReadyMenu.instance.menu.activeSelf);
		// The first FB login grants the extra life, which lets Play open the ready menu.
		Do("MainMenuController OnClickFB");
		Assert.True(One<UIifeManager>().fbLife.fbLifeOn.activeSelf);
		Do("MainMenuController OnClickPlay");
		Assert.True(UILevelReadyMenu.instance.menu.activeSelf);
		Assert.Equal("Level_1_Stage_1", UILevelReadyMenu.instance.levelID);
		Do("PlayerInfo PlayerDied");
		Facebook.Unity.FB.LogOut();
		Do("MainMenuController OnClickFB");
		// The death uses the FB life, and logging in again does not grant another.
		Assert.Equal(0, P.fbLife);
		Assert.False(One<UIifeManager>().fbLife.fbLifeOn.activeSelf);
	}

	[Fact]
	public void ALostLifeComesBackWhileRunningAndWhileClosed()
	{
		Do("PlayerInfo PlayerDied");
		P.lastLifeTime = UnbiasedTime.Instance.Now().AddMinutes(-4);
		Do("MainMenuController OnClickAddLife");
		Assert.True(UILifeRegen.instance.menu.activeSelf);
		// The countdown to the next life is shown from lastLifeTime.
		Assert.StartsWith("05:", UILifeRegen.instance.nextLifeTime.text);
		P.lastLifeTime = UnbiasedTime.Instance.Now().AddMinutes(-PlayerInfo.LifeMinutes);
		Do("wait 0.1");
		// Once a full LifeMinutes has passed, the next tick restores the life and shows FULL.
		Assert.Equal(3, P.lives);
		Assert.Equal("FULL", UILifeRegen.instance.nextLifeTime.text);
		Do("PlayerInfo PlayerDied");
		Do("PlayerInfo PlayerDied");
		P.lastLifeTime = UnbiasedTime.Instance.Now().AddMinutes(-2 * PlayerInfo.LifeMinutes - 1);
		P.SavePlayerData(false);
		Start();
		// Time passed while closed also counts: more than two periods restore both lost lives on
		// Start.
		Assert.Equal(3, P.lives);
	}

	[Fact]
	public void NameIsKeptAfterQuitAndQuitButtonSaves()
	{
		Do("type playerName Zed");
		Do("MainMenuController OnChange");
		Do("quit");
		Start();
		// OnChange keeps the typed name, so it survives quitting and restarting.
		Assert.Equal("Zed", Menu.playerName.text);
		P.gold = 42;
		Do("MainMenuController OnClickQuit");
		// The quit button ends the host after saving, so the gold set just before is reloaded.
		Assert.True(HostRunner.Done);
		Start();
		Assert.Equal(42, P.gold);
	}

	[Fact]
	public void GooglePlaySignsInAndOut()
	{
		Do("MainMenuController OnClickGooglePlay");
		Assert.True(Menu.googlePlayOn.activeSelf && !Menu.googlePlayOff.activeSelf);
		Assert.NotEmpty(GPGManager.instance.gId);
		Do("MainMenuController OnClickGooglePlay");
		Assert.True(Menu.logOutMenu.activeSelf);
		Do("MainMenuController OnClickLogout");
		// The second click opens the logout menu instead of signing in again.
		Assert.True(!P.signedIn && Menu.googlePlayOff.activeSelf && !Menu.logOutMenu.activeSelf);
	}

	[Fact]
	public void FacebookLoadsFriendsForTheStageButtons()
	{
		// the graph's stored scores: a friend's at Level_1_Stage_2, the player's own at stage 1
		File.WriteAllText(Path.Combine(saveDir, "facebook_scores.json"), "{\"friend_ann\": 102, \"" + Facebook.Unity.FB.LocalUserId + "\": 101}");
		P.currentStage = 3;
		Do("MainMenuController OnClickFB");
		Do("MainMenuController OnClickMap");
		Do("MapController OnClickLevel 1");
		// Only stage 2 shows a friend's marker; the player's own score at stage 1 does not.
		Assert.Equal(new[] { false, true, false }, MapController.instance.stageButtons.Take(3).Select(b => b.facebookFriend.activeSelf));
		Do("MainMenuController OnClickFacebook");
		Assert.Equal("fbScene", Engine.CurrentScene);
	}

	[Fact]
	public void RatingAndStarterPackPrompts()
	{
		Finish(1, 11);
		// Clearing the last stage of level 1 asks for a rating.
		Assert.True(UIRateGame.instance.menu.activeSelf);
		Finish(2, 2);
		Assert.True(Menu.buyStarter.activeSelf);
		// Clearing level 2 stage 2 offers the starter pack, and the multi button stays hidden.
		Assert.False(Menu.multi.activeSelf);
		Do("MainMenuController OnClickNoToStarterPack");
		Assert.False(Menu.buyStarter.activeSelf);
		Finish(2, 2);
		// Once declined, the offer does not return on a replay.
		Assert.False(Menu.buyStarter.activeSelf);
		Finish(3, 5);
		Do("MainMenuController OnClickBuyStarterPack");
		Assert.False(Menu.buyStarter.activeSelf);
		Assert.True(UIPurchaseMenu.instance.menu.activeSelf);
		// Buying the offer opens the purchase menu with the starter pack first.
		Assert.StartsWith("Starter Pack", UIPurchaseMenu.instance.slots[0].text);
	}

	[Fact]
	public void PaidStarterPackShowsMultiAndNoOfferAndPaidGoldArrives()
	{
		Billing.AnswerPaid(true);
		Do("MainMenuController OnClickBuyStarterPack");
		Do("UIPurchaseMenu OnClickBuy 0");
		Do("UIPurchaseMenu OnClickSelectCatagory 0");
		Do("UIPurchaseMenu OnClickBuy 0");
		// The paid starter pack and the small gold pack together give 1000 gold.
		Assert.Equal(1000, P.gold);
		// Each paid item is reported as a spent-credits event named by its IAP id.
		Assert.Equal(new[] { "starter_pack", "gold_small" }, AnalyticsManager.instance.toSend
			.Where(e => e.fbName == Facebook.Unity.AppEventName.SpentCredits).Select(e => e.objs["iap"]));
		PlayerPrefs.SetInt("NeedStarter", 1);
		Start();
		Assert.False(Menu.buyStarter.activeSelf);
		Assert.True(Menu.multi.activeSelf);
		// After a paid starter pack, Start suppresses the offer, clears NeedStarter and shows
		// multi.
		Assert.Equal(0, PlayerPrefs.GetInt("NeedStarter"));
	}

	[Fact]
	public void DebugPanelMovesProgressAndReportsAnEmptyField()
	{
		Do("type setLevel 1");
		Do("type setStage 7");
		Do("DebugPanel SetLevelStage");
		Do("MainMenuController OnClickPlay");
		// The debug panel moves progress, and Play then opens that stage.
		Assert.Equal("Level_1_Stage_7", UILevelReadyMenu.instance.levelID);
		Do("type playerLevel 5");
		Do("DebugPanel SetPlayerLevel");
		Assert.Equal("5", UIXPIcon.instance.level.text);
		Do("type setStage");
		Assert.Contains("! FormatException", HostRunner.Run("DebugPanel SetLevelStage"));
		// An empty field throws a FormatException and leaves the stage at 7.
		Assert.Equal(7, P.currentStage);
		Assert.Contains("OpenURL: http://alvavo.com/", Do("MainMenuController OnClickAlvavo"));
	}
}
