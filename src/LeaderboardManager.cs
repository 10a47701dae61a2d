using UnityEngine;
using System.Collections.Generic;
using GameServices;

/// <summary>
/// Keeps the player's total for each leaderboard in PlayerPrefs ("Leaderboard_kills", ...) and
/// posts the new total to the game service. Kept across scenes.
/// </summary>
public class LeaderboardManager : MonoBehaviour {
	public static LeaderboardManager instance;

	public List<LeaderBoardInfo> leaderboards = new List<LeaderBoardInfo>() {
		new LeaderBoardInfo(LeaderBoardInfo.LeaderboardType.kills, "leaderboard_kills"),
		new LeaderBoardInfo(LeaderBoardInfo.LeaderboardType.missions, "leaderboard_missions"),
		new LeaderBoardInfo(LeaderBoardInfo.LeaderboardType.gold, "leaderboard_gold")
	};

	void Awake(){
		if(instance && instance != this){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void AddScore(LeaderBoardInfo.LeaderboardType type, int amount){
		string key = "Leaderboard_" + type.ToString();
		int total = PlayerPrefs.GetInt(key, 0) + amount;
		PlayerPrefs.SetInt(key, total);

		foreach(LeaderBoardInfo board in leaderboards){
			if(board.type == type){
				PlayGames.ReportScore(total, board.leaderboardId, (bool success) => {});
			}
		}
	}
}
