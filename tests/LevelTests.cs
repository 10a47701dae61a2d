/*
 * Checks what a player sees and does inside a level: HUD and camera setup, controls, pause,
 * pickups, a timed door, trigger zones, the death zone and the bootcamp tutorial flow. Each test
 * enters a stage through EnterLevel and moves the player by holding or clicking UI commands, then
 * reads positions and HUD objects. X re-reads the player's position each time so before and after
 * values can be compared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	static DestructablePlayerCharacter P => DestructablePlayerCharacter.player;
	static UIManager Ui => UIManager.instance;
	static float X => P.transform.position.x;

	[Fact]
	public void LevelStartsWithItsInfoHudControlsAndCameraBounds()
	{
		// The control side is chosen before the level loads, and the level then honours it.
		Do("SettingsMenu OnClickLeftControls");
		EnterLevel(1, 3);
		LevelInfo info = GameManager.instance.levelInfo;
		Assert.Equal("Level_1_Stage_3", info.id);
		Assert.Equal("DEAD FOREST : 3", Ui.levelstage.text);
		Assert.True(Ui.leftCont.activeSelf && !Ui.rightCont.activeSelf);
		Do("SettingsMenu OnClickRightControls");
		Assert.True(Ui.rightCont.activeSelf && !Ui.leftCont.activeSelf);
		Assert.Equal(Ui.max, Ui.healthBar.fillAmount, 3);
		// The HUD starts with 90 ammo, 3 grenades and no coins.
		Assert.Equal(new[] { "90", "/90", "3", "/3", "0" }, new[] { Ui.ammoCount, Ui.ammoTotal, Ui.grenadeCount, Ui.grenadeTotal, Ui.coinCount }.Select(t => t.text));
		var cam = CameraFollow.instance;
		// The camera takes its right bound, zoom and vertical bounds from LevelInfo.
		Assert.Equal((info.cameraEndPoint, info.size, info.yMin, info.yMax), (cam.maxX, cam.myCam.orthographicSize, cam.minY, cam.maxY));
	}

	[Fact]
	public void ButtonsAndSwipesMoveShootThrowAndSwitch()
	{
		// Owning a shotgun gives the weapon switch a third slot to cycle to.
		PlayerInfo.instance.inventory["Wep_Shotgun_1"] = 1;
		EnterLevel(1, 1);
		Do("UIManager OnHoldShoot");
		Assert.Equal("89", Ui.ammoCount.text);
		var shot = One<Projectile>().transform;
		float sx = shot.position.x;
		Do("wait 0.2");
		// The shot travels right by more than 2 units in 0.2 s.
		Assert.True(shot.position.x > sx + 2f);
		Do("UIManager OnClickGrenade");
		Assert.Equal("2", Ui.grenadeCount.text);
		Assert.NotNull(One<Grenade>());
		Do("MovementButton#2 OnPointerDown");
		Do("wait 0.5");
		float x = X;
		Assert.True(x > 2f && !P.lookingLeft);
		// Sliding onto the other button while still pressed turns the player and reverses him.
		Do("MovementButton OnPointerEnter");
		Do("wait 0.3");
		Assert.True(P.lookingLeft && X < x);
		Do("MovementButton OnPointerUp");
		x = X;
		Do("wait 0.3");
		// Releasing stops him within 0.3 s.
		Assert.Equal(x, X, 2);
		Do("UIManager OnClickJump");
		Do("wait 0.2");
		float y = P.transform.position.y;
		Assert.True(y > 0.5f && !Ui.canJump);
		Do("UIManager OnClickJump");
		// A second jump in the air gains at most 0.5 height, and canJump returns only after
		// landing.
		Assert.True(P.transform.position.y < y + 0.5f);
		Do("wait 2");
		Assert.True(Ui.canJump);
		Do("swipe 400 20");
		// The two swipes at different x positions set both facing and whether the player can
		// attack.
		Assert.True(P.lookingLeft && P.canAttack);
		Do("swipe 900 20");
		Assert.True(!P.lookingLeft && !P.canAttack);
		Do("UIManager OnClickChangeWeapon");
		Assert.Equal(("Wep_Knife_0", "1"), (Ui.weaponIcon.sprite.name, Ui.weaponLevelText.text));
		Do("UIManager OnClickChangeWeapon");
		// Switching cycles through the knife to the shotgun, showing its icon and level.
		Assert.Equal(("Wep_Shotgun_1", "2"), (Ui.weaponIcon.sprite.name, Ui.weaponLevelText.text));
		Assert.True(P.weapons[2].gameObject.activeSelf && !P.weapons[0].gameObject.activeSelf);
	}

	[Fact]
	public void PauseHoldsEveryoneStillAndShowsTheMenus()
	{
		EnterLevel(1, 1);
		// Waiting lets enemies spawn and start moving before the pause.
		Do("wait 3");
		Do("MovementButton#2 OnPointerDown");
		Do("GameManager TogglePause");
		var all = Object.FindObjectsOfType<DestructableCharacter>().Where(c => c.gameObject.activeInHierarchy).ToList();
		var at = all.Select(c => c.transform.position).ToList();
		Do("wait 1");
		// During pause every active character keeps its exact position.
		Assert.Equal(at, all.Select(c => c.transform.position));
		var gm = GameManager.instance;
		Assert.True(gm.pauseMenu.activeSelf && gm.backGround.activeSelf && gm.settings.menu.activeSelf);
		Do("GameManager TogglePause");
		Assert.False(gm.pauseMenu.activeSelf || gm.backGround.activeSelf || gm.settings.menu.activeSelf);
		float x = X;
		Do("wait 0.5");
		// The still-held movement button moves the player again once unpaused.
		Assert.True(X > x + 2f);
	}

	[Fact]
	public void PickupsOnTheWayArriveAtTheHudAndThePlayersStores()
	{
		EnterLevel(1, 1);
		Do("UIManager OnHoldShoot");
		// One shot and one grenade are spent so pickups have something to refill.
		Do("UIManager OnClickGrenade");
		Assert.False(Ui.hasKey || Ui.keyIcon.activeSelf || Named("healthPack1").activeSelf);
		Do("hold UIManager OnHoldRight 3");
		Do("wait 1");
		// Pickups on the way refill ammo to 90 and grenades to 3 and add one health pack.
		Assert.Equal(("90", "3", 1), (Ui.ammoCount.text, Ui.grenadeCount.text, P.healthPacks));
		Assert.True(Ui.hasKey && Ui.keyIcon.activeSelf && Named("healthPack1").activeSelf);
		Do("UIManager XPArrived 150");
		Do("wait 0.5");
		// 150 XP raises the player from level 1 to 2 and shows the level-up text.
		Assert.Equal(2, PlayerInfo.instance.level);
		Assert.Equal(1f, Ui.LevelUpText.myGroup.alpha);
	}

	[Fact]
	public void TheFloorSwitchOpensTheDoorForAWhileAndTheClosedDoorStopsThePlayer()
	{
		EnterLevel(1, 1);
		var door = Named("door");
		Do("hold UIManager OnHoldRight 4.6");
		// The floor switch hides the door while the player walks through.
		Assert.True(X > 23f && !door.activeSelf);
		Do("wait 3");
		Assert.True(door.activeSelf);
		Do("hold UIManager OnHoldLeft 1");
		// The door closes again within 3 s and stops the player at x 22.65.
		Assert.Equal(22.65f, X, 2);
	}

	[Fact]
	public void TriggersAndZonesOnTheWayAndTheCameraFollows()
	{
		EnterLevel(1, 11);
		var cam = CameraFollow.instance;
		var cleaver = One<AttackTrigger>().aiChar;
		Assert.Equal(0f, Ui.checkpoint.myGroup.alpha);
		Do("hold UIManager OnHoldRight 1.7");
		// Passing a checkpoint also saves a health value to PlayerPrefs.
		Assert.True(P.lastcheckPoint.x > 7f && PlayerPrefs.GetFloat("Health") > 0f);
		Do("wait 0.5");
		Assert.Equal(1f, Ui.checkpoint.myGroup.alpha);
		Do("hold UIManager OnHoldRight 2.6");
		// A camera zone raises the target size to 6 and the lower bound to 1.
		Assert.True(cam.targetSize == 6f && cam.myCam.orthographicSize > 5f && cam.minY == 1f && cam.transform.position.y > 0.1f);
		// The same zone sets sight range and targeting range to 12.
		Assert.Equal((12f, 12f), (P.myStats.sightRange, P.myTargetManager.range));
		Assert.True(cam.transform.position.x < X && cam.transform.position.x > 5f);
		// Each parallax layer sits at its distance factor times the camera x.
		Assert.All(Object.FindObjectsOfType<Paralax>(), l => Assert.Equal(l.distance * cam.transform.position.x, l.transform.position.x, 3));
		Do("hold UIManager OnHoldRight 0.7");
		// A slow zone cuts speedOffset to 0.25 until the player leaves it.
		Assert.Equal(0.25f, P.speedOffset);
		Assert.Equal(0f, Ui.checkpoint.myGroup.alpha);
		Do("hold UIManager OnHoldRight 3");
		Assert.Equal(1f, P.speedOffset);
		Assert.True(cleaver.canAttack && !cleaver.myTarget);
		Do("hold UIManager OnHoldRight 0.5");
		// Passing the attack trigger turns off the cleaver's attack.
		Assert.False(cleaver.canAttack);
		var boss = One<TriggerActivateBoss>();
		Assert.False(boss.boss.activeSelf || boss.objToStart[0].activeSelf);
		while (X < 50.5f) Do("UIManager OnHoldRight");
		Assert.True(boss.boss.activeSelf && boss.objToStart[0].activeSelf && UIBossHealth.instance.healthBar.gameObject.activeSelf);
		var swamp = One<SwampBossTriggerItem>();
		Assert.True(swamp.player);
		var passer = Object.Instantiate(Engine.Prefab("Zombie_Common"), new Vector3(X, 0.5f, 0f), Quaternion.identity);
		Do("wait 0.1");
		passer.transform.position = new Vector3(X - 6f, 0.5f, 0f);	// an enemy leaves the zone, the player stays
		Do("wait 0.1");
		// An enemy leaving the swamp zone does not clear the player's presence there.
		Assert.True(swamp.player);
		Do("hold UIManager OnHoldRight 0.5");
		// Leaving the zone clears it without ending the game.
		Assert.False(swamp.player || Ui.gameOver);
	}

	[Fact]
	public void TheDeathZoneKillsWhatEntersIt()
	{
		EnterLevel(1, 1);
		// Spawned left of the start so it falls into the same death zone.
		var z = Object.Instantiate(Engine.Prefab("Zombie_Common"), new Vector3(-12f, 0.5f, 0f), Quaternion.identity).GetComponent<Destructable>();
		Do("hold UIManager OnHoldLeft 1.6");
		Do("wait 1");
		// The player dies from the fall, and so does the spawned enemy.
		Assert.True(P.isDead && P.diedFromFall && z.isDead);
		Assert.Equal(0f, CameraFollow.instance.transform.position.x);
		// The camera stays at x 0, and the fall costs one life, 3 to 2.
		Assert.Equal(2, PlayerInfo.instance.lives);
	}

	[Fact]
	public void BootcampStepsThenTheShotgunTutorialThenTheSwitchPopupOnce()
	{
		// Level 0 is the bootcamp.
		EnterLevel(0, 1);
		Assert.Equal("Bootcamp", Ui.levelstage.text);
		var tut = TutorialManager.instance;
		foreach (var step in tut.steps)
		{
			Do("hold UIManager OnHoldRight 2.2");
			float x = X;
			Do("hold UIManager OnHoldRight 0.5");
			// Each step's panel freezes the player, so the extra 0.5 s of holding does not move
			// him.
			Assert.True(step.activeSelf && P.freeze && X == x);
			Do("TutorialManager OnClickNext");
			Assert.False(step.activeSelf || P.freeze);
		}
		// Finishing the bootcamp marks the shotgun tutorial as due, and the main menu then shows
		// it.
		Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_Shotgun"));
		Do("GameManager OnClickMainMenu");
		Do("wait 0.2");
		var shot = One<TutorialShotGun>();
		Assert.True(shot.tutorialPanel.activeSelf);
		for (int i = 0; i < 3; i++)
		{
			// Exactly panel i and its button are shown at each step.
			Assert.Equal(new[] { i }, Enumerable.Range(0, 3).Where(k => shot.panels[k].activeSelf && shot.buttons[k].activeSelf));
			Do(i < 2 ? "TutorialShotGun Advance" : "TutorialShotGun CompleteTutorial");
		}
		Assert.False(shot.tutorialPanel.activeSelf || shot.panels[2].activeSelf);
		// Completing it sets Tutorial_Shotgun to 2 and queues the weapon-switch popup.
		Assert.Equal((2, 1), (PlayerPrefs.GetInt("Tutorial_Shotgun"), PlayerPrefs.GetInt("NeedsSwitchTutorial")));
		EnterLevel(1, 1);
		Assert.True(GameManager.instance.paused && Named("tutorialPopup").activeSelf);
		Do("hold UIManager OnHoldRight 0.5");
		// While the popup pauses the game, holding right does not move the player.
		Assert.Equal(0f, X, 2);
		Do("TutorialSwithWeapon OnClickDone");
		Assert.False(GameManager.instance.paused || Named("tutorialPopup").activeSelf);
		Do("GameManager OnClickMainMenu");
		Do("wait 0.2");
		EnterLevel(1, 1);
		// The popup is shown only once.
		Assert.False(GameManager.instance.paused);
	}
}
