// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): login signs a local
// player in; the graph keeps the scores posted to /me/scores in facebook_scores.json in the save
// folder (user id -> score; other users' entries stand for friends) and answers /app/scores
// from it; app events are printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string Error { get; }
	}

	public interface IGraphResult : IResult { }

	public interface ILoginResult : IResult { }

	public enum HttpMethod { GET, POST }

	public static class AppEventName
	{
		public const string ActivatedApp = "fb_mobile_activate_app";
		public const string UnlockedAchievement = "fb_mobile_achievement_unlocked";
		public const string AchievedLevel = "fb_mobile_level_achieved";
		public const string ViewedContent = "fb_mobile_content_view";
		public const string SpentCredits = "fb_mobile_spent_credits";
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
	}

	class LocalResult : IGraphResult, ILoginResult
	{
		public string RawResult { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string Error { get; set; }
	}

	public static class FB
	{
		public const string LocalUserId = "fb_local_player";

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(Action onInitComplete = null)
		{
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			// Login here succeeds at once as the fixed local user, showing nothing and granting
			// any permissions asked for, which are only logged; the SDK's login asks the player
			// and can be cancelled.
			AccessToken.CurrentAccessToken = new AccessToken { UserId = LocalUserId };
			Debug.Log("[facebook] logged in as " + LocalUserId + " (" + string.Join(",", permissions ?? new string[0]) + ")");
			if (callback != null)
				callback(new LocalResult { RawResult = "{\"user_id\":\"" + LocalUserId + "\"}", ResultDictionary = new Dictionary<string, object> { { "user_id", LocalUserId } } });
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			Debug.Log("[facebook] logged out");
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			string args = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
			Debug.Log("[analytics:facebook] " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + args);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			string args = formData == null ? "" : " {" + string.Join(", ", formData.Select(p => p.Key + "=" + p.Value)) + "}";
			Debug.Log("[facebook] " + method + " " + query + args);
			// the game's only requests: POST /me/scores and GET /app/scores
			var scores = ReadScores();
			LocalResult result = new LocalResult { ResultDictionary = new Dictionary<string, object>() };
			if (method == HttpMethod.POST)
			{
				scores[AccessToken.CurrentAccessToken.UserId] = long.Parse(formData["score"]);
				File.WriteAllText(ScoresFile, JsonSerializer.Serialize(scores));
				result.ResultDictionary["success"] = true;
			}
			else
				result.ResultDictionary["data"] = scores.Select(p => (object)new Dictionary<string, object> {
					{ "score", p.Value }, { "user", new Dictionary<string, object> { { "id", p.Key } } } }).ToList();
			result.RawResult = JsonSerializer.Serialize(result.ResultDictionary);
			if (callback != null) callback(result);
		}

		static string ScoresFile => Path.Combine(PlayerPrefs.Folder, "facebook_scores.json");

		static Dictionary<string, long> ReadScores() =>
			File.Exists(ScoresFile) ? JsonSerializer.Deserialize<Dictionary<string, long>>(File.ReadAllText(ScoresFile)) : new Dictionary<string, long>();
	}
}
