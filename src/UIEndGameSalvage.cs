/*
 * Shows the goals met and deals collected tokens at random among the kinds in tokenIds, adding
 * each kind's count to the inventory and showing one salvage row per kind that received any.
 * ShowMenu opens the panel and shows closeButton only when fromDaily is true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end screen: the goals met and the salvage, where every token collected becomes one weapon
/// token of a random kind in tokenIds (each a Resources "Tokens/&lt;id&gt;" TokenInfo).
/// </summary>
public class UIEndGameSalvage : MonoBehaviour {
	public static UIEndGameSalvage instance;
	public GameObject menu;
	public GameObject closeButton;
	public Text goalsText;
	public Transform itemList;
	public GameObject salvageItem;
	public List<string> tokenIds = new List<string>();
	public int goalsCompleted;
	public int numberEarned;

	void Awake(){
		instance = this;
	}

	public void SetUpGoals(){
		List<string> goals = GameManager.instance.levelInfo.goals;
		goalsCompleted = 0;
		goalsText.text = "";
		for(int i = 0; i < goals.Count; i++){
			// goalsMet is indexed in step with the level's goals, so it needs at least goals.Count
			// entries.
			bool met = GoalManager.instance.goalsMet[i];
			if(met)
				goalsCompleted++;
			goalsText.text += (met ? "[X] " : "[ ] ") + goals[i] + "\n";
		}
	}

	public void SetUp(int tokens, bool fromDaily){
		// Adds to earlier calls' totals; nothing here resets it.
		numberEarned += tokens;

		int[] counts = new int[tokenIds.Count];
		// Example: 5 tokens over 3 ids might give counts {2, 0, 3}, so only two rows are added.
		for(int i = 0; i < tokens; i++){
			counts[Random.Range(0, tokenIds.Count)]++;
		}

		for(int i = 0; i < counts.Length; i++){
			if(counts[i] == 0)
				continue;
			PlayerInfo.instance.AddInventoryItem(tokenIds[i], counts[i], true);
			GameObject go = Instantiate(salvageItem);
			go.transform.SetParent(itemList);
			go.GetComponent<UISalvageItem>().SetUp(Resources.Load("Tokens/" + tokenIds[i]) as TokenInfo, counts[i]);
		}
	}

	public void ShowMenu(bool fromDaily){
		menu.SetActive(true);
		closeButton.SetActive(fromDaily);
	}

	public void OnClickClose(){
		menu.SetActive(false);
	}
}
