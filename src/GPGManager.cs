/*
 * Signs the player in to the game service and out again, and opens the service's leaderboard and
 * achievement screens. A successful sign-in keeps the service user id, marks PlayerInfo as signed
 * in, passes the id to analytics and refreshes the main menu's play state, while a failed one
 * changes nothing. Logging out undoes these steps and hides the logout menu.
 */
using UnityEngine;
using GameServices;

/// <summary>
/// Sign-in to the game service, and its leaderboard and achievement screens. Kept across scenes.
/// </summary>
public class GPGManager : MonoBehaviour {
	public static GPGManager instance;

	public string gId = string.Empty;

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void OnSignInClicked(bool fromButton){
		PlayGames.Authenticate((bool success) => {
			if(!success){
				return;
			}
			gId = PlayGames.UserId;
			PlayerInfo.instance.signedIn = true;
			AnalyticsManager.instance.SetUserID(gId);
			MainMenuController.instance.SetPlayState();
		});
	}

	public void OnClickLogout(){
		PlayGames.SignOut();
		gId = string.Empty;
		PlayerInfo.instance.signedIn = false;
		MainMenuController.instance.logOutMenu.SetActive(false);
		MainMenuController.instance.SetPlayState();
	}

	public void OnClickLeaderboard(){
		PlayGames.ShowLeaderboardUI();
	}

	public void OnClickAchievements(){
		PlayGames.ShowAchievementsUI();
	}
}
