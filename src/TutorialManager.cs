using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bootcamp: each TutorialTrigger shows the next step panel (the trigger freezes the player);
/// the step's button hides it and lets the player go. After the last step the tutorial is done
/// and the shotgun tutorial of the main menu becomes pending.
/// </summary>
public class TutorialManager : MonoBehaviour {
	public static TutorialManager instance;
	public List<GameObject> steps = new List<GameObject>();

	int currentStep = -1;

	void Awake(){
		instance = this;
	}

	public void ReachedCheckPoint(){
		currentStep++;
		steps[currentStep].SetActive(true);
	}

	public void OnClickNext(){
		steps[currentStep].SetActive(false);
		UIManager.instance.playerController.freeze = false;

		if(currentStep == steps.Count - 1){
			if(PlayerPrefs.GetInt("Tutorial_Shotgun", 0) == 0)
				PlayerPrefs.SetInt("Tutorial_Shotgun", 1);
			AnalyticsManager.instance.TutorialComplete(GameManager.instance.levelInfo.id);
		}
	}
}
