using UnityEngine;
using GameServices;

/// <summary>
/// Counts kills (in all and by enemy type), missions and gold in PlayerPrefs, and unlocks each
/// achievement through the game service when its count reaches the threshold. Kept across scenes.
/// </summary>
public class AchivementManager : MonoBehaviour {
	public static AchivementManager instance;

	// counter, amount needed, achievement id
	static readonly (string counter, int needed, string id)[] achievements = {
		("Ach_Kills", 1, "achievement_first_blood"),
		("Ach_Kills", 100, "achievement_zombie_hunter"),
		("Ach_Kills", 1000, "achievement_zombie_slayer"),
		("Ach_Kills_hulking", 25, "achievement_hulking_hunter"),
		("Ach_Kills_cleaver", 25, "achievement_cleaver_hunter"),
		("Ach_Kills_condor", 25, "achievement_condor_hunter"),
		("Ach_Kills_darter", 25, "achievement_darter_hunter"),
		("Ach_Missions", 1, "achievement_first_mission"),
		("Ach_Missions", 25, "achievement_veteran"),
		("Ach_Gold", 1000, "achievement_gold_1000"),
		("Ach_Gold", 10000, "achievement_gold_10000")
	};

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ZombieKilled(DestructableAICharacter.EnemyType type){
		AddCount("Ach_Kills", 1);
		AddCount("Ach_Kills_" + type.ToString(), 1);
	}

	public void CompletedMission(){
		AddCount("Ach_Missions", 1);
	}

	public void GotGold(int amount){
		AddCount("Ach_Gold", amount);
	}

	void AddCount(string counter, int amount){
		int total = PlayerPrefs.GetInt(counter, 0) + amount;
		PlayerPrefs.SetInt(counter, total);

		foreach(var a in achievements){
			if(a.counter == counter && total >= a.needed && total - amount < a.needed){
				PlayGames.UnlockAchievement(a.id, (bool success) => {});
				AnalyticsManager.instance.CompletedAchivement(a.id);
			}
		}
	}
}
