// Stand-in for the Supersonic (rewarded video ads) SDK: a video is always available; showing it
// completes at once with the outcome that the environment variable GAME_AD_OUTCOME names
// (Rewarded, ClosedEarly or Failed; Rewarded when unset), calling the listeners of SupersonicEvents.
using System;
using UnityEngine;

public interface SupersonicIAgent
{
	bool isRewardedVideoAvailable();
	void loadRewardedVideo();
	void showRewardedVideo();
}

public static class SupersonicEvents
{
	public static event Action onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<string> onRewardedVideoAdShowFailedEvent;

	internal static void Rewarded() { if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(); }
	internal static void Closed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
	internal static void ShowFailed(string error) { if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error); }
}

public class Supersonic
{
	enum AdOutcome { Rewarded, ClosedEarly, Failed }

	// How the next shown video ends.
	static AdOutcome Outcome => Enum.TryParse(Environment.GetEnvironmentVariable("GAME_AD_OUTCOME"), true, out AdOutcome o) ? o : AdOutcome.Rewarded;

	public static SupersonicIAgent Agent { get; } = new LocalAgent();

	class LocalAgent : SupersonicIAgent
	{
		public bool isRewardedVideoAvailable()
		{
			return true;
		}

		public void loadRewardedVideo()
		{
			Debug.Log("[ads] rewarded video loaded");
		}

		public void showRewardedVideo()
		{
			Debug.Log("[ads] rewarded video shown: " + Outcome);
			switch (Outcome)
			{
			case AdOutcome.Rewarded:
				SupersonicEvents.Rewarded();
				SupersonicEvents.Closed();
				break;
			case AdOutcome.ClosedEarly:
				SupersonicEvents.Closed();
				break;
			case AdOutcome.Failed:
				SupersonicEvents.ShowFailed("no fill");
				break;
			}
		}
	}
}
