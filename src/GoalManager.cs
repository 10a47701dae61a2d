using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Judges the level's three goals (LevelInfo.goals) when the exit is reached. A goal's text says
/// what it asks, matched without case: one containing "kill" needs every counted enemy killed,
/// "health" needs the stage done without being hurt; any other text (goal 0, "Finish the stage")
/// is met by finishing.
/// </summary>
public class GoalManager : MonoBehaviour {
	public static GoalManager instance;
	public int numberofZombies;
	public int numberOfKills;
	public Text enemiesText;
	public List<bool> goalsMet = new List<bool>();

	void Awake(){
		instance = this;
	}

	// Called by GameManager.Start, so the level has just started.
	public void StartUp(){
		numberofZombies = 0;
		numberOfKills = 0;
		SetNumberOfEnemies();

		LevelInfo info = GameManager.instance.levelInfo;
		AnalyticsManager.instance.SendStartStage(info.stage, info.level);
		AnalyticsManager.instance.SendStageStarted(info.id);
	}

	public void SetNumberOfEnemies(){
		enemiesText.text = numberOfKills.ToString() + "/" + numberofZombies.ToString();
	}

	public void GoalComplete(){
		goalsMet.Clear();
		foreach(string goal in GameManager.instance.levelInfo.goals){
			string g = goal.ToLower();
			if(g.Contains("kill"))
				goalsMet.Add(numberOfKills >= numberofZombies);
			else if(g.Contains("health"))
				goalsMet.Add(!UIManager.instance.damaged);
			else
				goalsMet.Add(true);
		}
	}

	/// <summary>
	/// Records each goal met as Level_L_Stage_S_Goal_i = 1 (the key LevelButton reads); a goal
	/// met for the first time is reported.
	/// </summary>
	public void SaveGoals(){
		LevelInfo info = GameManager.instance.levelInfo;
		for(int i = 0; i < goalsMet.Count; i++){
			string key = "Level_" + info.level.ToString() + "_Stage_" + info.stage.ToString() + "_Goal_" + i.ToString();
			if(!goalsMet[i] || (PlayerInfo.instance.goalsProgress.ContainsKey(key) && PlayerInfo.instance.goalsProgress[key] == 1))
				continue;

			PlayerInfo.instance.goalsProgress[key] = 1;
			switch(i){
				case 0: AnalyticsManager.instance.CompletedGoal1(info.id); break;
				case 1: AnalyticsManager.instance.CompletedGoal2(info.id); break;
				case 2: AnalyticsManager.instance.CompletedGoal3(info.id); break;
			}
		}
		PlayerInfo.instance.SavePlayerData(true);
	}
}
