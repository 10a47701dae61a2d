/*
 * Each test drives a level or menu through command strings passed to Do, such as "Object Method
 * args", "wait seconds" or "hold ... seconds", then asserts on the live singletons. The scenarios
 * are dying with and without lives, the revive ad and its failure paths, leaving from the pause
 * menu, the in-level reward ad, and finishing stages. The static properties re-read each singleton
 * on every access, so an assert after a scene load sees that scene's instance and not a stale one.
 * Ad(...) sets how the next simulated ad ends and must be called before the click that starts it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeathAndEndTests : Play
{
	/// <summary>
	/// Never cached: OnClickRestart builds a new GameManager, as LeavingFromThePauseMenu checks
	/// with gm != Gm.
	/// </summary>
	static GameManager Gm => GameManager.instance;
	static DestructablePlayerCharacter P => DestructablePlayerCharacter.player;
	static PlayerInfo Pi => PlayerInfo.instance;
	static bool DeathMenu => UIDeathMenu.instance.menu.activeSelf;
	/// <summary>
	/// Holds the scene name the music was last switched to, so "Level_Dead" after a death shows the
	/// death track replaced the stage track.
	/// </summary>
	static string Music => MusicManager.instance.currentSceneName;
	static int Pref(string key) => PlayerPrefs.GetInt(key);
	/// <summary>
	/// 1000 damage is far above the 100 health these tests use, so a single call always kills.
	/// </summary>
	void Die() => Do("DestructablePlayerCharacter TakeDamage 1000 false true");
	/// <summary>
	/// Commands run in the order given, each finishing before the next starts.
	/// </summary>
	void Go(params string[] lines) { foreach (string l in lines) Do(l); }

	[Fact]
	public void DeathWithLivesLeftRespawnsAtTheCheckpoint()
	{
		EnterLevel(1, 1);
		Do("hold UIManager OnHoldRight 1.5");
		// Holding right for 1.5 s carries the player past the first checkpoint, which moves
		// lastcheckPoint beyond x 7.
		Assert.True(P.lastcheckPoint.x > 7f);
		int ammo = P.weapons[0].currentAmmoCount;
		float health = P.myStats.health;
		// Ammo is spent after the checkpoint, so the respawn check at the end can tell restored
		// values from values at death.
		Do("hold UIManager OnHoldShoot 0.5");
		Assert.True(P.weapons[0].currentAmmoCount < ammo);
		Die();
		// Starting from 3 lives, a death with lives left costs one, opens the death menu and
		// switches to the death music.
		Assert.Equal((2, true, "Level_Dead"), (Pi.lives, DeathMenu, Music));
		Do("GameManager OnClickReSpawn");
		Assert.False(DeathMenu || P.isDead);
		Assert.Equal(P.lastcheckPoint.x, P.transform.position.x, 2);
		// Respawn restores the ammo and health captured at the checkpoint, resets the time scale
		// to 1 and returns to the stage music.
		Assert.Equal((ammo, health, 1f, "Level_1_Stage_1"), (P.weapons[0].currentAmmoCount, P.myStats.health, Time.timeScale, Music));
	}

	[Fact]
	public void RewardedReviveAdGivesLivesThenRestartsTheStage()
	{
		// With one life left, a death shows the ad request instead of the death menu.
		Pi.lives = 1;
		Pi.currentHealth = 40;
		EnterLevel(1, 1);
		Die();
		Assert.True(Gm.adRequestDeathMenu.activeSelf && Gm.dead && !DeathMenu);
		// The life is not taken yet: NeedsDeath stays 1 while the death is pending.
		Assert.Equal((1, 1), (Pi.lives, Pref("NeedsDeath")));
		Do("GameManager OnClickViewAd");
		Assert.True(Gm.adLoading.activeSelf);
		Do("wait 5");
		Assert.True(Gm.adComplete.activeSelf);
		// A completed ad fills lives to 3, health to 100 and clears the pending death.
		Assert.Equal((3, 100f, 0), (Pi.lives, Pi.currentHealth, Pref("NeedsDeath")));
		Do("GameManager OnClickComplete");
		Assert.True(DeathMenu);
		Do("GameManager OnClickReSpawn");
		// After the ad, respawn goes through the level-ready menu and restarts the stage rather
		// than returning to the checkpoint.
		Assert.True(UILevelReadyMenu.instance.menu.activeSelf);
		Go("UILevelReadyMenu OnClickPlay", "wait 0.2");
		Assert.Equal(("Level_1_Stage_1", 100f), (Engine.CurrentScene, P.myStats.health));
	}

	[Fact]
	public void ClosedOrFailedAdOrNoVideoTakesTheLastLife()
	{
		Pi.lives = 1;
		EnterLevel(1, 1);
		Die();
		// An ad closed early shows the cutout panel, from which OnClickRewatch tries again.
		Ad("ClosedEarly");
		Go("GameManager OnClickViewAd", "wait 5");
		Assert.True(Gm.adCutout.activeSelf);
		Ad("Failed");
		Go("GameManager OnClickRewatch", "wait 5");
		// A failed ad still leaves the last life; only OnClickContinueFromFailed takes it.
		Assert.True(Gm.adFailed.activeSelf && Pi.lives == 1);
		Do("GameManager OnClickContinueFromFailed");
		Assert.True(Pi.lives == 0 && DeathMenu);
		Go("GameManager OnClickReSpawn", "wait 0.2");
		// With 0 lives, respawn leaves the level for the main menu.
		Assert.Equal("MainMenu", Engine.CurrentScene);

		Do("MainMenuController OnClickFB");	// the first login gives the Facebook life
		EnterLevel(1, 1);
		Die();
		Assert.True(Gm.adRequestDeathMenu.activeSelf);
		// Declining the video uses up the FB life in place of a normal one.
		Do("GameManager OnClickNoVideo");
		Assert.True(Pi.fbLife == 0 && DeathMenu);
		Go("GameManager OnClickReSpawn", "wait 0.2");
		Assert.Equal("MainMenu", Engine.CurrentScene);

		// no life of either kind: respawn opens the lives panel
		Go("MapController OnClickStage 1", "UILevelReadyMenu OnClickPlay", "wait 0.2");
		Die();
		// With no life of either kind, no ad is offered at all.
		Assert.False(Gm.adRequestDeathMenu.activeSelf);
		Do("GameManager OnClickReSpawn");
		// The player stays dead while the lives panel is open.
		Assert.True(UILifeRegen.instance.menu.activeSelf && P.isDead);
	}

	[Fact]
	public void LeavingFromThePauseMenu()
	{
		EnterLevel(1, 1);
		var ui = UIManager.instance;
		Go("GameManager TogglePause", "GameManager OnClickPauseMainMenu");
		// Before any damage the warning says leaving costs nothing.
		Assert.True(ui.mainMenuWarning.activeSelf && ui.noDamageWarning.activeSelf && !ui.damageWarning.activeSelf);
		Go("GameManager OnClickNoMainMenu", "GameManager TogglePause", "DestructablePlayerCharacter TakeDamage 10 false");
		Assert.False(ui.mainMenuWarning.activeSelf);
		Go("GameManager TogglePause", "GameManager OnClickPauseMainMenu");
		Assert.True(ui.damageWarning.activeSelf && !ui.noDamageWarning.activeSelf);
		// Once damage has been taken, leaving costs a life, 3 to 2.
		Go("GameManager OnclickMainMenuLooseLife", "wait 0.2");
		Assert.Equal(("MainMenu", 2), (Engine.CurrentScene, Pi.lives));
		EnterLevel(1, 1);
		Go("GameManager OnClickMainMenu", "wait 0.2");
		// Leaving without damage keeps lives at 2.
		Assert.Equal(("MainMenu", 2), (Engine.CurrentScene, Pi.lives));
		EnterLevel(1, 1);
		var gm = Gm;
		Go("GameManager OnClickRestart", "wait 0.2");
		// Restart reloads the same stage with a fresh GameManager.
		Assert.True(Engine.CurrentScene == "Level_1_Stage_1" && gm != Gm);
	}

	[Fact]
	public void InLevelAdDropsACrateWithTheDrawnRewards()
	{
		EnterLevel(1, 1);
		var ads = AdRewards.instance;
		Do("hold UIManager OnHoldShoot 0.5");
		int ammo = P.weapons[0].currentAmmoCount;
		// Polls in 5 s steps, at most 20 times, until the ad icon appears.
		for (int i = 0; i < 20 && !ads.adRequestIcon.activeSelf; i++) Do("wait 5");
		// Two rewards are drawn and listed, the first being item 3, which the ammo check below
		// shows refills the weapon.
		Assert.Equal((true, 3, 2, 2), (ads.adRequestIcon.activeSelf, ads.winners[0], ads.winners.Count, ads.listTransform.childCount));
		Do("AdRewards OnClickRequest");
		// Opening the request freezes the player until the menu is closed.
		Assert.True(ads.adRequestMenu.activeSelf && P.freeze);
		Go("AdRewards OnClickWatch", "wait 1.5");
		var crate = One<AdDropItem>();
		// The crate drops from more than 2 units above the player and carries the drawn items in
		// draw order.
		Assert.True(crate.transform.position.y > P.transform.position.y + 2f);
		Assert.Equal(ads.winners.Select(w => ads.items[w]), crate.rewards);
		Do("wait 3");
		Assert.True(ads.adSuccessMenu.activeSelf && P.freeze);
		// The ammo reward is capped at 90; for example 89 ammo plus a reward of 10 gives 90, not
		// 99.
		Assert.Equal(Mathf.Min(ammo + ads.items[3].amount, 90), P.weapons[0].currentAmmoCount);
		Do("AdRewards OnClickClose");
		Assert.False(P.freeze);
		Go("AdRewards OnClickRequest", "AdRewards OnClickWatch", "wait 1.5");
		// A second watch straight after shows no success menu and does not freeze the player.
		Assert.False(ads.adSuccessMenu.activeSelf || P.freeze);
		// Each failing outcome shows its own menu and keeps the player frozen until Close.
		foreach (var (o, menu) in new[] { ("Failed", ads.adFailedMenu), ("ClosedEarly", ads.adCut) })
		{
			Ad(o);
			Go("AdRewards OnClickRequest", "AdRewards OnClickWatch", "wait 1.5");
			Assert.True(menu.activeSelf && P.freeze);
			Do("AdRewards OnClickClose");
			Assert.False(menu.activeSelf || P.freeze);
		}
		// Of the four watch attempts, the counter records 2.
		Assert.Equal(2, Gm.numberOfAmmoAds);
	}

	[Fact]
	public void ReachingTheExitPaysAndReports()
	{
		// The FB login is needed for the score post asserted below.
		Do("MainMenuController OnClickFB");
		EnterLevel(1, 1);
		Go("UIManager CoinArrived 25", "UIManager TokenArrived 2");
		// Do returns the text the command produced, which holds the score request sent on
		// finishing.
		string said = Do("hold UIManager OnHoldRight 20");
		Assert.True(UIManager.instance.gameOver && UIManager.instance.canvasEnd.activeSelf);
		Assert.Contains("POST /me/scores {score=101}", said);
		var end = UIEndGameSalvage.instance;
		// Finishing moves progress on to stage 2 and banks the 25 coins as gold.
		Assert.Equal((1, 2, 25), (Pi.currentLevel, Pi.currentStage, Pi.gold));
		// Goal 0 (finish) is complete, while goal 1 (kill) has no progress.
		Assert.True(Pi.goalsProgress["Level_1_Stage_1_Goal_0"] == 1 && Pi.goalsProgress.GetValueOrDefault("Level_1_Stage_1_Goal_1") == 0);
		Assert.StartsWith("[X] Finish the stage\n[ ] Kill", end.goalsText.text);
		// The two tokens picked up are all added to the inventory.
		Assert.Equal((2, 2), (end.numberEarned, end.tokenIds.Sum(t => Pi.inventory.GetValueOrDefault(t))));
		Assert.Equal((1, 25, 1, 25), (Pref("Leaderboard_missions"), Pref("Leaderboard_gold"), Pref("Ach_Missions"), Pref("Ach_Gold")));
		Assert.Contains(Gravitum.Analytics.Events, e => e.name.EndsWith("LevelComplete") && (string)e.data["goalsComplete"] == "1");

		// the boss stage asks for a rating; replays keep progress, post no score
		Go("GameManager OnClickNext", "wait 0.2", "MapController OnClickStage 11", "UILevelReadyMenu OnClickPlay", "wait 0.2");
		// NeedRating is still 0 before the boss stage ends.
		Assert.Equal(0, Pref("NeedRating"));
		Assert.Contains("/me/scores {score=111}", Do("UIManager EndLevel"));
		// Clearing stage 11 of level 1 moves progress to level 2 stage 1 and sets NeedRating
		// without the starter offer.
		Assert.Equal((2, 1, 1, 0), (Pi.currentLevel, Pi.currentStage, Pref("NeedRating"), Pref("NeedStarter")));
		Go("GameManager OnClickNext", "wait 0.2", "MapController OnClickLevel 1", "MapController OnClickStage 1", "UILevelReadyMenu OnClickPlay", "wait 0.2");
		Assert.DoesNotContain("/me/scores", Do("UIManager EndLevel"));
		Assert.Equal((2, 1), (Pi.currentLevel, Pi.currentStage));

		// level 2 stage 2 raises the starter offer once, and Play goes on to stage 3
		Go("GameManager OnClickNext", "wait 0.2", "MapController OnClickLevel 2", "MapController OnClickStage 2", "UILevelReadyMenu OnClickPlay", "wait 0.2");
		Do("UIManager EndLevel");
		// The first clear of level 2 stage 2 sets both NeedStarter1 and NeedStarter.
		Assert.Equal((1, 1), (Pref("NeedStarter1"), Pref("NeedStarter")));
		PlayerPrefs.SetInt("NeedStarter", 0);
		Do("UIManager EndLevel");
		// Clearing the stage again leaves NeedStarter at 0, so the offer is raised only once.
		Assert.Equal(0, Pref("NeedStarter"));
		Go("GameManager OnClickNext", "wait 0.2", "MainMenuController OnClickPlay");
		// Main-menu Play opens the next unplayed stage, here stage 3.
		Assert.Equal("Level_2_Stage_3", UILevelReadyMenu.instance.levelID);
		Assert.StartsWith("A fishing hut", UILevelReadyMenu.instance.description.text);
	}
}
