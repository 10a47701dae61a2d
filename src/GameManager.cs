/*
 * Holds level-wide state and UI flow: the current LevelInfo, pausing, the pause-menu exits, and
 * the death and rewarded-ad screens. Awake loads the level asset named by the SceneToLoad
 * preference, which other components read in their Start. Pausing raises the static OnStop or
 * OnStart events for their subscribers. Death goes through PlayerDied, which offers an ad on the
 * last life and otherwise calls DoDeath. The ad callbacks swap which ad panel is visible and end
 * in DoDeath, restored lives, or a restart flag that OnClickReSpawn reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public static GameManager instance;

	public delegate void StopMovement ();

	/// <summary>
	/// Static, so handlers stay attached across scene loads until they remove themselves.
	/// </summary>
	public static event StopMovement OnStop;

	public delegate void StartMovement ();

	public static event StartMovement OnStart;

	public bool paused;
	public GameObject pauseMenu;
	public GameObject backGround;

	public SettingsMenu settings;

	public LevelInfo levelInfo;

	public GameObject dakeWarning;

	public GameObject adRequestDeathMenu;
	public GameObject adFailed;
	public GameObject adCutout;
	public GameObject adComplete;
	public GameObject adLoading;

	public Text replay;
	public bool dead;

	/// <summary>
	/// Set after a watched ad completes; makes OnClickReSpawn open the level-ready menu instead of
	/// continuing.
	/// </summary>
	public bool restartLevel;

	public int numberOfDeaths;
	public int numberOfDeathAds;
	public int numberOfAmmoAds;

	void Awake ()
	{
		instance = this;

		// Loaded in Awake so that CameraFollow, EnemySpawner and others find levelInfo in their
		// Start.
		GetLevelInfo ();
	}

	void Start ()
	{
		GoalManager.instance.StartUp ();

		CameraFollow.instance.maxX = levelInfo.cameraEndPoint;
	}

	void GetLevelInfo ()
	{
		// Falls back to Level_0_Stage_1 when no scene name has been saved.
		levelInfo = Resources.Load ("Levels/" + PlayerPrefs.GetString ("SceneToLoad", "Level_0_Stage_1")) as LevelInfo;
	}

	public void TogglePause ()
	{
		paused = !paused;

		// The settings menu's ShowMenu runs both when pausing and when unpausing.
		settings.ShowMenu ();

		if (paused)
		{
			StopEverything ();
			pauseMenu.SetActive (true);
			backGround.SetActive (true);
		}
		else
		{
			StartEverything ();
			pauseMenu.SetActive (false);
			backGround.SetActive (false);
		}
	}

	public void StopEverything ()
	{
		// The null check skips raising the event when nothing is subscribed, which would otherwise
		// throw.
		if (OnStop != null)
		{
			OnStop ();
		}
	}

	public void StartEverything ()
	{
		if (OnStart != null)
		{
			OnStart ();
		}
	}

	// pause menu
	public void OnClickNoMainMenu ()
	{
		UIManager.instance.mainMenuWarning.SetActive (false);
		UIManager.instance.damageWarning.SetActive (false);
		UIManager.instance.noDamageWarning.SetActive (false);
	}

	public void OnClickPauseMainMenu ()
	{
		UIManager.instance.mainMenuWarning.SetActive (true);

		if (UIManager.instance.damaged)
		{
			UIManager.instance.damageWarning.SetActive (true);
			UIManager.instance.noDamageWarning.SetActive (false);
		}
		else
		{
			UIManager.instance.damageWarning.SetActive (false);
			UIManager.instance.noDamageWarning.SetActive (true);
		}
	}

	/// <summary>
	/// Costs a life through PlayerInfo.PlayerDied before returning to the main menu by way of the
	/// loading scene; timeScale persists across scene loads, so it is reset to 1 first.
	/// </summary>
	public void OnclickMainMenuLooseLife ()
	{
		Time.timeScale = 1f;
		UIManager.instance.mainMenuWarning.SetActive (false);

		PlayerInfo.instance.PlayerDied ();

		PlayerPrefs.SetString ("SceneToLoad", "MainMenu");

		SceneManager.LoadScene ("LoadingScene");
	}

	public void OnClickMainMenu ()
	{
		Time.timeScale = 1f;
		UIManager.instance.mainMenuWarning.SetActive (false);

		PlayerPrefs.SetString ("SceneToLoad", "MainMenu");

		SceneManager.LoadScene ("LoadingScene");
	}



	public void OnClickNext ()
	{
		Time.timeScale = 1f;

		// Stores the current level under ReturnedFromStage before loading the main menu.
		PlayerPrefs.SetInt ("ReturnedFromStage", PlayerInfo.instance.currentLevel);

		PlayerPrefs.SetString ("SceneToLoad", "MainMenu");

		SceneManager.LoadScene ("LoadingScene");
	}

	public void OnClickRestart ()
	{
		Time.timeScale = 1f;

		// Reloads the active scene by name.
		SceneManager.LoadScene (Application.loadedLevelName);
	}

	public void OnClickReSpawn ()
	{
		if (restartLevel)
		{
			UILevelReadyMenu.instance.SetUp (PlayerPrefs.GetString ("SceneToLoad"), levelInfo.stage, levelInfo.level);
		}
		else
		{
			if (dead)
			{
				Time.timeScale = 1f;

				PlayerPrefs.SetInt ("ReturnedFromStage", PlayerInfo.instance.currentLevel);

				PlayerPrefs.SetString ("SceneToLoad", "MainMenu");

				SceneManager.LoadScene ("LoadingScene");
			}
			else
			{
				// With a regular or bonus life left, the player continues in place and the music
				// switches back to the level's. With neither, the life-regeneration screen opens.
				if (PlayerInfo.instance.lives > 0 || PlayerInfo.instance.fbLife > 0)
				{
					Time.timeScale = 1f;

					if (levelInfo.level == PlayerInfo.instance.currentLevel && levelInfo.stage > PlayerInfo.instance.currentStage)
					{
						UIManager.instance.playerController.Continue ();
						UIDeathMenu.instance.HideDeath ();
						MusicManager.instance.LoadedScene (MusicManager.instance.currentSceneName, PlayerPrefs.GetString ("SceneToLoad"));
					}
					else
					{
						UIManager.instance.playerController.Continue ();
						UIDeathMenu.instance.HideDeath ();
						MusicManager.instance.LoadedScene (MusicManager.instance.currentSceneName, PlayerPrefs.GetString ("SceneToLoad"));
					}
				}
				else
				{
					UILifeRegen.instance.SetUp ();
				}
			}
		}
	}



	//On Death
	public void ShowDakeWarning ()
	{
		dakeWarning.SetActive (true);
	}

	public void PlayerDied ()
	{
		
		numberOfDeaths++;


		// NeedsDeath stays 1 while the ad offer is open; DoDeath or ADSuccess clears it.
		PlayerPrefs.SetInt ("NeedsDeath", 1);
		PlayerInfo.instance.needDeathinfo = false;

		// The ad offer appears for one regular life with no bonus life, or for no regular life
		// with one bonus life; any other count goes straight to DoDeath.
		if (PlayerInfo.instance.lives == 1 && PlayerInfo.instance.fbLife <= 0)
		{
			dead = true;
			adRequestDeathMenu.SetActive (true);
		}
		else if (PlayerInfo.instance.lives <= 0 && PlayerInfo.instance.fbLife == 1)
		{
			dead = true;
			adRequestDeathMenu.SetActive (true);
		}
		else
		{
			DoDeath ();
		}
	}

	public void DoDeath ()
	{
		PlayerPrefs.SetInt ("NeedsDeath", 0);
		PlayerInfo.instance.PlayerDied ();
		UIDeathMenu.instance.DoDeath ();

		MusicManager.instance.LoadedScene (MusicManager.instance.currentSceneName, "Level_Dead");
	}


	public void AddLife ()
	{
		PlayerInfo.instance.AddLife (false);
	}

	public void OnClickViewAd ()
	{
		numberOfDeathAds++;

		adRequestDeathMenu.SetActive (false);
		adFailed.SetActive (false);
		adCutout.SetActive (false);
		adComplete.SetActive (false);
		adLoading.SetActive (true);
		StartCoroutine (StartUpAd ());
	}

	IEnumerator StartUpAd ()
	{
		Debug.Log ("Wake");
		WWW wakeIt = new WWW ("http://studio.example/");
		float timer = 3f;
		// Waits until the request finishes or about 3 seconds of frame time pass, whichever comes
		// first, then one more second before showing the ad.
		while (!wakeIt.isDone && timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		wakeIt.Dispose ();
		Debug.Log ("wake over");
		yield return new WaitForSeconds (1f);
		adLoading.SetActive (false);
		AdManager.instance.ShowRewardedAdLife ();
	}

	public void ADSuccess ()
	{
		adRequestDeathMenu.SetActive (false);
		adFailed.SetActive (false);
		adCutout.SetActive (false);
		adComplete.SetActive (true);
		adLoading.SetActive (false);
		// A successful ad refills health, clears the bonus life and adds three lives through
		// AddLife.
		PlayerInfo.instance.AddHealth (1000000);
		PlayerInfo.instance.fbLife = 0;

		PlayerInfo.instance.AddLife (false);
		PlayerInfo.instance.AddLife (false);
		PlayerInfo.instance.AddLife (false);


		PlayerPrefs.SetInt ("NeedsDeath", 0);
	}

	public void ADClosed ()
	{
		adRequestDeathMenu.SetActive (false);
		adFailed.SetActive (false);
		adCutout.SetActive (true);
		adComplete.SetActive (false);
		adLoading.SetActive (false);
	}

	public void ADFailed ()
	{
		adRequestDeathMenu.SetActive (false);
		adFailed.SetActive (true);
		adCutout.SetActive (false);
		adComplete.SetActive (false);
		adLoading.SetActive (false);
	}

	public void OnClickNoVideo ()
	{
		adRequestDeathMenu.SetActive (false);
		adFailed.SetActive (false);
		adCutout.SetActive (false);
		adComplete.SetActive (false);
		adLoading.SetActive (false);

		DoDeath ();
	}

	public void OnClickContinueFromFailed ()
	{
		adRequestDeathMenu.SetActive (false);
		adFailed.SetActive (false);
		adCutout.SetActive (false);
		adComplete.SetActive (false);
		adLoading.SetActive (false);

		DoDeath ();
	}

	public void OnClickRewatch ()
	{
		adRequestDeathMenu.SetActive (false);
		adFailed.SetActive (false);
		adCutout.SetActive (false);
		adComplete.SetActive (false);
		adLoading.SetActive (true);
		StartCoroutine (StartUpAd ());
	}

	public void OnClickComplete ()
	{
		adRequestDeathMenu.SetActive (false);
		adFailed.SetActive (false);
		adCutout.SetActive (false);
		adComplete.SetActive (false);
		adLoading.SetActive (false);

		UIDeathMenu.instance.DoDeath ();
		MusicManager.instance.LoadedScene (MusicManager.instance.currentSceneName, "Level_Dead");

		// Makes the next OnClickReSpawn open the level-ready menu.
		restartLevel = true;
	}
}
