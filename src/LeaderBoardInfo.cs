using UnityEngine;

/// <summary>
/// One leaderboard of the game service: what it counts and its id there.
/// </summary>
[System.Serializable]
public class LeaderBoardInfo {
	public enum LeaderboardType {
		kills,
		missions,
		gold
	}

	public LeaderboardType type;
	public string leaderboardId;

	public LeaderBoardInfo(){
	}

	public LeaderBoardInfo(LeaderboardType t, string id){
		type = t;
		leaderboardId = id;
	}
}
