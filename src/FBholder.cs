using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook login and the friends' level scores shown on the map: each friend's icon at the
/// score of the stage they reached. Kept across scenes.
/// </summary>
public class FBholder : MonoBehaviour {
	public static FBholder instance;

	public bool scoresLoaded;
	public Sprite empty;

	// friend's score -> their picture
	public Dictionary<int, Sprite> friendIcons = new Dictionary<int, Sprite>();

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);

		FB.Init();
	}

	public void OnClickFacebook(){
		if(FB.IsLoggedIn){
			LoadScores();
			return;
		}
		FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, (ILoginResult result) => {
			if(FB.IsLoggedIn){
				GiveFacebookLife();
				LoadScores();
			}
		});
	}

	/// <summary>
	/// A player's first Facebook login gives the Facebook life, once.
	/// </summary>
	void GiveFacebookLife(){
		if(PlayerPrefs.GetInt("FacebookLifeGiven", 0) == 1){
			return;
		}
		PlayerPrefs.SetInt("FacebookLifeGiven", 1);
		PlayerInfo.instance.fbLife = 1;
		PlayerInfo.instance.SavePlayerData(false);
	}

	void LoadScores(){
		FB.API("/app/scores?fields=score,user.limit(30)", HttpMethod.GET, OnScores);
	}

	void OnScores(IGraphResult result){
		friendIcons.Clear();
		object data;
		if(string.IsNullOrEmpty(result.Error) && result.ResultDictionary.TryGetValue("data", out data)){
			foreach(object entry in (List<object>)data){
				Dictionary<string, object> score = (Dictionary<string, object>)entry;
				Dictionary<string, object> user = (Dictionary<string, object>)score["user"];
				int number = System.Convert.ToInt32(score["score"]);
				if(user["id"].ToString() != AccessToken.CurrentAccessToken.UserId && !friendIcons.ContainsKey(number)){
					friendIcons.Add(number, Resources.Load<Sprite>("FacebookIcons/" + user["id"].ToString()));
				}
			}
		}
		scoresLoaded = true;
	}

	/// <summary>
	/// The icon of a friend whose score is scoreNumber, else empty.
	/// </summary>
	public Sprite GetIcon(int scoreNumber, Image img, GameObject friendObj){
		Sprite icon;
		if(friendIcons.TryGetValue(scoreNumber, out icon)){
			return icon;
		}
		return empty;
	}
}
