/*
 * Queues analytics events and forwards them to several services on a timer. Most event methods
 * build an AnalyticsToSend with the player id, level and days played and append it to toSend.
 * SendAnalyticsResults, started in Start, sends the head item every five seconds to Unity
 * Analytics, Flurry and Facebook. It then removes the three player keys and passes the rest to
 * Gravitum when needsGrav is set. The object survives scene loads, so the queue and
 * numberOfDaysPlayed carry over, while OnCompleteLevel sends to Gravitum directly instead of
 * queueing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// One queued event. id gets the AMAX_1_ prefix when sent, objs is the parameter dictionary, fbName
/// the Facebook event name and amt its value.
/// </summary>
public class AnalyticsToSend{
	public string id;
	public Dictionary<string, object> objs;
	public string fbName;
	public float amt;
	public bool needsGrav;

	/// <summary>
	/// amt defaults to 1 and needsGrav to false, so queued events built here are not forwarded to
	/// Gravitum.
	/// </summary>
	public AnalyticsToSend(string i, Dictionary<string, object> info, string fbNameToUse){
		id = i;
		objs = info;
		fbName = fbNameToUse;
		amt = 1;
	}

	/// <summary>
	/// Carries a value for Facebook, as SendMadeIAP does with the purchase amount; needsGrav stays
	/// false.
	/// </summary>
	public AnalyticsToSend(string i, Dictionary<string, object> info, string fbNameToUse, float amount){
		id = i;
		objs = info;
		fbName = fbNameToUse;
		amt = amount;
	}

	/// <summary>
	/// The only constructor that sets needsGrav.
	/// </summary>
	public AnalyticsToSend(string i, Dictionary<string, object> info, string fbNameToUse, bool needGrav){
		id = i;
		objs = info;
		fbName = fbNameToUse;
		amt = 1;
		needsGrav = needGrav;
	}
}
public class AnalyticsManager: MonoBehaviour {
	public static AnalyticsManager instance;
	/// <summary>
	/// Seconds since Start, accumulated in Update.
	/// </summary>
	public float timer = 0f;
	public List<AnalyticsToSend> toSend = new List<AnalyticsToSend>();
	private bool sentStartData = false;
	public int numberOfDaysPlayed = 0;
	public string lastLevel = string.Empty;
	
	void Awake(){
		instance = this;

		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start () {
    

		KHD.FlurryAnalytics.Instance.SetDebugLogEnabled(false);

		timer = 0f;
		sentStartData = false;

		// The sender loop runs for the object's lifetime; events queued before it starts wait for
		// its first pass.
		StartCoroutine (SendAnalyticsResults());
	}

	/// <summary>
	/// User details are set before Init. The Facebook id, plus a fixed gender and birthday, are
	/// added only when logged in.
	/// </summary>
	public void StartGravitum(){
		Gravitum.Analytics.SetUserName (PlayerInfo.instance.playerName);
		Gravitum.Analytics.SetUserId (SystemInfo.deviceUniqueIdentifier);
		if (Facebook.Unity.FB.IsLoggedIn) {
			Gravitum.Analytics.SetGender (Gravitum.Analytics.Gender.Male);
			Gravitum.Analytics.SetFacebookId (Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
			Gravitum.Analytics.SetBirthday (new System.DateTime (1991, 03, 23, 0, 0, 0, 0, DateTimeKind.Utc));
		}
		Gravitum.Analytics.Init ();
	}
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;


	}

	IEnumerator SendAnalyticsResults(){
		// One event per five seconds, first in first out: ten queued events take about 50 seconds
		// to drain. Null entries are removed unsent.
		while (true) {
			if (toSend.Count > 0) {
				if (toSend [0] != null) {
					UnityEngine.Analytics.Analytics.CustomEvent ("AMAX_1_" + toSend [0].id, toSend [0].objs);
					Dictionary<string, string> newD = new Dictionary<string, string> ();
					// Flurry takes string parameters, so each value is converted with ToString.
					foreach (KeyValuePair<string, object> k in toSend[0].objs) {
						newD.Add (k.Key, k.Value.ToString());
					}
					KHD.FlurryAnalytics.Instance.LogEventWithParameters ("AMAX_1_" + toSend [0].id, newD);

					// The player keys are removed only after Unity, Flurry and Facebook have
					// received them, so Gravitum gets the dictionary without them. The removal
					// changes the dictionary the caller passed in.
					Facebook.Unity.FB.LogAppEvent (toSend [0].fbName, toSend[0].amt, toSend[0].objs);

					if(toSend[0].objs.ContainsKey("playerId")){
						toSend [0].objs.Remove ("playerId");
					}

					if(toSend[0].objs.ContainsKey("playerLevel")){
						toSend [0].objs.Remove ("playerLevel");
					}


					if(toSend[0].objs.ContainsKey("playerDaysPlayed")){
						toSend [0].objs.Remove ("playerDaysPlayed");
					}

					// daysPlayed is never forwarded to Gravitum, even with needsGrav set.
					if (toSend [0].id != "daysPlayed" && toSend [0].needsGrav) {
						Gravitum.Analytics.SendEvent ("AMAX_1_" + toSend [0].id, toSend[0].objs);
					}

				}

				toSend.RemoveAt (0);
			}

			yield return new WaitForSeconds (5);
		}
	}

    void OnLevelWasLoaded(int level)
    {

    }

	public void StartedTheGame(){
		// Sends at most once per component; later calls return early.
		if (sentStartData)
			return;
		sentStartData = true;
		// Tagged as the Facebook app-activation event, and also reports the current level and
		// stage.
		toSend.Add(new AnalyticsToSend("started", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"currentLevel", PlayerInfo.instance.currentLevel.ToString()},
			{"currentStage", PlayerInfo.instance.currentStage.ToString()}
		}, Facebook.Unity.AppEventName.ActivatedApp));
			
	}

	public void SendDailyActivity(DateTime first){
		// Counts whole days only, so a first play 3 days 20 hours ago gives 3. The value is kept
		// and included in later events.
		numberOfDaysPlayed = (DateTime.Now - first).Days;
		toSend.Add(new AnalyticsToSend("daysPlayed", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()}
		}, "DailyActivity"));

	}

	/// <summary>
	/// Records the achievement id under the Facebook unlocked-achievement event.
	/// </summary>
	public void CompletedAchivement(string id){
		toSend.Add(new AnalyticsToSend("achievementComplete", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"achivement", id}
		}, Facebook.Unity.AppEventName.UnlockedAchievement));
	}

	/// <summary>
	/// Sets the id for Unity Analytics only.
	/// </summary>
	public void SetUserID(string id){
		UnityEngine.Analytics.Analytics.SetUserId (id);

	}
	public void SetUserBirthDay(int year){
		UnityEngine.Analytics.Analytics.SetUserBirthYear (year);
	}

	/// <summary>
	/// Carries only the tutorial id, without the player keys.
	/// </summary>
	public void TutorialComplete (string tutorial_ID){
		toSend.Add(new AnalyticsToSend("tutorialComplete", new Dictionary<string, object> {
			{"tutorialID", tutorial_ID}
		}, Facebook.Unity.AppEventName.AchievedLevel));
	}

	public void SendWatchedAd(int stage, int level){
		toSend.Add(new AnalyticsToSend("watchedAd", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"watchStage", stage.ToString()},
			{"watchLevel", level.ToString()}
		}, Facebook.Unity.AppEventName.ViewedContent));
	}

	public void SendWatchedAdDeath(string stageName){
		toSend.Add(new AnalyticsToSend("watchedAdDeath", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"stage", stageName}
		}, Facebook.Unity.AppEventName.ViewedContent));
	}

	public void SendWatchedAdAmmo(string stageName){
		toSend.Add(new AnalyticsToSend("watchedAdAmmo", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"stage", stageName}
		}, Facebook.Unity.AppEventName.ViewedContent));
	}

	/// <summary>
	/// Uses the amount overload, so the price reaches Facebook as the event value.
	/// </summary>
	public void SendMadeIAP(string id, float amt){
		toSend.Add(new AnalyticsToSend("iap", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"iap", id}
		}, Facebook.Unity.AppEventName.SpentCredits, amt));
	}

	public void SendAttemptIAP(string id){
		toSend.Add(new AnalyticsToSend("attemptIap", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"iap", id}
		}, "AttemptPurchase"));
	}

	/// <summary>
	/// These stage and goal events pass false, keeping them from Gravitum.
	/// </summary>
	public void SendStageStarted(string stageName){
		toSend.Add(new AnalyticsToSend("stageStart_name", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"Stared", stageName}
		}, "fb_mobile_started_stage_name", false));
	}

	public void SendStageComplete(string stageName){
		toSend.Add(new AnalyticsToSend("stageComplete_name", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"Completed", stageName}
		}, "fb_mobile_completed_stage_name", false));
	}

	public void CompletedGoal1(string stageName){
		toSend.Add(new AnalyticsToSend("earned_goal_1", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"Completed", stageName}
		}, "goal1", false));
	}

	public void CompletedGoal2(string stageName){
		toSend.Add(new AnalyticsToSend("earned_goal_2", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"Completed", stageName}
		}, "goal2", false));
	}

	public void CompletedGoal3(string stageName){
		toSend.Add(new AnalyticsToSend("earned_goal_3", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"Completed", stageName}
		}, "goal3", false));
	}

	public void SendStartStage(int stage, int level){
		toSend.Add (new AnalyticsToSend("stageStart", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"stage", stage.ToString()},
			{"level", level.ToString()}
		}, "fb_mobile_started_stage", false));
	}

	public void SendCompleteStage(int stage, int level){
		toSend.Add (new AnalyticsToSend("stageComplete", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"stage", stage.ToString()},
			{"level", level.ToString()}
		}, "fb_mobile_completed_stage", false));
	}

	public void SendLostLife(int stage, int level){


		toSend.Add (new AnalyticsToSend("LostLife", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"stage", stage.ToString()},
			{"level", level.ToString()}
		}, "fb_mobile_lost_life", false));
	}

	/// <summary>
	/// A full death, separate from SendLostLife, tagged with stage and level numbers.
	/// </summary>
	public void SendDied(int stage, int level){
		toSend.Add (new AnalyticsToSend("CompleteDeath", new Dictionary<string, object> {
			{"playerId", GPGManager.instance.gId},
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"playerDaysPlayed", numberOfDaysPlayed.ToString()},
			{"stage", stage.ToString()},
			{"level", level.ToString()}
		}, "fb_mobile_died", false));
	}

	/// <summary>
	/// Sent at once and only to Gravitum, skipping the queue and the other services. The item is
	/// built only to reuse its id and parameters, and has no playerId key to strip.
	/// </summary>
	public void OnCompleteLevel(string stageName, int levelNum, int stageNum, int goalsComplete, int deaths, int ammoAdViews, int deathAdViews, int goldEarned, int partsEarned){
		AnalyticsToSend send = new AnalyticsToSend("Grav_LevelComplete", new Dictionary<string, object> {
			{"playerLevel", PlayerInfo.instance.level.ToString()},
			{"stageName", stageName},
			{"stage", stageNum.ToString()},
			{"level", levelNum.ToString()},
			{"goalsComplete", goalsComplete.ToString()},
			{"deaths", deaths.ToString()},
			{"ammoAdViews", ammoAdViews.ToString()},
			{"deathAdViews", deathAdViews.ToString()},
			{"goldEarned", goldEarned.ToString()},
			{"partsEarned", partsEarned.ToString()}
		}, "fb_mobile_died", true);
		Gravitum.Analytics.SendEvent ("AMAX_1_" + send.id, send.objs);
	}
	
}
