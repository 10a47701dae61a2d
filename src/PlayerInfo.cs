using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The player's save and progress: lives, XP, money, inventory and goals. Made in the first scene
/// and kept across scenes. The save is PlayerData as XML, encrypted with NotMuchHere and kept in
/// PlayerPrefs.
/// </summary>
public class PlayerInfo : MonoBehaviour {

	public static PlayerInfo instance;

	const string SaveKey = "PlayerData";
	public const int MaxLives = 3;
	public const int LifeMinutes = 10;		// a lost life comes back after this many minutes
	const int XPPerLevel = 100;		// level n needs n * XPPerLevel xp to reach n + 1

	public string playerName = "Survivor";
	public int level = 1;
	public int xp;
	public int gold;
	public int dake;
	public int lives = MaxLives;
	public int fbLife;
	public int grenades;
	public int currentLevel = 1;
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

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);

		LoadPlayerData();
	}

	void Start(){
		// a death left pending when the game was closed during the death menu
		if(PlayerPrefs.GetInt("NeedsDeath", 0) == 1){
			PlayerPrefs.SetInt("NeedsDeath", 0);
			needDeathinfo = true;
			PlayerDied();
		}

		AnalyticsManager.instance.StartGravitum();
		AnalyticsManager.instance.StartedTheGame();
		AnalyticsManager.instance.SendDailyActivity(FromText(PlayerPrefs.GetString("FirstPlayed")));
	}

	void Update(){
		RegenLives();
	}

	void OnApplicationQuit(){
		SavePlayerData(false);
	}

	#region save
	void LoadPlayerData(){
		string saved = PlayerPrefs.GetString(SaveKey, string.Empty);
		if(saved == string.Empty){
			NewPlayer();
			return;
		}

		PlayerData data;
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
		using(StringReader reader = new StringReader(NotMuchHere.instance.Decrypt(saved))){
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

		foreach(PlayerInventoryItemData item in data.InventoryItems){
			inventory[item.ID] = item.Amount;
		}
		foreach(PlayerGoalItem item in data.GoalItem){
			goalsProgress[item.ID] = item.Amount;
		}

		RegenLives();
	}

	void NewPlayer(){
		grenades = myBag.grenadeCount;
		lastLifeTime = UnbiasedTime.Instance.Now();

		foreach(string id in startWeapons){
			inventory[id] = 1;
			WeaponInfo weapon = Resources.Load("Weapons/" + id) as WeaponInfo;
			inventory[weapon.myStats.ammoID] = Mathf.CeilToInt(weapon.myStats.maxAmmo * myBag.ammoMultiplier);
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
			PlayerPrefs.SetString(SaveKey, NotMuchHere.instance.Encrypt(writer.ToString()));
		}
		PlayerPrefs.Save();
	}

	static string ToText(DateTime time){
		return time.ToString("o", CultureInfo.InvariantCulture);
	}

	static DateTime FromText(string text){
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
		if(GameManager.instance){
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

		AnalyticsManager.instance.SendLostLife(stage, lvl);
		if(lives <= 0 && fbLife <= 0){
			AnalyticsManager.instance.SendDied(stage, lvl);
		}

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
	int GetXPNeeded(){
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
		return (float)xp / GetXPNeeded();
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
		if(removeAll){
			inventory.Remove(id);
		}
		else{
			inventory[id] -= amount;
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
