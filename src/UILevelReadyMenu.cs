/*
 * Fills the pre-stage menu from the LevelInfo asset at Resources/Levels/levelKey and from the
 * player's inventory, then shows it. OnClickPlay stores the key in PlayerPrefs as SceneToLoad and
 * opens the loading scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows a stage before it is played, with resupply rows for health, grenades and the ammo of
/// every gun owned (one ammoItem row per "Wep_" inventory entry, the knife aside).
/// </summary>
public class UILevelReadyMenu : MonoBehaviour {
	public static UILevelReadyMenu instance;
	public GameObject menu;
	public Text levelName;
	public Text stageText;
	public Text description;
	public UIResupplyItem healthItem;
	public UIResupplyItem grenadeItem;
	public GameObject ammoItem;
	public Transform ammoList;
	public string levelID;

	List<UIResupplyItem> ammoItems = new List<UIResupplyItem>();

	void Awake(){
		instance = this;
	}

	public void SetUp(string levelKey, int stage, int level){
		levelID = levelKey;
		LevelInfo info = Resources.Load("Levels/" + levelKey) as LevelInfo;
		levelName.text = info.levelName;
		stageText.text = "LEVEL " + level.ToString() + " - STAGE " + stage.ToString();
		description.text = info.discription;

		// Ammo rows from an earlier SetUp are destroyed and the list is emptied, so the rows
		// always match the current inventory. Destroy is deferred, but the list is cleared at
		// once, so old rows are never set up again.
		foreach(UIResupplyItem item in ammoItems){
			Destroy(item.gameObject);
		}
		ammoItems.Clear();
		foreach(KeyValuePair<string, int> inv in PlayerInfo.instance.inventory){
			// Any key containing "Wep_" and not "Knife" gets a row.
			if(inv.Key.Contains("Wep_") && !inv.Key.Contains("Knife")){
				GameObject go = Instantiate(ammoItem);
				go.transform.SetParent(ammoList);
				UIResupplyItem item = go.GetComponent<UIResupplyItem>();
				item.supplyType = UIResupplyItem.SupplyType.ammo;
				item.gunID = inv.Key;
				ammoItems.Add(item);
			}
		}

		menu.SetActive(true);
		ResetUPItems();
	}

	public void ResetUPItems(){
		healthItem.SetUp();
		grenadeItem.SetUp();
		foreach(UIResupplyItem item in ammoItems){
			item.SetUp();
		}
	}

	public void OnClickPlay(){
		// timeScale carries over between scenes, so it is set back to 1 before the loading scene
		// starts.
		Time.timeScale = 1f;
		PlayerPrefs.SetString("SceneToLoad", levelID);
		SceneManager.LoadScene("LoadingScene");
	}
}
