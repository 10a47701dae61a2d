/*
 * Runs an in-level rewarded-ad offer. When the level allows ads, Start launches ShowTransmission.
 * That coroutine loads per-level chances into items, waits a random delay, polls the player's
 * ammo, records chosen indices of items in winners and shows the offer icon. Clicks then move
 * through request and watch, and the AdManager callbacks ADSuccess, ADFailed or ADClosed switch
 * the panels. A success spawns a drop carrying the RewardItem for every entry in winners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdRewards: MonoBehaviour {
	public static AdRewards instance;
	public GameObject adRequestMenu;
	public GameObject adRequestIcon;
	public GameObject adRequestItem;
	public GameObject adFailedMenu;
	public GameObject adSuccessMenu;
	public GameObject adLoading;
	public GameObject adCut;
	public int winningItem = 0;
	public List<RewardItem> items = new List<RewardItem> ();
	public Transform listTransform;
	public GameObject rewardDrop;
	public LayerMask groundLayer;

	/// <summary>
	/// Indices into items, possibly repeated; each entry becomes one UI row and one drop reward.
	/// </summary>
	public List<int> winners = new List<int>();
	public List<GameObject> listItems = new List<GameObject>();

	void Awake(){
		instance = this;
	}
	// Use this for initialization
	public void Start () {
		// Level 0 and levels with ads off get no offer, but the rewarded ad is cached either way.
		if (GameManager.instance.levelInfo.level != 0 && GameManager.instance.levelInfo.ads == true) {
			StartCoroutine (ShowTransmission ());
		}

		AdManager.instance.CacheReward ();
	}

	IEnumerator ShowTransmission(){
		SetUpRewards ();
		// The integer overloads exclude the maximum, so timer is 15–44 and the first wait is 25–44
		// seconds.
		float timer = Random.Range(15, 45);
		bool needsAmmo = false;
		bool needsGold = false;
		yield return new WaitForSeconds(Random.Range(25, 45));
			// Polls every two seconds, so a 30-second timer gives up to 15 checks, ending early
			// once ammo runs low.
			while (timer > 0 && !needsAmmo && !needsGold) {
			foreach (RewardItem i in items) {
				if (i.chance > 0) {
					switch(i.item){
						case "ammo":
							break;
						default:
							continue;


					}

					int ammoNeeded = 0;
					int capa = 0;
					if (DestructablePlayerCharacter.player) {
						foreach (Weapon w in DestructablePlayerCharacter.player.weapons) {
							ammoNeeded += (int)(w.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier - PlayerInfo.instance.inventory [w.myStats.ammoID]);
							capa += (int)(w.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier);
						}

						// Over 90% of capacity missing counts as low. With maxAmmo 100 and
						// multiplier 1.5, capacity is 150; holding 10 leaves 140 needed, and
						// 140/150 ≈ 0.93 passes. With no weapons, 0/0 is NaN and the test fails.
						if (((float)ammoNeeded / (float)capa) > .9f) {
							needsAmmo = true;
						}
					}
				}
			}
			timer -= 2f;
			yield return new WaitForSeconds(2f);
		}
		// needsAmmo is set true here, so each item named "ammo" adds index 3 to winners whatever
		// the polling found.
		needsAmmo = true;
		if (needsAmmo) {
			foreach (RewardItem r in items) {
				if (r.item == "ammo") {
					winningItem = 3;
					winners.Add (3);
				}
			}
		} 

		float totalChance = 0 ;
		List<float> chance = new List<float>();
		List<int> possible = new List<int>();
		// Cumulative-weight pick that skips index 3, which is handled above. Chances 2, 3, 5 at
		// indices 0–2 give totals 2, 5, 10, and a draw of 4.2 first falls below 5, selecting index
		// 1. With no positive chances, nothing is added.
		for(int i = 0; i < items.Count;i++){
			if (items [i].chance > 0&& i != 3) {
				totalChance += items[i].chance;
				chance.Add (totalChance);
				possible.Add (i);
			}
		}

		float ran = Random.Range (0, totalChance);

		for (int i = 0; i < chance.Count; i++) {
			if (chance [i] > ran) {
				winners.Add (possible[i]);
				winningItem = possible[i];
				break;
			}
		}
		if (!UIManager.instance.gameOver) {
			ShowIcon ();
		}
	}

	public void ShowIcon(){
		ShowReward ();
		// The reward list is rebuilt regardless, but the icon appears only when a rewarded video
		// is ready.
		if (Supersonic.Agent.isRewardedVideoAvailable ()) {
			adRequestIcon.SetActive (true);
		}
	}

	public void OnClickRequest(){
		adRequestIcon.SetActive (false);
		adRequestMenu.SetActive (true);
		GameManager.instance.StopEverything ();
	}

	public void OnClickClose(){
		

		adRequestIcon.SetActive (false);
		adRequestMenu.SetActive (false);
		adCut.SetActive (false);
		adFailedMenu.SetActive (false);
		adSuccessMenu.SetActive (false);
		GameManager.instance.StartEverything ();
	}

	public void OnClickWatch(){
		adLoading.SetActive (true);
		adRequestMenu.SetActive (false);
		StartCoroutine (WatchAd ());
	}

	public void HidePopup(){
		adRequestIcon.SetActive (false);
	}
	IEnumerator WatchAd(){
		adLoading.SetActive (true);
		adRequestIcon.SetActive (false);
		adRequestMenu.SetActive(false);
		Debug.Log ("Wake");
		// Waits up to three seconds for this request, disposes it whether or not it finished, then
		// waits one more second before showing the ad.
		WWW wakeIt = new WWW ("http://game-server.example/");

		float timer = 3;
		while (!wakeIt.isDone && timer > 0) {
			timer -= Time.deltaTime;
			yield return new WaitForEndOfFrame ();
		}
		wakeIt.Dispose ();
		Debug.Log ("wake over");
		yield return new WaitForSeconds (1.0f);

		adLoading.SetActive (false);
		StartAd ();
	}

	void StartAd(){
		AdManager.instance.ShowRewardedAd ();
	}
	

	public void ADSuccess(){
		GameManager.instance.numberOfAmmoAds += 1;
		adLoading.SetActive (false);
		StartCoroutine (DoDrop());

		// The thank-you panel appears only on the first success ever, remembered in PlayerPrefs.
		// OnClickClose hides it and resumes play; on later successes play resumes here.
		if (PlayerPrefs.GetInt ("BeenThanked", 0) == 0) {
			adSuccessMenu.SetActive (true);
			PlayerPrefs.SetInt ("BeenThanked", 1);
		} else {
			GameManager.instance.StartEverything ();
		}
	}

	IEnumerator DoDrop(){
		GameObject g = Instantiate (rewardDrop);
		// Setup runs one frame after instantiation, placing the drop 10 units above the player
		// with the last checkpoint; then one reward per winners entry is attached.
		yield return new WaitForEndOfFrame ();
		g.GetComponent<AdDropItem>().Setup (UIManager.instance.playerController.transform.position + new Vector3(0, 10, 0), UIManager.instance.playerController.lastcheckPoint);

		for (int i = 0; i < winners.Count; i++) {
			g.GetComponent<AdDropItem> ().rewards.Add (items [winners [i]]);
		}


	}

	/// <summary>
	/// Picks a point 2.5–3.5 units left or right of the player and 6 above, casts 12 units down
	/// against groundLayer, and returns the hit or zero.
	/// </summary>
	Vector3 GetDropPos(){
		Vector3 dropPos = Vector3.zero;
		Vector3 start =  UIManager.instance.playerController.transform.position;

		if (Random.Range (0, 2) == 1) {
			start.x += Random.Range (2.5f, 3.5f);
		} else {
			start.x -= Random.Range (2.5f, 3.5f);
		}
		start.y += 6;

		RaycastHit2D hit = Physics2D.Raycast (start, Vector2.down, 12, groundLayer);
		Debug.DrawLine (start, start - new Vector3 (0, -6, 0), Color.red, 5f);
		if (hit) {
			return hit.point;
		} else {
			return Vector2.zero;
		}
	}

	public void ADFailed(){
		adLoading.SetActive (false);
		adLoading.SetActive (false);
		adFailedMenu.SetActive (true);
	}

	public void ADClosed(){
		adLoading.SetActive (false);
		adCut.SetActive (true);
	}

	public void ShowReward(){
		foreach (GameObject g in listItems) {
			Destroy (g);
		}
		listItems.Clear ();

		for (int i = 0; i < winners.Count; i++) {
			GameObject g = Instantiate (adRequestItem);
			g.transform.SetParent (listTransform);
			// Single-argument SetParent keeps world position, which can alter local scale, so
			// scale is reset to 1.
			g.transform.localScale = new Vector3 (1, 1, 1);
			g.GetComponent<AdRewardsItem>().SetUp (items [winners[i]]);
			listItems.Add (g);

		}
	}

	public void SetUpRewards(){
		// Items whose name matches no case keep their existing chance and amount.
		foreach (RewardItem r in items) {
			switch (r.item) {
			case "xp":
				r.chance = GameManager.instance.levelInfo.XPChance;
				r.amount = (int)GameManager.instance.levelInfo.XP;
				break;
			case "gold":
				r.chance = GameManager.instance.levelInfo.GoldChance;
				r.amount = (int)GameManager.instance.levelInfo.GoldFromAds;
				break;
			case "dake":
				r.chance = GameManager.instance.levelInfo.DakeChance;
				r.amount = (int)GameManager.instance.levelInfo.DakeFromAds;
				break;
			case "ammo":
				r.chance = GameManager.instance.levelInfo.AmmoChance;
				r.amount = (int)GameManager.instance.levelInfo.AmmoFromAds;
				break;

			}

		}
	}
	/// <summary>
	/// Same cumulative pick as ShowTransmission, but index 3 is eligible and only winningItem
	/// changes, not winners.
	/// </summary>
	public void GetRandomReward(){
		float totalChance = 0 ;
		List<float> chance = new List<float>();
		List<int> possible = new List<int>();
		for(int i = 0; i < items.Count;i++){
			if (items [i].chance > 0) {
				totalChance += items[i].chance;
				chance.Add (totalChance);
				possible.Add (i);
			}
		}

		float ran = Random.Range (0, totalChance);

		for (int i = 0; i < chance.Count; i++) {
			if (chance [i] > ran) {
				winningItem = possible[i]; 
				break;
			}
		}

	}
}
