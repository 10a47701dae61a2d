using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using System.Linq;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays through host/'s scenes as a player would, from a fresh save folder.
/// </summary>
public abstract class Play
{
	protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());

	protected Play()
	{
		Directory.CreateDirectory(saveDir);
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
		Facebook.Unity.FB.LogOut();
		GameServices.PlayGames.SignOut();
		Gravitum.Analytics.Events.Clear();
		Ad(null);
		Billing.AnswerPaid(false);
		Random.InitState(1);
		PlayerPrefs.DeleteAll(); // else Start saves the last test's prefs into the fresh folder
		Start();
	}

	/// <summary>Starts the program anew on the same save, as after quitting.</summary>
	protected void Start()
	{
		PlayerPrefs.Save();
		Engine.ResetForTests();
		HostRunner.Start();
	}

	/// <summary>Runs one host command and returns what it printed; a command the host refuses fails the test.</summary>
	protected string Do(string line)
	{
		string said = HostRunner.Run(line);
		Assert.DoesNotContain(said.Split('\n'), l => l.StartsWith("! ") || l.StartsWith("Exception in"));
		return said;
	}

	/// <summary>How the next ad video ends, as a player sets it for the host: Rewarded (null), ClosedEarly or Failed.</summary>
	protected static void Ad(string outcome) => Environment.SetEnvironmentVariable("GAME_AD_OUTCOME", outcome);

	protected static T One<T>() where T : Object => Object.FindObjectsOfType<T>().Single(o => ((Component)(object)o).gameObject.activeInHierarchy);

	protected static GameObject Named(string name) => Engine.SceneObjects().First(g => g.name == name);

	/// <summary>Plays from the main menu into a level: the ready menu, then LoadingScene.</summary>
	protected void EnterLevel(int level, int stage)
	{
		PlayerInfo.instance.currentLevel = level;
		PlayerInfo.instance.currentStage = stage;
		Do("MainMenuController OnClickPlay");
		Do("UILevelReadyMenu OnClickPlay");
		Do("wait 0.2");
		Assert.Equal($"Level_{level}_Stage_{stage}", Engine.CurrentScene);
	}
}
