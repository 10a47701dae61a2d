using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The player's save and progress: lives, XP, money, inventory and goals. Made in the first scene
/// and kept across scenes; a copy made by a later scene destroys itself. The save is PlayerData
/// as XML, encrypted with NotMuchHere and kept in PlayerPrefs.
/// </summary>
public class PlayerInfo : MonoBehaviour {

	public static PlayerInfo instance;

	public const string SaveKey = "PlayerData";
	public const int MaxLives = 3;
	public const int LifeMinutes = 10;		// a lost life comes back after this many minutes
	public const int XPPerLevel = 100;		// level n needs n * XPPerLevel xp to reach n + 1

	public string playerName = "Survivor";
	public int level = 1;
	public int xp;
	public int gold;
	public int dake;
	public int lives = MaxLives;
	public int fbLife;
	public int grenades;
	public int currentLevel;
	public int currentStage = 1;
	public int currentRewardDay;
	public DateTime rewardTime;
	public DateTime lastLifeTime;
	public float currentHealth = 100;
	public float maxHealth = 100;
	public bool hasStarterPack;
	public bool signedIn;
	public bool needDeathinfo;

	public BagInfo myBag = new BagInfo();
	public Dictionary<string, int> inventory = new Dictionary<string, int>();
	public Dictionary<string, int> goalsProgress = new Dictionary<string, int>();

	// what a new player starts with: WeaponInfo assets Weapons/<id>, each with full ammo
	public List<string> startWeapons = new List<string>() { "Wep_Pistol_0", "Wep_Knife_0" };

	NotMuchHere crypt;

	void Awake(){
		if(instance && instance != this){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		crypt = NotMuchHere.instance;
		if(!crypt){
			crypt = GetComponent<NotMuchHere>();
		}
		if(!crypt){
			crypt = gameObject.AddComponent<NotMuchHere>();
		}

		LoadPlayerData();
	}

	void Start(){
		if(instance != this){
			return;
		}

		// a death left pending when the game was closed during the death menu
		if(PlayerPrefs.GetInt("NeedsDeath", 0) == 1){
			PlayerPrefs.SetInt("NeedsDeath", 0);
			needDeathinfo = true;
			PlayerDied();
		}

		if(CanSendAnalytics()){
			DateTime first = DateTime.Parse(PlayerPrefs.GetString("FirstPlayed", ToText(UnbiasedTime.Instance.Now())), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			AnalyticsManager.instance.StartGrvitum();
			AnalyticsManager.instance.StartedTheGame();
			AnalyticsManager.instance.SendDailyActivity(first);
		}
	}

	void Update(){
		if(instance == this && lives < MaxLives){
			RegenLives();
		}
	}

	void OnApplicationQuit(){
		if(instance == this){
			SavePlayerData(false);
		}
	}

	bool CanSendAnalytics(){
		return AnalyticsManager.instance && GPGManager.instance;
	}

	#region save
	public void LoadPlayerData(){
		string saved = PlayerPrefs.GetString(SaveKey, string.Empty);
		if(saved == string.Empty){
			NewPlayer();
			return;
		}

		PlayerData data;
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
		using(StringReader reader = new StringReader(crypt.Decrypt(saved))){
			data = (PlayerData)serializer.Deserialize(reader);
		}

		playerName = data.PlayerName;
		level = data.Level;
		xp = data.XP;
		lives = data.Lives;
		fbLife = data.FBLife;
		gold = data.Gold;
		dake = data.Dake;
		currentLevel = data.CurrentLevel;
		currentStage = data.CurrentStage;
		lastLifeTime = FromText(data.LastLifeTime);
		currentHealth = (float)data.CurrentHealth;
		maxHealth = (float)data.MaxHealth;
		grenades = data.Grenades;
		rewardTime = FromText(data.RewardDate);
		hasStarterPack = data.HasStarterPack == 1;
		currentRewardDay = data.CurrentRewardDay;

		inventory.Clear();
		if(data.InventoryItems != null){
			foreach(PlayerInventoryItemData item in data.InventoryItems){
				inventory[item.ID] = item.Amount;
			}
		}
		goalsProgress.Clear();
		if(data.GoalItem != null){
			foreach(PlayerGoalItem item in data.GoalItem){
				goalsProgress[item.ID] = item.Amount;
			}
		}

		RegenLives();
	}

	void NewPlayer(){
		level = 1;
		xp = 0;
		lives = MaxLives;
		fbLife = 0;
		gold = 0;
		dake = 0;
		currentLevel = 1;
		currentStage = 1;
		currentHealth = maxHealth;
		grenades = myBag.grenadeCount;
		lastLifeTime = UnbiasedTime.Instance.Now();
		inventory.Clear();
		goalsProgress.Clear();

		foreach(string id in startWeapons){
			inventory[id] = 1;
			WeaponInfo weapon = Resources.Load("Weapons/" + id) as WeaponInfo;
			if(weapon && !string.IsNullOrEmpty(weapon.myStats.ammoID)){
				inventory[weapon.myStats.ammoID] = Mathf.CeilToInt(weapon.myStats.maxAmmo * myBag.ammoMultiplier);
			}
		}

		PlayerPrefs.SetString("FirstPlayed", ToText(UnbiasedTime.Instance.Now()));
		SavePlayerData(false);
	}

	/// <summary>
	/// Writes the save; toCloud is for a cloud save, which this game service does not keep.
	/// </summary>
	public void SavePlayerData(bool toCloud){
		PlayerData data = new PlayerData();
		data.PlayerName = playerName;
		data.Level = level;
		data.XP = xp;
		data.Lives = lives;
		data.FBLife = fbLife;
		data.Gold = gold;
		data.Dake = dake;
		data.CurrentLevel = currentLevel;
		data.CurrentStage = currentStage;
		data.LastLifeTime = ToText(lastLifeTime);
		data.CurrentHealth = currentHealth;
		data.MaxHealth = maxHealth;
		data.Grenades = grenades;
		data.RewardDate = ToText(rewardTime);
		data.HasStarterPack = hasStarterPack ? 1 : 0;
		data.CurrentRewardDay = currentRewardDay;

		List<PlayerInventoryItemData> items = new List<PlayerInventoryItemData>();
		foreach(KeyValuePair<string, int> pair in inventory){
			items.Add(new PlayerInventoryItemData(){ ID = pair.Key, Amount = pair.Value });
		}
		data.InventoryItems = items.ToArray();

		List<PlayerGoalItem> goals = new List<PlayerGoalItem>();
		foreach(KeyValuePair<string, int> pair in goalsProgress){
			goals.Add(new PlayerGoalItem(){ ID = pair.Key, Amount = pair.Value });
		}
		data.GoalItem = goals.ToArray();

		XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
		using(StringWriter writer = new StringWriter()){
			serializer.Serialize(writer, data);
			PlayerPrefs.SetString(SaveKey, crypt.Encrypt(writer.ToString()));
		}
		PlayerPrefs.Save();
	}

	static string ToText(DateTime time){
		return time.ToString("o", CultureInfo.InvariantCulture);
	}

	static DateTime FromText(string text){
		if(string.IsNullOrEmpty(text)){
			return DateTime.MinValue;
		}
		return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
	}
	#endregion

	#region lives
	/// <summary>
	/// Takes a life (the Facebook life when none is left) and starts the regeneration clock.
	/// </summary>
	public void PlayerDied(){
		int stage = currentStage;
		int lvl = currentLevel;
		if(GameManager.instance && GameManager.instance.levelInfo){
			stage = GameManager.instance.levelInfo.stage;
			lvl = GameManager.instance.levelInfo.level;
		}

		if(lives > 0){
			if(lives >= MaxLives){
				lastLifeTime = UnbiasedTime.Instance.Now();
			}
			lives--;
		}
		else if(fbLife > 0){
			fbLife--;
		}

		if(CanSendAnalytics()){
			AnalyticsManager.instance.SendLostLife(stage, lvl);
			if(lives <= 0 && fbLife <= 0){
				AnalyticsManager.instance.SendDied(stage, lvl);
			}
		}

		ScheduleNextLifeNotifcation(Mathf.CeilToInt((float)GetTimeToNextLife().TotalMinutes), "A life is back! The horde is waiting.");
		SavePlayerData(false);
	}

	public void AddLife(bool save){
		lives = Mathf.Min(lives + 1, MaxLives);
		if(save){
			SavePlayerData(false);
		}
	}

	/// <summary>
	/// Gives back one life for every LifeMinutes passed since lastLifeTime, up to MaxLives.
	/// </summary>
	void RegenLives(){
		if(lives >= MaxLives){
			return;
		}
		DateTime now = UnbiasedTime.Instance.Now();
		int gained = (int)((now - lastLifeTime).TotalMinutes / LifeMinutes);
		if(gained <= 0){
			return;
		}
		lives = Mathf.Min(lives + gained, MaxLives);
		lastLifeTime = lastLifeTime.AddMinutes(gained * LifeMinutes);
		SavePlayerData(false);
	}

	/// <summary>
	/// Time until the next life comes back; zero when the lives are full.
	/// </summary>
	public TimeSpan GetTimeToNextLife(){
		if(lives >= MaxLives){
			return TimeSpan.Zero;
		}
		TimeSpan left = lastLifeTime.AddMinutes(LifeMinutes) - UnbiasedTime.Instance.Now();
		return left < TimeSpan.Zero ? TimeSpan.Zero : left;
	}

	/// <summary>
	/// A local notification on the device; here it is printed.
	/// </summary>
	public void ScheduleNextLifeNotifcation(int minutes, string msg){
		Debug.Log("[notification] in " + minutes + " min: " + msg);
	}
	#endregion

	#region xp
	public int GetXPNeeded(){
		return level * XPPerLevel;
	}

	public void AddXP(int amount){
		xp += amount;
		bool levelUp = false;
		while(xp >= GetXPNeeded()){
			xp -= GetXPNeeded();
			level++;
			levelUp = true;
		}

		if(levelUp && UIManager.instance){
			UIManager.instance.StartCoroutine(UIManager.instance.DoLevelUpMessage());
		}
		RefreshXP();
	}

	public void SetLevel(int newLevel){
		level = newLevel;
		xp = 0;
		RefreshXP();
		SavePlayerData(false);
	}

	void RefreshXP(){
		if(UIXPIcon.instance){
			UIXPIcon.instance.level.text = level.ToString();
			UIXPIcon.instance.SetXP(GetXPPercent());
		}
	}

	public float GetXPPercent(){
		return (float)xp / (float)GetXPNeeded();
	}

	public string GetXPNumber(){
		return xp.ToString() + "/" + GetXPNeeded().ToString();
	}

	/// <summary>
	/// Rates an enemy against the player: 2 is the player's level, 0 two or more levels below,
	/// 4 two or more levels above.
	/// </summary>
	public int GetDifficulty(int enemyLevel){
		return Mathf.Clamp(enemyLevel - level + 2, 0, 4);
	}
	#endregion

	#region money
	public void AddGold(int amount){
		gold += amount;
		RefreshMoney();
		SavePlayerData(false);
	}

	public void AddDake(int amount, bool save){
		dake += amount;
		RefreshMoney();
		if(save){
			SavePlayerData(false);
		}
	}

	/// <summary>
	/// Takes the cost only when there is enough gold; otherwise nothing changes.
	/// </summary>
	public bool MakePurchaseGold(int cost){
		if(cost > gold){
			return false;
		}
		gold -= cost;
		RefreshMoney();
		SavePlayerData(false);
		return true;
	}

	void RefreshMoney(){
		if(UIMoney.instance){
			UIMoney.instance.UpdateCurrency();
		}
	}

	public string GetCommas(int amount){
		return amount.ToString("N0", CultureInfo.InvariantCulture);
	}
	#endregion

	#region inventory
	public void AddInventoryItem(string id, int amount, bool save){
		int current;
		inventory.TryGetValue(id, out current);
		inventory[id] = current + amount;
		if(save){
			SavePlayerData(false);
		}
	}

	public void AddInventoryItem(string id, int amount, int max, bool save){
		int current;
		inventory.TryGetValue(id, out current);
		inventory[id] = Mathf.Min(current + amount, max);
		if(save){
			SavePlayerData(false);
		}
	}

	public void RemoveInventoryItem(string id, int amount, bool save, bool removeAll){
		if(inventory.ContainsKey(id)){
			if(removeAll){
				inventory.Remove(id);
			}
			else{
				inventory[id] = Mathf.Max(inventory[id] - amount, 0);
			}
		}
		if(save){
			SavePlayerData(false);
		}
	}

	public void AddHealth(float amount){
		currentHealth = Mathf.Min(currentHealth + amount, maxHealth);
	}

	public int GetStarCount(){
		int stars = 0;
		foreach(KeyValuePair<string, int> pair in goalsProgress){
			if(pair.Value == 1){
				stars++;
			}
		}
		return stars;
	}
	#endregion
}
