/*
 * Drives the main menu. Awake publishes the instance. Start restores the map view after returning
 * from a stage, fills the name field and sign-in indicators, and shows the rating and starter-pack
 * prompts when their PlayerPrefs flags are 1. Most handlers play a UI sound and forward to other
 * singletons such as MapController, GPGManager and FBholder, so those must exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainMenuController : MonoBehaviour {
	public static MainMenuController instance;
	public InputField playerName;

	public GameObject livesWarning;
	public GameObject dakeWarning;
	public GameObject coinWarning;
	public GameObject googlePlayOn;
	public GameObject googlePlayOff;
	public GameObject logOutMenu;
	public GameObject multi;
    public GameObject buyStarter;
	public GameObject exitButton;

    /// <summary>
    /// Awake sets the static instance before any Start runs, so other objects can reach this menu
    /// from their own Start.
    /// </summary>
    private void Awake(){
		instance = this;
	}

	public void SetMulti(){
        // The multi object is visible only for players who own the starter pack.
        multi.SetActive(PlayerInfo.instance.hasStarterPack);
	}

	// Use this for initialization
	void Start () {
	//do i have a go back?
		if(PlayerPrefs.GetInt("ReturnedFromStage",-1) != -1){
			// A stored level other than -1 means the player came back from a stage. The map opens
			// at that level, then the key is reset to -1 so this happens once.
			OnClickMap();
			MapController.instance.OnClickLevel(PlayerPrefs.GetInt("ReturnedFromStage"));
			PlayerPrefs.SetInt("ReturnedFromStage",-1);
		}


		Debug.Log("player name titl =  " + PlayerInfo.instance.playerName);
		playerName.text = PlayerInfo.instance.playerName;
		SetMulti();
		SetPlayState();
        if(PlayerPrefs.GetInt("NeedRating",0) == 1)
        {
            UIRateGame.instance.ShowRating();
        }

        if(PlayerPrefs.GetInt("NeedStarter",0) == 1)
        {
            ShowBuyStarterPack();
        }

	}

	public void SetPlayState(){
		if(PlayerInfo.instance.signedIn){
			googlePlayOn.SetActive(true);
			googlePlayOff.SetActive(false);
		}
		else{
			googlePlayOn.SetActive(false);
			googlePlayOff.SetActive(true);
		}
	}

	public void OnChange(){
		PlayerInfo.instance.playerName = playerName.text;
	}
	
	public void OnClickQuit(){
		// Player data is saved first, since Application.Quit ends the app.
		PlayerInfo.instance.SavePlayerData(true);
	
		Application.Quit();
	}
	
	//play  on level dir
	public void OnClickPlay(){

		// Play is blocked only when both the regular lives and the Facebook life are used up.
		// Otherwise the ready menu opens for the current level and stage, for example
		// "Level_2_Stage_5".
		if(PlayerInfo.instance.lives <= 0 && PlayerInfo.instance.fbLife == 0){
			livesWarning.SetActive(true);
			return;
		}
		else{
			UILevelReadyMenu.instance.SetUp("Level_" + PlayerInfo.instance.currentLevel.ToString() + "_Stage_" + PlayerInfo.instance.currentStage.ToString(),PlayerInfo.instance.currentStage,PlayerInfo.instance.currentLevel);
		}
		
	}
	
	public void OnClickMap(){//map controller
		
		MenuSoundManager.instance.PlaySound("ui_map");
		MapController.instance.SetUp();
	}
	public void OnClickAlvavo(){
		MenuSoundManager.instance.PlaySound("ui_button");
		Application.OpenURL("http://alvavo.com/");
		// Besides OpenURL, ExternalEval runs script in the hosting web page that makes a page link
		// open the same site in a new tab.
		Application.ExternalEval("var link=document.getElementById('newtablink'); link.onclick=function() { window.open('http://alvavo.com/','_blank') }");
	
	}
	
	public void OnClickAddLife(){
		UILifeRegen.instance.SetUp();
		MenuSoundManager.instance.PlaySound("ui_button");
		
	}
	public void OnClickFacebook(){
		
		UnityEngine.SceneManagement.SceneManager.LoadScene("fbScene");
		
		MenuSoundManager.instance.PlaySound("ui_button");
	}
	
	public void OnClickNotification(){
		MenuSoundManager.instance.PlaySound("ui_button");
	}
	
	public void ShowDakeWarning(){
		dakeWarning.SetActive(true);
		MenuSoundManager.instance.PlaySound("ui_button");
	}
	
	public void ShowCoinWarning(){
		coinWarning.SetActive(true);
	}
	
	#region google play
	public void OnClickShowLeaderboard(){
		MenuSoundManager.instance.PlaySound("ui_button");
		GPGManager.instance.OnClickLeaderboard();
	}

	public void OnClickFB(){
		FBholder.instance.OnClickFacebook();
		MenuSoundManager.instance.PlaySound("ui_button");
	}
	
	public void OnClickAchivements(){
		MenuSoundManager.instance.PlaySound("ui_button");
		GPGManager.instance.OnClickAchievements();
	}
	
	public void OnClickGooglePlay(){
		// Signed-out players start sign-in; signed-in players get the log-out menu instead.
		if(!PlayerInfo.instance.signedIn)
			GPGManager.instance.OnSignInClicked(true);
		else{
			logOutMenu.SetActive(true);
		}
		MenuSoundManager.instance.PlaySound("ui_button");
	}
	
	public void OnClickLogout(){
		MenuSoundManager.instance.PlaySound("ui_button");
		GPGManager.instance.OnClickLogout();
	}
    #endregion
    #region StarterPack

    public void ShowBuyStarterPack()
    {
        // The NeedStarter flag is cleared before the check, so the prompt is offered at most once
        // per set flag. It is never shown to owners or when buyStarter is unassigned.
        PlayerPrefs.SetInt("NeedStarter", 0);
        if(!PlayerInfo.instance.hasStarterPack && buyStarter)
        {       
            buyStarter.SetActive(true);
        }
    }

    public void OnClickBuyStarterPack()
    {
        buyStarter.SetActive(false);
        WeaponInfoMenu.instance.OpenShop();
        UIDakeShop.instance.OnClickShow();
        UIPurchaseMenu.instance.OnClickSelectCatagory(4);
    }

    public void OnClickNoToStarterPack()
    {
        buyStarter.SetActive(false);
    }
    #endregion
}
