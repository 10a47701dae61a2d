/*
 * Shotgun tutorial driven by parallel lists of buttons and panels. If Tutorial_Shotgun is 1 at
 * Awake, the first step is shown. Advance hides the current pair and shows the next, which needs
 * an entry at that index. Completing the tutorial stores 2 and sets NeedsSwitchTutorial to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialShotGun : MonoBehaviour {
	public GameObject tutorialPanel;
	public int currnetItem = 0;
	public  List<GameObject> buttons = new List<GameObject>();
	public  List<GameObject> panels = new List<GameObject>();
	// Use this for initialization
	private void Awake () {
		if(PlayerPrefs.GetInt("Tutorial_Shotgun",0) == 1){
			tutorialPanel.SetActive(true);
			ShowItems();
		}
	}
	
	public void CompleteTutorial(){
		PlayerPrefs.SetInt("Tutorial_Shotgun",2);
        PlayerPrefs.SetInt("NeedsSwitchTutorial", 1);
		buttons[currnetItem].SetActive(false);
		panels[currnetItem].SetActive(false);
		tutorialPanel.SetActive(false);
	}
	
	public void Advance(){
		buttons[currnetItem].SetActive(false);
		panels[currnetItem].SetActive(false);
		currnetItem++;
		ShowItems();
	}
	
	private void ShowItems(){
		buttons[currnetItem].SetActive(true);
		panels[currnetItem].SetActive(true);
	}
}
