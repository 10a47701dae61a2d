using UnityEngine;

/// <summary>
/// The prompt to rate the game, raised by PlayerPrefs "NeedRating".
/// </summary>
public class UIRateGame : MonoBehaviour {
	public static UIRateGame instance;

	public GameObject menu;
	public string storeURL = "https://play.google.com/store/apps/details?id=com.example.zombieshooter";

	void Awake(){
		instance = this;
	}

	public void ShowRating(){
		PlayerPrefs.SetInt("NeedRating", 0);
		menu.SetActive(true);
	}

	public void OnClickRate(){
		Application.OpenURL(storeURL);
		menu.SetActive(false);
	}

	public void OnClickNo(){
		menu.SetActive(false);
	}
}
