using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map. A level's stage buttons (each LevelButton's stage is set in the scene) show the
/// stages that have level data, unlocked up to the player's progress.
/// </summary>
public class MapController : MonoBehaviour {
	public static MapController instance;
	public GameObject map;
	public GameObject stageMenu;
	public List<LevelButton> stageButtons = new List<LevelButton>();
	public int selectedLevel;

	void Awake(){
		instance = this;
	}

	public void SetUp(){
		map.SetActive(true);
	}

	public void OnClickLevel(int level){
		selectedLevel = level;
		stageMenu.SetActive(true);
		foreach(LevelButton button in stageButtons){
			bool exists = Resources.Load("Levels/Level_" + level.ToString() + "_Stage_" + button.stage.ToString()) != null;
			button.gameObject.SetActive(exists);
			if(!exists)
				continue;
			bool unlocked = level < PlayerInfo.instance.currentLevel || (level == PlayerInfo.instance.currentLevel && button.stage <= PlayerInfo.instance.currentStage);
			button.SetUp(level - 1, string.Empty, 0, unlocked);
		}
	}

	public void OnClickStage(int stage){
		UILevelReadyMenu.instance.SetUp("Level_" + selectedLevel.ToString() + "_Stage_" + stage.ToString(), stage, selectedLevel);
	}
}
