/*
 * Sets up one level-select button. It shows the score, stage label and lock state, derives the
 * goal stars from PlayerInfo.goalsProgress and picks the sprite by index. Once Facebook scores
 * load, it shows a friend's icon. Stage 11 is treated as the boss stage, which carries a star cost
 * that OnClickSelect checks before opening the stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LevelButton : MonoBehaviour {
	public Text levelScore;
	public Text StageText;
	public Image levelImage;
	private bool unlocked = false;
	public GameObject lockIcon;
	public GameObject facebookFriend;
	public Image facebookImage;
	public List<Sprite> lockedImage = new List<Sprite>();
	public List<Sprite> unlockedImage = new List<Sprite>();
	public List<GameObject> stars = new List<GameObject>();
	public int levelNum;
	public int stage = 1;
	public bool waiting;
	public GameObject bossCommingSoon;

	public Text starCost;
	public GameObject starWaring;
	public Text starAmount;
	public int starCostAmt;
	
	// Use this for initialization
	public void SetUp (int num, string score,int starscount,bool isUnlocked,bool animationneeded = false) {
		unlocked = isUnlocked;
		levelScore.text = score;
		// num is zero-based. Level numbers and resource names use num + 1, while the sprite lists
		// are indexed by num itself.
		levelNum = num + 1;

		StageText.text = "STAGE " + stage.ToString();

		if(stage == 11){

			StageText.text = "BOSS";
			// For a boss button, the star cost comes from the level's LevelInfo asset. Level 4
			// only gets the displayed text "60" and leaves starCostAmt unchanged.
			if(levelNum != 4){
				LevelInfo info = Resources.Load("Levels/Level_" + levelNum.ToString() + "_Stage_" + stage.ToString()) as LevelInfo;
				starCost.text = info.starCost.ToString();
				starCostAmt = info.starCost;
			}
			else{
				starCost.text = "60";
			}
				

		}
		foreach(GameObject items in stars){
			items.SetActive(false);
		}

		if(lockIcon){
			// With animationneeded, the icon starts hidden; DoLockanimation reactivates it and
			// scales it up from zero over one second.
			if(!animationneeded){
				lockIcon.SetActive(!isUnlocked);
			}
			else{
				lockIcon.SetActive(false);
			}
		}

		if(stage != 11){
			string key = "Level_" + levelNum.ToString() + "_Stage_" + stage.ToString() + "_Goal_0";
			// The starscount argument is replaced. The count is rebuilt from goalsProgress, and
			// any missing goal key is created as a side effect.
			starscount = 0;
			if(!PlayerInfo.instance.goalsProgress.ContainsKey(key)){
				// A missing goal 0 entry is inferred from progress. For example, currentLevel 2
				// and currentStage 5 mark level 2 stage 3 as complete, stored as 1; otherwise it
				// is stored as 0.
				if(PlayerInfo.instance.currentLevel > levelNum){
					starscount = 1;
					
					PlayerInfo.instance.goalsProgress.Add(key,1);
				}
				else if(PlayerInfo.instance.currentLevel == levelNum && PlayerInfo.instance.currentStage > stage){
					starscount = 1;
					
					PlayerInfo.instance.goalsProgress.Add(key,1);
				}
				else{
					PlayerInfo.instance.goalsProgress.Add(key,0);
				}
			}
			else if(PlayerInfo.instance.goalsProgress[key] == 1){
				starscount ++;
			}

			if(starscount >= 1){
				stars[0].SetActive(true);
			}


			// Goals 1 and 2 only light stars[1] and stars[2] when already recorded as 1; missing
			// keys are added as 0.
			for(int i = 1;i<3;i++){
				string k = "Level_" + levelNum.ToString() + "_Stage_" + stage.ToString() + "_Goal_" + i.ToString();
				if(PlayerInfo.instance.goalsProgress.ContainsKey(k)){
					if(PlayerInfo.instance.goalsProgress[k] == 1){
						stars[i].SetActive(true);

					}
				}
				else{
					PlayerInfo.instance.goalsProgress.Add(k,0);
				}
			}
		}
		
		if(isUnlocked){

			levelImage.sprite = unlockedImage[num];
		}
		else{

			levelImage.sprite = lockedImage[num];
		}
		facebookFriend.SetActive(false);
		// Restarts the score watcher by name. waiting is reset first, so the check below always
		// passes.
		StopCoroutine("WaitForScores");
		waiting = false;
		if(!waiting)
			StartCoroutine("WaitForScores");
	}

	private IEnumerator WaitForScores(){
		waiting = true;
		// Polls every physics step until FBholder reports scores loaded, waits one more step, then
		// fills in the friend icon.
		while(!FBholder.instance.scoresLoaded){

			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForFixedUpdate();
		SetUpUser();
	}

	//show start warning
	public void OnClickSelect(){
		if(bossCommingSoon){
			if(levelNum == 4){
				bossCommingSoon.SetActive(true);
			}
			else if(starWaring){
				// For example, a cost of 30 with 22 stars shows "YOU NEED 8 MORE" and the stage is
				// not opened.
				if(starCostAmt > PlayerInfo.instance.GetStarCount()){
					starAmount.text = "YOU NEED " + (starCostAmt - PlayerInfo.instance.GetStarCount()).ToString() + " MORE";
					starWaring.gameObject.SetActive(true);
				}
				else if(unlocked){
					MapController.instance.OnClickStage(stage);
				}
			}
			else if(unlocked)
				MapController.instance.OnClickStage(stage);
		}
		else if(unlocked){
			MapController.instance.OnClickStage(stage);
		}
	}
	
	public void SetUpUser(){
		facebookFriend.SetActive(false);
		LevelInfo linfo = Resources.Load("Levels/Level_" + levelNum.ToString() + "_Stage_" + stage.ToString()) as LevelInfo;
		Sprite temp =  FBholder.instance.GetIcon(linfo.levelScoreNumber,facebookImage,facebookFriend);

		// The friend badge is shown only when GetIcon returns a sprite other than FBholder.empty.
		if(temp != FBholder.instance.empty){
			facebookImage.sprite = temp;
			facebookFriend.SetActive(true);
		}

	}
	
	public void DoLockanimation(){

		lockIcon.SetActive(true);
		Hashtable args = new Hashtable();
		args.Add("scale",Vector3.zero);
		args.Add("time",1f);
		args.Add("easetype","easeInBack");
		iTween.ScaleFrom(lockIcon,args);
	}
}
