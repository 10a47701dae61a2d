/*
 * Shows the weapon-switch tutorial once, when NeedsSwitchTutorial is 1. The flag is set to 2, the
 * game is paused and the icon pulses. OnClickDone undoes this only while the tutorial is active.
 */
using UnityEngine;

public class TutorialSwithWeapon : MonoBehaviour {
	public GameObject tutorialPopup;
    public ScalePulse switchIcon;
	private bool tutActive;
	// Use this for initialization
	void Start () {
        if(PlayerPrefs.GetInt("NeedsSwitchTutorial",0) == 1)
        {
            PlayerPrefs.SetInt("NeedsSwitchTutorial", 2);
            Show();
        }
	}
	
	private void Show(){
		GameManager.instance.paused = true;
		tutActive = true;
		tutorialPopup.SetActive(true);
		switchIcon.canScale = true;

	}
	
	public void OnClickDone(){
		if(!tutActive)
			return;
		
		GameManager.instance.paused = false;
		tutorialPopup.SetActive(false);
		switchIcon.canScale = false;
		tutActive = false;
	}

}
