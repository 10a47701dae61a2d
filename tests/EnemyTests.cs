/*
 * Checks enemy spawning on level points and triggers, spawn-kind chances, the AI states from
 * waiting through chase to wandering, ranged and bird attacks, health bars, death payouts and the
 * boss bar. Ais searches the scene again on every access, so counts include enemies spawned since
 * the last read. At picks the enemy nearest a given x, and Until polls a condition by repeating a
 * command, so tests wait on game state rather than fixed times. Level layouts give fixed spawn
 * positions, which the asserts check by exact coordinates.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EnemyTests : Play
{
	static DestructablePlayerCharacter Pl => DestructablePlayerCharacter.player;
	static float X => Pl.transform.position.x;
	static DestructableAICharacter[] Ais => Object.FindObjectsOfType<DestructableAICharacter>();
	/// <summary>
	/// Nearest by x alone; First throws if the scene has no AI characters.
	/// </summary>
	static DestructableAICharacter At(float x) => Ais.OrderBy(z => Math.Abs(z.transform.position.x - x)).First();
	/// <summary>
	/// Runs cmd up to 1500 times, stopping as soon as done is true, then asserts it; with the
	/// default step that is up to 75 s of game time.
	/// </summary>
	void Until(Func<bool> done, string cmd = "wait 0.05") { for (int i = 0; i < 1500 && !done(); i++) Do(cmd); Assert.True(done()); }
	/// <summary>
	/// Keeps only components whose GameObject is active in the hierarchy.
	/// </summary>
	static T[] Live<T>() where T : Component => Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToArray();

	[Fact]
	public void LevelEnemiesSpawnOnTheirPointsAndATriggerBringsMore()
	{
		EnterLevel(1, 10);
		// Before the spawner runs, only the attack trigger's own enemy is present.
		Assert.Single(Ais);
		Do("wait 1");
		var spawned = Ais.Where(z => z != One<AttackTrigger>().aiChar).ToList();
		Assert.Equal(7, spawned.Count);
		Assert.Equal(7, spawned.Select(z => z.transform.position).Distinct().Count());
		foreach (var z in spawned)
		{
			Vector3 p = z.transform.position;
			var kind = z.myStats.characterType;
			// Only ground enemies count toward the kill goal.
			Assert.Equal(kind == Stats.CharacterType.ground, z.counted);
			// Air enemies sit at y 4.25 on x 20 or 34; water ones at y 0.75 on x 26 or 38; ground
			// ones at y 0.75 on x 10 plus a multiple of 6, such as 16 or 22.
			Assert.True(kind == Stats.CharacterType.air ? p.y == 4.25f && (p.x == 20 || p.x == 34)
				: p.y == 0.75f && (kind == Stats.CharacterType.water ? p.x == 26 || p.x == 38 : (p.x - 10) % 6 == 0));
		}
		Assert.Contains(spawned, z => z.myStats.characterType == Stats.CharacterType.air);
		int ground = spawned.Count(z => z.counted);
		Assert.Equal($"0/{ground}", GoalManager.instance.enemiesText.text);
		// The two water points remain as children of the spawner.
		Assert.Equal(new[] { "waterPoint", "waterPoint" }, EnemySpawner.instance.transform.Cast<Transform>().Select(t => t.name));

		Until(() => X >= 41.5f, "hold UIManager OnHoldRight 0.05");
		// Walking up to x 41.5 adds only the trigger's enemy to the spawned set.
		Assert.Equal(spawned.Count + 1, Ais.Length);
		var before = Ais;
		Until(() => Ais.Length > before.Length, "UIManager OnHoldRight");
		var more = Ais.Except(before).ToList();
		// Going on further spawns more enemies, at x 49 and 51 after rounding.
		Assert.Equal(new[] { 49f, 51f }, more.Select(z => (float)Math.Round(z.transform.position.x)).OrderBy(x => x));
		Assert.All(more, z => Assert.Contains(z.myStats.characterName, new[] { "Walker", "Cleaver", "Condor", "Darter" }));
	}

	[Fact]
	public void EachSpawnIsTheKindItsChanceRolled()
	{
		EnterLevel(1, 10);
		// All weight on the first kind, so every roll gives a Walker.
		GameManager.instance.levelInfo.chances = new() { 1, 0, 0, 0 };
		Do("wait 1");
		var spawned = Ais.Where(z => z != One<AttackTrigger>().aiChar).ToList();
		Assert.Equal(7, spawned.Count);
		Assert.All(spawned, z => Assert.Equal("Walker", z.myStats.characterName));
	}

	[Fact]
	public void EnemyWaitsUntilSeenThenChasesHitsAndWandersOnceLost()
	{
		EnterLevel(1, 1);
		Do("wait 1.5");
		var z = At(16);
		// An unseen enemy is kinematic, has not started its AI and has no health bar.
		Assert.True(z.rigidBody.isKinematic && !z.hasAIStarted && !z.myHealthbar);
		Do("hold UIManager OnHoldRight 1.4");
		// Walking for 1.4 s does not yet bring it into sight, so it stays at x 16.
		Assert.Equal(16f, z.transform.position.x);
		Until(() => z.myTarget, "hold UIManager OnHoldRight 0.05");
		// Once the player is seen it pursues him and gets a health bar.
		Assert.True(z.curAIState == DestructableAICharacter.AIState.pursue && z.myTarget == Pl && z.myHealthbar);
		Do("wait 1");
		Assert.True(z.transform.position.x < 15f);
		Until(() => Pl.myStats.health < 100f);
		// One hit costs 10 health.
		Assert.Equal(90f, Pl.myStats.health);
		Do("hold UIManager OnHoldLeft 2.8");
		Do("wait 0.5");
		// Running left for 2.8 s loses it: it drops its target and goes idle.
		Assert.True(z.curAIState == DestructableAICharacter.AIState.idle && !z.myTarget);
		float x = z.transform.position.x;
		Until(() => z.transform.position.x != x);
		// It then wanders while its state stays idle.
		Assert.Equal(DestructableAICharacter.AIState.idle, z.curAIState);
	}

	[Fact]
	public void RangedEnemyShootsAtThePlayerInItsRange()
	{
		EnterLevel(1, 1);
		var cleaver = One<AttackTrigger>().aiChar;
		Do("wait 1.2");
		// Every other enemy's range shrinks to 0.01 so only the cleaver can shoot.
		foreach (var z in Ais.Where(z => z != cleaver)) z.myTargetManager.range = 0.01f;
		Do("hold UIManager OnHoldRight 8.6");	// past the attack trigger, into the cleaver's range; its first throw is let go
		// The first throw is waited out so the next one is caught from the moment it appears.
		Until(() => !Live<Projectile>().Any(p => p.team == 1), "wait 0.02");
		Projectile shot = null;
		Until(() => shot = Live<Projectile>().FirstOrDefault(p => p.team == 1), "wait 0.02");
		float sx = shot.transform.position.x;
		Do("wait 0.1");
		Assert.True(shot.transform.position.x < sx && shot.myStats.damage == 8f);
		float hp = Pl.myStats.health;
		Until(() => !shot.gameObject.activeSelf, "wait 0.02");
		// A hit costs exactly the projectile's damage of 8.
		Assert.Equal(hp - 8f, Pl.myStats.health);
	}

	[Fact]
	public void HitsShowOnTheBarAndADeathPaysOutAndCounts()
	{
		EnterLevel(1, 1);
		Do("wait 1.2");
		var z = At(16);
		Do("hold UIManager OnHoldRight 1.8");
		Do("UIManager OnHoldShoot");
		Do("wait 0.4");
		// One shot leaves 20 health and a bar of 2/3, so the bar holds health as a fraction of the
		// maximum, 20 out of 30.
		Assert.Equal((20f, 2f / 3f), (z.myStats.health, z.myHealthbar.health));
		Assert.Equal("10", Assert.Single(Live<TextPopup>()).text.text);
		var bar = z.myHealthbar;
		Do("UIManager OnHoldShoot"); Do("wait 0.4");
		Do("UIManager OnHoldShoot"); Do("wait 0.4");
		// Three 10-damage shots kill it; the bar is hidden and the enemy drops its reference.
		Assert.True(z.isDead && z.curState == DestructableCharacter.State.dead && !z.myHealthbar && !bar.gameObject.activeSelf);
		var coins = Live<PickUp>().Where(p => p.type == PickUp.ItemType.coin).ToList();
		// The coin total of 5 is split evenly and rounded up, for example 2 coins of 3 each.
		Assert.All(coins, c => Assert.Equal(Mathf.CeilToInt(5f / coins.Count), c.amount));
		Assert.Equal(10, Live<PickUp>().Where(p => p.type == PickUp.ItemType.xp).Sum(p => p.amount));
		// One of the three counted ground enemies is now killed.
		Assert.Equal("1/3", GoalManager.instance.enemiesText.text);
		Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("Ach_Kills"), PlayerPrefs.GetInt("Ach_Kills_common"), PlayerPrefs.GetInt("Leaderboard_kills")));
		z.TakeDamage(5, false);
		// Damage after death does not take health below 0.
		Assert.Equal(0f, z.myStats.health);
		Do("wait 3");
		// Unity's == reports a destroyed object as null, so this shows the body is removed within
		// 3 s.
		Assert.True(z == null);
	}

	[Fact]
	public void BirdPatrolsAndBombsThePlayerBelow()
	{
		EnterLevel(1, 5);
		GameManager.instance.levelInfo.chances = new() { 0, 0, 1 };	// condors only: nothing comes on the ground
		Do("wait 1.2");
		var b = Assert.IsType<DestructableAICharacterBird>(At(20));
		// It patrols between waypoints at x 10 and 30.
		Assert.Equal(new[] { 10f, 30f }, b.waypoints.Select(p => p.x).OrderBy(x => x));
		Do("hold UIManager OnHoldRight 2.4");
		Assert.Equal(DestructableAICharacter.AIState.patrol, b.curAIState);
		float max = 0;
		Grenade g = null;
		// Tracks the furthest x the bird reaches, waiting until it nears the x 30 waypoint and a
		// grenade is live.
		Until(() => { max = Mathf.Max(max, b.transform.position.x); return max > 29f && (g = Live<Grenade>().FirstOrDefault()); });
		// It bombs from within 0.6 of the player's x.
		Assert.True(Math.Abs(b.transform.position.x - X) <= 0.6f && g.team == 1);
		float health = Pl.myStats.health;
		Until(() => !g);
		Assert.Equal(health - 8f, Pl.myStats.health);
	}

	[Fact]
	public void BossBarFollowsItsHealthAndItsDeathClearsItsObjects()
	{
		EnterLevel(1, 11);
		var bar = UIBossHealth.instance.healthBar;
		Assert.False(bar.gameObject.activeSelf);
		Until(() => X >= 46.5f, "hold UIManager OnHoldRight 0.05");
		var boss = One<DesructaleCharacterBoss>();
		// The bar appears, full, when the player reaches the boss.
		Assert.True(bar.gameObject.activeSelf && bar.value == 1f);
		// Health is raised so the player survives the fight.
		Pl.myStats.health = Pl.myStats.maxHealth = 1000f;
		// Captured before the death, since the death destroys the weapon.
		var weapon = boss.weapon.gameObject;
		var fx = boss.particlesOnDeath[0];
		Until(() => boss.myStats.health <= 150f, "UIManager OnHoldShoot");
		// The bar reads health over 300; for example 150 health gives 0.5.
		Assert.Equal(boss.myStats.health / 300f, bar.value);
		Assert.False(fx.isPlaying);
		Until(() => boss.isDead, "UIManager OnHoldShoot");
		Do("wait 0.1");
		// Death empties the bar, destroys the weapon and starts the death particles.
		Assert.True(bar.value == 0f && weapon == null && fx.isPlaying);
		Do("wait 3");
		Assert.True(boss == null);
	}
}
