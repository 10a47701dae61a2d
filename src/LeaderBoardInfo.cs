using UnityEngine;

/// <summary>
/// The game service's leaderboards, by what they count.
/// </summary>
public class LeaderBoardInfo {
	public enum LeaderboardType {
		kills,
		missions,
		gold
	}
}
