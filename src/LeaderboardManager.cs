using UnityEngine;
using GameServices;

/// <summary>
/// Keeps the player's total for each leaderboard in PlayerPrefs ("Leaderboard_kills", ...) and
/// posts the new total to the game service's board ("leaderboard_kills", ...). Kept across scenes.
/// </summary>
public class LeaderboardManager : MonoBehaviour {
	public static LeaderboardManager instance;

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void AddScore(LeaderBoardInfo.LeaderboardType type, int amount){
		string key = "Leaderboard_" + type.ToString();
		int total = PlayerPrefs.GetInt(key, 0) + amount;
		PlayerPrefs.SetInt(key, total);
		PlayGames.ReportScore(total, "leaderboard_" + type.ToString(), (bool success) => {});
	}
}
