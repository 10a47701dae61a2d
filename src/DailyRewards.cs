/*
 * Shows a row of daily login rewards and pays out the current day's bundle. Each Reward is one
 * day's list of DailyReward entries. Progress lives in PlayerInfo as currentRewardDay and
 * rewardTime. Start compares rewardTime with UnbiasedTime's date to decide whether the menu opens
 * and whether the streak restarts. OnClickCollectRewards grants the day's items, advances the day
 * and stamps the time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DailyReward
{
	public DailyRewards.Rewards reward;
	public int amount = 0;
}

[System.Serializable]
public class Reward
{
	public List<DailyReward> rewards = new List<DailyReward> ();
}

public class DailyRewards : MonoBehaviour
{
	public enum Rewards { Gold, Tokens, Ammo, Dake }

	public List<Reward> rewards = new List<Reward> ();

	public GameObject menu;
	public Transform rewardItemPosition;
	public GameObject rewardItem;
	public Scrollbar scroll;
	public RectTransform items;
	public Text dayText;
	public static DailyRewards instance;


	public void Awake ()
	{
		instance = this;
	}

	public void Start ()
	{
		// Wraps past the last configured day: with 7 days, a stored day of 7 becomes 0.
		if (PlayerInfo.instance.currentRewardDay + 1 > rewards.Count)
		{
			PlayerInfo.instance.currentRewardDay = 0;
		}


		// A collection yesterday opens the menu on the current streak day, and any other date
		// except today restarts the streak. A collection today opens nothing.
		if (PlayerInfo.instance.rewardTime.AddDays (1d).Date == UnbiasedTime.Instance.Now ().Date)
		{
			SetUp ();
		}
		else if (PlayerInfo.instance.rewardTime.Date != UnbiasedTime.Instance.Now ().Date)
		{
			PlayerInfo.instance.currentRewardDay = 0;
			// Yesterday, so the day-one reward still shows if the game closes before it is collected.
			PlayerInfo.instance.rewardTime = UnbiasedTime.Instance.Now ().AddDays (-1d);

			SetUp ();
		}


		dayText.text = "Day " + (PlayerInfo.instance.currentRewardDay + 1);
	}



	public void SetUp ()
	{
		menu.SetActive (true);

		for (int i = 0; i < rewards.Count; i++)
		{
			GameObject go = Instantiate (rewardItem);
			go.transform.SetParent (rewardItemPosition);

			// State 1 marks today, 2 the later days and 0 the days already collected; the second
			// test only ever sees indices above today.
			if (i == PlayerInfo.instance.currentRewardDay)
			{
				go.GetComponent<UIRewardItem> ().SetUp (rewards [i], i + 1, 1);
			}
			else if (i >= PlayerInfo.instance.currentRewardDay)
			{
				go.GetComponent<UIRewardItem> ().SetUp (rewards [i], i + 1, 2);
			}
			else
			{
				go.GetComponent<UIRewardItem> ().SetUp (rewards [i], i + 1, 0);
			}
		}


		StartCoroutine (Pauseit ());
	}

	public IEnumerator Pauseit ()
	{
		yield return new WaitForFixedUpdate ();

		Vector3 p = items.localPosition;
		// Shifts the strip by 120 per day, so day index 3 gives x = -360.
		p.x = -(((float)PlayerInfo.instance.currentRewardDay / 30f) * 120f) * 30f;
		items.localPosition = p;
	}



	public void OnClickCollectRewards ()
	{
		for (int i = 0; i < rewards [PlayerInfo.instance.currentRewardDay].rewards.Count; i++)
		{
			switch (rewards [PlayerInfo.instance.currentRewardDay].rewards [i].reward)
			{
			case Rewards.Ammo:
			{
				List<string> wepIds = new List<string> ();

				// Keys are gathered first, so the inventory is not being enumerated while
				// AddInventoryItem runs.
				foreach (KeyValuePair<string, int> inv in PlayerInfo.instance.inventory)
				{
					if (inv.Key.Contains ("Wep_") && !inv.Key.Contains ("Knife") && !inv.Key.Contains ("Grenade"))
					{
						wepIds.Add (inv.Key);
					}
				}

				foreach (string id in wepIds)
				{
					WeaponInfo wep = Resources.Load ("Weapons/" + id) as WeaponInfo;

					// Rounded up: maxAmmo 30 with a multiplier of 1.5 gives 45.
					int _ammo =Mathf.CeilToInt( wep.myStats.maxAmmo * PlayerInfo.instance.myBag.ammoMultiplier);
					PlayerInfo.instance.AddInventoryItem (wep.myStats.ammoID, rewards [PlayerInfo.instance.currentRewardDay].rewards [i].amount, _ammo, true);
				}
				break;
			}
			case Rewards.Gold:
				PlayerInfo.instance.AddGold (rewards [PlayerInfo.instance.currentRewardDay].rewards [i].amount);
				break;
			case Rewards.Tokens:
				UIEndGameSalvage.instance.SetUp (rewards [PlayerInfo.instance.currentRewardDay].rewards [i].amount, true);
				UIEndGameSalvage.instance.ShowMenu (true);
				WeaponInfoMenu.instance.CheckWeapons ();
				break;
			case Rewards.Dake:
				PlayerInfo.instance.AddDake (rewards [PlayerInfo.instance.currentRewardDay].rewards [i].amount, true);
				break;
			}
		}

		// Stamping today's time means Start opens nothing again until the next day.
		PlayerInfo.instance.currentRewardDay++;
		PlayerInfo.instance.rewardTime = UnbiasedTime.Instance.Now ();

		PlayerInfo.instance.ScheduleNextLifeNotifcation (1440, "The horde is rising! Collect your reward and continue the fight.");

		menu.SetActive (false);
	}


}
