using UnityEngine;

/// <summary>
/// Rewarded videos through Supersonic. ShowRewardedAd reports the outcome to AdRewards (the
/// in-level reward video), ShowRewardedAdLife to GameManager (the revive video). Kept across scenes.
/// </summary>
public class AdManager : MonoBehaviour {
	public static AdManager instance;

	bool forLife;
	bool rewarded;

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);

		SupersonicEvents.onRewardedVideoAdRewardedEvent += OnRewarded;
		SupersonicEvents.onRewardedVideoAdClosedEvent += OnClosed;
		SupersonicEvents.onRewardedVideoAdShowFailedEvent += OnShowFailed;
	}

	public void CacheReward(){
		Supersonic.Agent.loadRewardedVideo();
	}

	public void ShowRewardedAd(){
		Show(false);
	}

	public void ShowRewardedAdLife(){
		Show(true);
	}

	void Show(bool life){
		forLife = life;
		rewarded = false;
		Supersonic.Agent.showRewardedVideo();
	}

	void OnRewarded(){
		// a listener left by an AdManager that is gone does nothing
		if(instance != this){
			return;
		}
		rewarded = true;
		SendWatched();
		if(forLife){
			GameManager.instance.ADSuccess();
		}
		else{
			AdRewards.instance.ADSuccess();
		}
	}

	void OnClosed(){
		if(instance != this || rewarded){
			return;
		}
		if(forLife){
			GameManager.instance.ADClosed();
		}
		else{
			AdRewards.instance.ADClosed();
		}
	}

	void OnShowFailed(string error){
		if(instance != this){
			return;
		}
		if(forLife){
			GameManager.instance.ADFailed();
		}
		else{
			AdRewards.instance.ADFailed();
		}
	}

	void SendWatched(){
		LevelInfo info = GameManager.instance.levelInfo;
		AnalyticsManager.instance.SendWatchedAd(info.stage, info.level);
		if(forLife){
			AnalyticsManager.instance.SendWatchedAdDeath(info.id);
		}
		else{
			AnalyticsManager.instance.SendWatchedAdAmmo(info.id);
		}
	}
}
