using UnityEngine;
using GameServices;

/// <summary>
/// Sign-in to the game service, and its leaderboard and achievement screens. Kept across scenes;
/// signs in again by itself at start when the player was signed in last time.
/// </summary>
public class GPGManager : MonoBehaviour {
	public static GPGManager instance;

	public string gId = string.Empty;

	void Awake(){
		if(instance && instance != this){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start(){
		if(instance == this && PlayerPrefs.GetInt("GPGSignedIn", 0) == 1){
			OnSignInClicked(false);
		}
	}

	/// <summary>
	/// fromButton is true when the player pressed sign-in, false for the silent sign-in at start.
	/// </summary>
	public void OnSignInClicked(bool fromButton){
		PlayGames.Authenticate((bool success) => {
			if(!success){
				return;
			}
			gId = PlayGames.UserId;
			PlayerInfo.instance.signedIn = true;
			PlayerPrefs.SetInt("GPGSignedIn", 1);
			if(AnalyticsManager.instance){
				AnalyticsManager.instance.SetUserID(gId);
			}
			if(MainMenuController.instance){
				MainMenuController.instance.SetPlayState();
			}
		});
	}

	public void OnClickLogout(){
		PlayGames.SignOut();
		gId = string.Empty;
		PlayerInfo.instance.signedIn = false;
		PlayerPrefs.SetInt("GPGSignedIn", 0);
		if(MainMenuController.instance){
			MainMenuController.instance.logOutMenu.SetActive(false);
			MainMenuController.instance.SetPlayState();
		}
	}

	public void OnClickLeaderboard(){
		if(!PlayerInfo.instance.signedIn){
			OnSignInClicked(true);
		}
		PlayGames.ShowLeaderboardUI();
	}

	public void OnClickAchievements(){
		if(!PlayerInfo.instance.signedIn){
			OnSignInClicked(true);
		}
		PlayGames.ShowAchievementsUI();
	}
}
