using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Wiring;

/// <summary>
/// The scenes, built in code: MainMenu, LoadingScene, fbScene and every level Level_L_Stage_S
/// (one builder, laid out from the level's LevelInfo). Engine.SceneBuilder calls Build while
/// the engine holds Awake back; the generic wiring runs on the new objects at the end.
/// </summary>
public static class Scenes
{
	public static bool Build(string name)
	{
		var info = name.StartsWith("Level_") ? Resources.Load("Levels/" + name) as LevelInfo : null;
		if (!info && name != "MainMenu" && name != "LoadingScene" && name != "fbScene") return false;
		Console.WriteLine("[scene] " + name);
		var before = new HashSet<GameObject>(Engine.SceneObjects());
		Services();
		if (info) Level(info);
		else if (name == "MainMenu") MainMenu();
		else if (name == "LoadingScene") Obj("LoadingScene", (Transform)null, typeof(SceneLoader));
		else Obj("backButton", (Transform)null, typeof(SceneButton)).GetComponent<SceneButton>().scene = "MainMenu";
		foreach (var g in Engine.SceneObjects().Where(g => !before.Contains(g) && g.transform.parent == null).ToList()) Fill(g);
		return true;
	}

	/// <summary>
	/// The managers kept across scenes (each keeps itself with DontDestroyOnLoad): made once, by
	/// the first scene. NotMuchHere goes first, as PlayerInfo's Awake decrypts the save with it.
	/// </summary>
	static void Services()
	{
		Type[] kept = { typeof(NotMuchHere), typeof(PlayerInfo), typeof(AnalyticsManager), typeof(MenuSoundManager),
			typeof(MusicManager), typeof(AdManager), typeof(GPGManager), typeof(FBholder), typeof(AchivementManager),
			typeof(LeaderboardManager), typeof(LanguageManager), typeof(fps) };
		foreach (Type t in kept.Where(t => !Engine.SceneObjects().Any(g => g.name == t.Name)))
		{
			var c = Obj(t.Name, (Transform)null, t).GetComponent(t);
			if (c is NotMuchHere crypt) crypt.VIKey = "ZombieShooterIV!"; // the scene's key: AES takes a 16-byte IV
			if (c is MenuSoundManager sounds)
				sounds.effectsList = new[] { "ui_button", "ui_map", "ui_Pistol", "ui_Shotgun", "ui_Knife" }
					.Select(id => new MenuSoundEffect { soundId = id, Volume = 1f, soundEffect = new[] { Resources.Load<AudioClip>(id) } }).ToList();
			if (c is MusicManager music)
				music.musicSelections = new[] { "MainMenu", "Level_Dead", "Level_End", "Level_" }	// the first whose name starts the scene's
					.Select(s => new MusicSelection { sceneName = s, possibleAudio = { Resources.Load<AudioClip>("music_" + s) } }).ToList();
		}
	}

	static void MainMenu()
	{
		Add<MainMenuController>();
		Add<TextureScroll>().movement = new Vector2(0.05f, 0f);	// the scrolling background
		Add<Bounce>();	// the play button's pulse

		var map = Add<MapController>();
		map.stageMenu = Obj("stageMenu", map.gameObject);
		map.stageMenu.SetActive(false);
		for (int stage = 1; stage <= 11; stage++)
		{
			var b = Add<LevelButton>(map.stageMenu);
			b.stage = stage;
			b.stars = Children(b.gameObject, "star", 3);
			b.lockedImage = Arts("locked", 5);
			b.unlockedImage = Arts("unlocked", 5);
			if (stage != 11) LeaveNull(b, "bossCommingSoon");
			map.stageButtons.Add(b);
		}

		ReadyMenu();
		LifeRegen();

		var daily = Add<DailyRewards>();
		daily.rewardItem = Engine.Prefab("UIRewardItem");
		for (int day = 1; day <= 7; day++)
		{
			var r = new Reward();
			r.rewards.Add(new DailyReward { reward = DailyRewards.Rewards.Gold, amount = 50 * day });
			r.rewards.Add(new DailyReward { reward = DailyRewards.Rewards.Ammo, amount = 10 * day });
			r.rewards.Add(new DailyReward { reward = DailyRewards.Rewards.Dake, amount = day });
			if (day % 3 == 0) r.rewards.Add(new DailyReward { reward = DailyRewards.Rewards.Tokens, amount = day });
			daily.rewards.Add(r);
		}

		Add<UIMoney>();
		Add<UIXPIcon>();
		var lives = Add<UIifeManager>();
		lives.icons = Many<UILifeIcon>(lives.gameObject, PlayerInfo.MaxLives);
		lives.fbLife = Add<UIFacebookLife>(lives.gameObject);

		var upgrade = Add<UIWeaponUpgrade>();
		upgrade.notLevel = Obj("notLevel", upgrade.gameObject, typeof(Text));
		upgrade.notLevel.SetActive(false);
		// the cost rows: tokens held and needed, each with its icon, and the gold cost
		upgrade.currentTokens = Add<Text>("currentTokens", upgrade.gameObject);
		upgrade.tokenIcon1 = Add<Image>("tokenIcon1", upgrade.currentTokens.gameObject);
		upgrade.upgradeCost = Add<Text>("upgradeCost", upgrade.gameObject);
		upgrade.TokenIcon2 = Add<Image>("TokenIcon2", upgrade.upgradeCost.gameObject);
		upgrade.goldCostObj = Obj("goldCostObj", upgrade.gameObject);
		upgrade.goldCostText = Add<Text>("goldCostText", upgrade.goldCostObj);
		var shop = Add<WeaponInfoMenu>();
		shop.weaponIds = new List<string> { "Pistol", "Shotgun", "Knife" };
		shop.upgradeMarks = shop.weaponIds.Select(id => Obj("upgradeMark" + id, shop.gameObject)).ToList();
		shop.upgradeMarks.ForEach(m => m.SetActive(false));	// CheckWeapons shows them
		Add<UIDakeShop>();
		var store = Add<UIPurchaseMenu>();
		store.slots = Many<Text>(store.gameObject, 4, "slot");

		Add<GrenadeAmmoIcons>();
		Add<UIRateGame>();
		Add<SettingsMenu>();
		Add<DebugPanel>();
		var shotgun = Add<TutorialShotGun>();
		shotgun.buttons = Children(shotgun.gameObject, "tutorialButton", 3);
		shotgun.panels = Children(shotgun.gameObject, "tutorialStep", 3);
		shotgun.buttons.Concat(shotgun.panels).ToList().ForEach(g => g.SetActive(false));
		EndScreen();
	}

	/// <summary>A stage's start screen (also in levels, where a revive by video restarts the stage).</summary>
	static void ReadyMenu()
	{
		var ready = Add<UILevelReadyMenu>();
		ready.healthItem = Prefabs.Resupply(Obj("healthItem", ready.gameObject), UIResupplyItem.SupplyType.health);
		ready.grenadeItem = Prefabs.Resupply(Obj("grenadeItem", ready.gameObject), UIResupplyItem.SupplyType.grenade);
		ready.ammoItem = Engine.Prefab("UIResupplyItem");
	}

	/// <summary>The lives panel (also in levels, where a respawn without lives opens it).</summary>
	static void LifeRegen()
	{
		var regen = Add<UILifeRegen>();
		regen.icons = Many<UILifeIcon>(regen.gameObject, PlayerInfo.MaxLives);
	}

	/// <summary>The end screen: goals met and the tokens salvaged, as weapon tokens.</summary>
	static void EndScreen()
	{
		var end = Add<UIEndGameSalvage>();
		end.salvageItem = Engine.Prefab("UISalvageItem");
		end.tokenIds = new List<string> { "Token_Pistol", "Token_Shotgun", "Token_Knife" };
	}

	/// <summary>
	/// A stage: the ground from a pit (with a death zone) left of the start to past the exit at
	/// cameraEndPoint; the player at x 0; along the way one of each trigger and zone; the level's
	/// managers, HUD and menus.
	/// </summary>
	static void Level(LevelInfo info)
	{
		float end = info.cameraEndPoint;
		var gm = Add<GameManager>();
		gm.settings = Add<SettingsMenu>();
		var ui = Add<UIManager>();
		var player = Player();
		ui.playerController = player;
		ui.healthPacks = Children(ui.gameObject, "healthPack", 3);
		ui.healthHeads = Arts("healthHead", 3);
		ui.healthSprites = Arts("health", 3);
		ui.healthColorStart = new Color(0f, 1f, 0f);
		ui.healthColorMid = new Color(1f, 0.9f, 0f);
		ui.healthColorEnd = new Color(1f, 0f, 0f);
		ui.checkpoint = Message(ui, "checkpoint");
		ui.LevelUpText = Message(ui, "LevelUpText");
		ui.rightCont = Controls(ui, "rightCont");
		ui.leftCont = Controls(ui, "leftCont");

		var cam = Add<CameraFollow>();
		cam.gameObject.tag = "MainCamera";
		cam.myCam = cam.gameObject.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		Add<Paralax>().distance = 0.5f;
		Add<Paralax>().distance = 0.8f;

		Add<ObjectPool>();
		Add<EffectManager>().effects = Enum.GetValues(typeof(EffectManager.EffectType)).Cast<EffectManager.EffectType>()
			.Select(t => new Effects { effectType = t, effects = { Engine.Prefab("Effect_" + t) } }).ToList();
		Add<UIHealthBarManager>().healthBar = Engine.Prefab("UIHealthBar");
		var combat = Add<UICombatText>();
		combat.damagePopup = Engine.Prefab("TextPopup");
		combat.critPopup = Engine.Prefab("TextPopup_Crit");
		var bossHealth = Add<UIBossHealth>();
		bossHealth.healthBar = Add<Slider>("healthBar", bossHealth.gameObject);
		bossHealth.healthBar.gameObject.SetActive(false);
		Add<GoalManager>();
		Add<XPManager>().xpOrb = Engine.Prefab("PickUp_XP");
		Add<TokenManager>().tokenPickUp = Engine.Prefab("PickUp_Token");
		Add<AudioChannelManager>();
		Add<UIDeathMenu>();
		LifeRegen();
		var salvage = Add<UISalvage>();
		salvage.coinText = Add<Text>("coinText", salvage.gameObject);
		salvage.tokenText = Add<Text>("tokenText", salvage.gameObject);
		salvage.coinText.text = salvage.tokenText.text = "0";
		EndScreen();
		ReadyMenu();
		Add<TutorialSwithWeapon>();
		var ads = Add<AdRewards>();
		ads.items = new[] { "xp", "gold", "dake", "ammo" }.Select(id => new RewardItem { item = id, itemName = id.ToUpper(), itemIcon = Art(id) }).ToList();
		ads.rewardDrop = Engine.Prefab("AdDropItem");
		ads.adRequestItem = Engine.Prefab("AdRewardsItem");
		ads.groundLayer = GroundMask;

		// the way: ground, spawn points, triggers and zones, the exit
		Solid("ground", -6f, end + 12f);
		Trigger<ZoneDeath>(-13f, 14f, 4f, -4f);
		var spawner = Add<EnemySpawner>();
		for (float x = 10f; x < end - 4f; x += 6f) spawner.spawnPoints.Add(Point("spawnPoint", spawner, x, 0.5f));
		spawner.airPoint = new List<Transform> { Point("airPoint", spawner, 20f, 4f), Point("airPoint", spawner, 34f, 4f) };
		spawner.waterPoint = new List<Transform> { Point("waterPoint", spawner, 26f, 0.5f), Point("waterPoint", spawner, 38f, 0.5f) };

		if (info.level == 0)
		{
			var tutorial = Add<TutorialManager>();
			tutorial.steps = Children(tutorial.gameObject, "step", 3);
			tutorial.steps.ForEach(s => s.SetActive(false));
			foreach (float x in new[] { 3f, 12f, 22f }) Trigger<TutorialTrigger>(x);
		}
		Trigger<CheckPointTrigger>(8f);
		foreach (var (prefab, x) in new[] { ("PickUp_Ammo", 5f), ("PickUp_Grenade", 6f), ("PickUp_Health", 12f), ("PickUp_Key", 13f) })
			Spawn(prefab, x);
		var zoom = Trigger<TriggerCameraZoom>(14f);
		zoom.zoom = 6f;	// zoomed out, the camera rises to keep the ground low on the screen
		zoom.ymin = info.yMin + 1f;
		zoom.ymax = info.yMax + 1f;
		var sight = Trigger<TriggerSightRange>(16f);
		sight.range = sight.attackRange = 12f;
		var floorSwitch = Trigger<FloorSwitch>(20f);
		floorSwitch.timer = 3f;
		var door = At(Obj("door", (Transform)null, typeof(Activatable)), 22f, 1.5f);
		Box(door, 0.5f, 3f, false).gameObject.layer = GroundLayer;
		floorSwitch.activatables.Add(door.GetComponent<Activatable>());
		Trigger<ZoneReduceSpeed>(26f, 3f);
		var attack = Trigger<AttackTrigger>(30f);	// its cleaver stands out of sight: only the trigger makes it attack
		attack.aiChar = Spawn("Zombie_Cleaver", 41f).GetComponent<DestructableAICharacter>();
		attack.myCont = attack.aiChar.transform;
		attack.aiChar.lookingLeft = true;	// facing the way the player comes
		var spawn = Trigger<TriggerSpawn>(end - 12f);
		spawn.spawnPoints = new List<Transform> { Point("spawnPoint", spawn, end - 6f, 0.5f), Point("spawnPoint", spawn, end - 4f, 0.5f) };
		var swamp = Trigger<TriggerSwampBossZone>(end - 9f, 2f, 3f);
		swamp.myItem = Add<SwampBossTriggerItem>("myItem", swamp.gameObject);
		if (info.stage == 11)
		{
			var activate = Trigger<TriggerActivateBoss>(end - 14f);
			activate.boss = Spawn("Boss_Hulking", end - 6f);
			activate.boss.SetActive(false);
			activate.objToStart.Add(Spawn("Zombie_Common", end - 8f));
			activate.objToStart[0].SetActive(false);
		}
		Trigger<TriggerExit>(end, 2f);
	}

	/// <summary>The player: a body on a box, its stats, gun holder and grenades.</summary>
	static DestructablePlayerCharacter Player()
	{
		var go = At(Obj("DestructablePlayerCharacter", (Transform)null, typeof(Rigidbody2D), typeof(UnitSoundManager)), 0f, 0.5f);
		go.tag = "Player";
		var p = go.AddComponent<DestructablePlayerCharacter>();
		var box = Box(go, 0.8f, 1.8f, false);
		box.offset = new Vector2(0f, 0.9f);
		p.myCollider = p.myBoxCollider = box;
		p.soundManager = go.GetComponent<UnitSoundManager>();
		p.soundManager.footClip = Resources.Load<AudioClip>("sfx_step");
		p.soundManager.weaponClip = Resources.Load<AudioClip>("sfx_shot");
		go.AddComponent<FootStepManager>().soundManager = p.soundManager;	// the walk animation's event receiver
		go.AddComponent<WalkClip>();
		p.myStats = new Stats { speed = 5, jumpForce = 8, sightRange = 10 };
		p.grenade = Engine.Prefab("Grenade");
		p.myGrenade = Resources.Load("Weapons/Wep_Grenade_0") as WeaponInfo;
		p.groundLayer = GroundMask;
		p.firepoint = Obj("firepoint", go).transform;
		p.firepoint.localPosition = new Vector3(0.5f, 1f, 0f);
		return p;
	}

	/// <summary>A control layout: the left and right move buttons.</summary>
	static GameObject Controls(UIManager ui, string name)
	{
		var layout = Obj(name, ui.gameObject);
		var left = Add<MovementButton>(layout);
		var right = Add<MovementButton>(layout);
		left.leftMovement = true;
		left.otherButton = right;
		right.otherButton = left;
		foreach (var b in new[] { left, right })
		{
			b.myManager = ui;
			b.bOn = Art("buttonOn");
			b.bOff = Art("buttonOff");
		}
		return layout;
	}

	/// <summary>A message that fades in when due: hidden at the start.</summary>
	static CanvasFade Message(UIManager ui, string name)
	{
		var fade = Add<CanvasFade>(name, ui.gameObject);
		fade.myGroup = Add<CanvasGroup>("myGroup", fade.gameObject);
		fade.myGroup.alpha = 0f;
		return fade;
	}

	static T Trigger<T>(float x, float w = 1f, float h = 4f, float y = 2f) where T : Component
	{
		var t = Add<T>();
		At(t.gameObject, x, y);
		Box(t.gameObject, w, h, true);
		return t;
	}

	static void Solid(string name, float x0, float x1)
	{
		var go = At(Obj(name, (Transform)null), (x0 + x1) / 2f, -0.5f);
		go.layer = GroundLayer;
		Box(go, x1 - x0, 1f, false);
	}

	static Transform Point(string name, Component parent, float x, float y) => At(Obj(name, parent.gameObject), x, y).transform;

	static GameObject Spawn(string prefab, float x) => UnityEngine.Object.Instantiate(Engine.Prefab(prefab), new Vector3(x, 0.5f, 0f), Quaternion.identity);

	static List<T> Many<T>(GameObject parent, int n, string name = null) where T : Component =>
		Enumerable.Range(0, n).Select(i => Add<T>((name ?? typeof(T).Name) + (name == null ? "" : (i + 1).ToString()), parent)).ToList();
}
