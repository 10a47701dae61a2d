/*
 * Checks what survives a restart, where Start leaves a new PlayerInfo loaded from the save, along
 * with the timed analytics queue and its Gravitum route, the audio channel limits, and the visual
 * effects. Play is driven by holding UIManager movement buttons for stretches of simulated time;
 * results are read from objects or from the log text the commands return. Holding right for 20
 * seconds is enough to reach a stage's exit, and FallAndDie walks the hero off the stage's left
 * edge to a death.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SaveAndServicesTests : Play
{
	static PlayerInfo P => PlayerInfo.instance;
	static DestructablePlayerCharacter Hero => DestructablePlayerCharacter.player;
	static AudioSource Music => MusicManager.instance.mySource;

	void FallAndDie() { Do("hold UIManager OnHoldLeft 4"); Do("wait 1"); }

	[Fact]
	public void ProgressMoneyInventoryGoalsAndLivesSurviveARestart()
	{
		EnterLevel(1, 1);
		FallAndDie();
		// Lives start at 3, so one death leaves 2.
		Assert.Equal(2, P.lives);
		Do("GameManager OnClickReSpawn");
		Do("hold UIManager OnHoldRight 20");
		Do("GameManager OnClickNext");
		Do("wait 0.5");
		P.AddGold(250);
		P.AddInventoryItem("Ammo_Shells", 12, true);
		// Values are captured before Start, because Start replaces PlayerInfo with a new instance.
		var (clock, inventory, old) = (P.lastLifeTime, P.inventory.ToList(), P);
		string saved = PlayerPrefs.GetString("PlayerData");
		Assert.DoesNotContain("Gold", saved);
		// The stored save is not plain text; once decrypted by NotMuchHere it holds an XML Gold
		// element.
		Assert.Contains("<Gold>250</Gold>", NotMuchHere.instance.Decrypt(saved));
		Start();
		Assert.NotSame(old, P);
		// lastLifeTime comes back unchanged, and currentStage is 2 after clearing stage 1.
		Assert.Equal((2, 250, 2, clock), (P.lives, P.gold, P.currentStage, P.lastLifeTime));
		Assert.Equal(inventory, P.inventory.ToList());
		Assert.Equal(1, P.goalsProgress["Level_1_Stage_1_Goal_0"]);
	}

	[Fact]
	public void APendingDeathIsTakenAtStart()
	{
		P.lives = 1;
		// Saved with one life so that the next death is the last.
		P.SavePlayerData(false);
		EnterLevel(1, 1);
		FallAndDie();
		Assert.True(GameManager.instance.adRequestDeathMenu.activeSelf);
		// On the last life the ad-request menu appears; the life is not yet taken, and NeedsDeath
		// is saved as 1.
		Assert.Equal((1, 1), (P.lives, PlayerPrefs.GetInt("NeedsDeath")));
		Start();
		// At start the pending death is applied: lives drop to 0, the flag is cleared, and
		// needDeathinfo is set.
		Assert.Equal((0, 0, true), (P.lives, PlayerPrefs.GetInt("NeedsDeath"), P.needDeathinfo));
	}

	[Fact]
	public void QueuedEventsGoOutEveryFiveSecondsAndALevelsCompletionToGravitumAtOnce()
	{
		// Nothing is sent at 4.8 seconds; at 5.1 the daysPlayed event goes to unity and flurry
		// with the AMAX_1_ prefix, and to facebook as DailyActivity.
		Assert.DoesNotContain("daysPlayed", Do("wait 4.8"));
		string said = Do("wait 0.3");
		foreach (string s in new[] { "[analytics:unity] AMAX_1_daysPlayed", "[analytics:flurry] AMAX_1_daysPlayed", "[analytics:facebook] DailyActivity" })
			Assert.Contains(s, said);
		Assert.Empty(Gravitum.Analytics.Events);
		EnterLevel(1, 1);
		Do("hold UIManager OnHoldRight 20");
		var (name, data) = Gravitum.Analytics.Events.Single();
		Assert.Equal(("AMAX_1_Grav_LevelComplete", "Level_1_Stage_1"), (name, data["stageName"]));
		// The level completion reaches Gravitum at once while other events still wait in toSend.
		Assert.True(AnalyticsManager.instance.toSend.Count > 1);
	}

	[Fact]
	public void GravitumGetsOnlyNeedsGravEventsWithoutThePlayersIdentity()
	{
		// Waits past the first five-second send, so the added entries go out on later sends.
		Do("wait 5.2");
		Dictionary<string, object> D() => new Dictionary<string, object> { { "playerId", "g7" }, { "playerLevel", "3" }, { "playerDaysPlayed", "4" }, { "zone", "swamp" } };
		var queue = AnalyticsManager.instance.toSend;
		queue.Add(new AnalyticsToSend("kills", D(), "fbKills", true));
		// The queue must still drain with a null entry in it.
		queue.Add(null);
		queue.Add(new AnalyticsToSend("daysPlayed", D(), "fbDays", true));
		queue.Add(new AnalyticsToSend("plain", D(), "fbPlain"));
		string said = Do("wait 20");
		Assert.Empty(queue);
		// Flurry receives every parameter, playerId included.
		Assert.Contains("[analytics:flurry] AMAX_1_kills {playerId=g7, playerLevel=3, playerDaysPlayed=4, zone=swamp}", said);
		Assert.Contains("[analytics:unity] AMAX_1_plain", said);
		var (name, data) = Gravitum.Analytics.Events.Single();
		// Only kills reaches Gravitum: plain lacks the true flag, daysPlayed is not forwarded
		// despite having it, and the player fields are stripped, leaving only zone.
		Assert.Equal("AMAX_1_kills zone", name + " " + string.Join(",", data.Keys));
	}

	[Fact]
	public void EachSceneHasItsMusicMenuSoundsFollowSfxAndUnitsSoundFeetAndShots()
	{
		Assert.Equal("music_MainMenu", Music.lastClip.name);
		// SFX at 0.5 sets the volume of both the map click and the hero's shot.
		Do("SettingsMenu SetSFX 0.5");
		Do("MainMenuController OnClickMap");
		var menu = MenuSoundManager.instance.mySource;
		Assert.Equal(("ui_map", 0.5f), (menu.lastClip.name, menu.lastVolume));
		Do("MainMenuController OnClickPlay");
		Do("UILevelReadyMenu OnClickPlay");
		Do("wait 0.2");
		Assert.Equal("music_Level_", Music.lastClip.name);
		var channels = AudioChannelManager.instance;
		Do("DestructablePlayerCharacter FootStep");
		float stepped = channels.audioTime["sfx_step"];
		Do("DestructablePlayerCharacter FootStep");
		// A second footstep at once is refused, so the time recorded for sfx_step stays put until
		// a second has passed.
		Assert.Equal(stepped, channels.audioTime["sfx_step"]);
		Do("wait 1");
		Do("DestructablePlayerCharacter FootStep");
		Assert.NotEqual(stepped, channels.audioTime["sfx_step"]);
		Do("UIManager OnClickAttack");
		Assert.Equal(("sfx_shot", 0.5f), (Hero.soundManager.source.lastClip.name, Hero.soundManager.source.lastVolume));
		FallAndDie();
		// Music switches to the dead, level and end clips as the hero dies, respawns and finishes.
		Assert.Equal("music_Level_Dead", Music.lastClip.name);
		Do("GameManager OnClickReSpawn");
		Assert.Equal("music_Level_", Music.lastClip.name);
		Do("hold UIManager OnHoldRight 20");
		Assert.Equal("music_Level_End", Music.lastClip.name);
	}

	[Fact]
	public void ChannelsRefuseAClipPastItsLimitOrTooSoonAndFreeItWhenItStops()
	{
		EnterLevel(1, 1);
		var channels = AudioChannelManager.instance;
		var clip = Resources.Load<AudioClip>("sfx_test");
		// Each call makes a new source that is already playing the test clip.
		AudioSource Playing() { var s = new GameObject("s").AddComponent<AudioSource>(); s.PlayOneShot(clip, 1f); return s; }
		Assert.True(channels.CanPlay("boom", 2, Playing(), false));
		Assert.True(channels.CanPlay("boom", 2, Playing(), false));
		// The limit of 2 refuses a third boom while two still play.
		Assert.False(channels.CanPlay("boom", 2, Playing(), false));
		Assert.True(channels.CanPlay("step", 5, Playing(), true));
		// With the last argument true, a second step is refused as too soon even though the limit
		// is 5.
		Assert.False(channels.CanPlay("step", 5, Playing(), true));
		Do("wait 1.1");
		Assert.True(channels.CanPlay("boom", 2, Playing(), false));
		// After 1.1 seconds both kinds are granted again, because the earlier sources have
		// stopped.
		Assert.True(channels.CanPlay("step", 5, Playing(), true));
		var late = new GameObject("late").AddComponent<AudioSource>();	// granted first, then started
		Assert.True(channels.CanPlay("late", 1, late, false));
		late.PlayOneShot(clip, 1f);
		Do("wait 0.1");
		// A source granted before it started playing still counts against the limit of 1 once it
		// plays.
		Assert.False(channels.CanPlay("late", 1, Playing(), false));
		var zombies = Enumerable.Range(0, 4).Select(i => Object.Instantiate(Engine.Prefab("Zombie_Common")).GetComponent<UnitSoundManager>()).ToList();
		zombies.ForEach(z => z.PlayUnitSound(UnitSoundManager.UnitSoundType.weapon));
		// Four zombies fire, but only three weapon sounds play.
		Assert.Equal(3, zombies.Count(z => z.source.isPlaying));
	}

	[Fact]
	public void EffectsPlayAndGoBackPopupsRiseAndFadeAndTheScreenMoves()
	{
		// Cleared so that the fps label check sees a fresh draw.
		GUI.lastLabel = null;
		var scroll = One<TextureScroll>();
		Vector3 size = One<Bounce>().transform.localScale;
		float x = scroll.rawImage.uvRect.x;
		Do("wait 0.5");
		Assert.True(scroll.rawImage.uvRect.x > x);
		Assert.NotEqual(size, One<Bounce>().transform.localScale);
		Assert.Matches(@"ms \(\d+ fps\)", GUI.lastLabel);
		EnterLevel(1, 1);
		// After the scene change only one fps object exists.
		Assert.Single(Object.FindObjectsOfType<fps>());
		var fade = UIManager.instance.checkpoint.myGroup;
		Assert.Equal(0f, fade.alpha);
		Do("hold UIManager OnHoldRight 1.8");
		Assert.Equal(1f, fade.alpha);
		Do("wait 3.5");
		// The checkpoint group is expected to fade in within 1.8 seconds of walking, then fade out
		// and stop blocking raycasts.
		Assert.Equal((0f, false), (fade.alpha, fade.blocksRaycasts));
		// The zombie is placed 5 units ahead of the hero, in the line of fire.
		Object.Instantiate(Engine.Prefab("Zombie_Common"), Hero.transform.position + new Vector3(5f, 0.5f, 0f), Quaternion.identity);
		Do("UIManager OnClickAttack");
		Do("wait 0.3");
		// Popups are reused, so inactive ones linger and only one is active.
		var popup = Object.FindObjectsOfType<TextPopup>().Single(t => t.gameObject.activeSelf);
		float y = popup.transform.position.y, alpha = popup.canGroup.alpha;
		Do("wait 0.2");
		Assert.True(popup.transform.position.y > y && popup.canGroup.alpha < alpha);
		Do("wait 1");
		Assert.False(popup.gameObject.activeSelf);
		Do("UIManager OnClickGrenade");
		Do("wait 1.2");
		var effect = Named("Effect_Break(Clone)");
		Assert.True(effect.activeSelf);
		Do("wait 1.2");
		// The grenade's effect shows after 1.2 seconds and is switched off 1.2 seconds later.
		Assert.False(effect.activeSelf);
	}
}
