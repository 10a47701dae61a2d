// Stand-in for the game service behind GPGManager (Google Play Games sign-in, leaderboards and
// achievements): signs a local player in; scores and achievements are printed and succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameServices
{
	public static class PlayGames
	{
		public const string LocalUserId = "g_local_player";

		public static bool IsAuthenticated { get; private set; }
		public static string UserId { get { return IsAuthenticated ? LocalUserId : string.Empty; } }

		// Last score posted to each board, and the achievements unlocked.
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
		public static readonly List<string> Achievements = new List<string>();

		public static void Authenticate(Action<bool> callback)
		{
			IsAuthenticated = true;
			Debug.Log("[game service] signed in as " + LocalUserId);
			if (callback != null) callback(true);
		}

		public static void SignOut()
		{
			IsAuthenticated = false;
			Debug.Log("[game service] signed out");
		}

		public static void ReportScore(long score, string boardId, Action<bool> callback)
		{
			Scores[boardId] = score;
			Debug.Log("[game service] score " + boardId + " = " + score);
			if (callback != null) callback(true);
		}

		public static void UnlockAchievement(string id, Action<bool> callback)
		{
			if (!Achievements.Contains(id)) Achievements.Add(id);
			Debug.Log("[game service] achievement unlocked " + id);
			if (callback != null) callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("[game service] leaderboard");
			foreach (KeyValuePair<string, long> s in Scores)
				Debug.Log("[game service]   " + s.Key + ": " + s.Value);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("[game service] achievements");
			foreach (string a in Achievements)
				Debug.Log("[game service]   " + a);
		}
	}
}
