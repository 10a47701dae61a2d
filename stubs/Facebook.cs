// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): login signs a local
// player in, graph requests answer an empty but valid result, app events are printed.
using System;
using System.Collections.Generic;
using System.Linq;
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

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(Action onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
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
			LocalResult result = new LocalResult();
			if (method == HttpMethod.GET)
			{
				result.RawResult = "{\"data\":[]}";
				result.ResultDictionary = new Dictionary<string, object> { { "data", new List<object>() } };
			}
			else
			{
				result.RawResult = "{\"success\":true}";
				result.ResultDictionary = new Dictionary<string, object> { { "success", true } };
			}
			if (callback != null) callback(result);
		}
	}
}
