/*
 * Level asset loaded from Resources/Levels by GameManager and read by the camera, the spawner and
 * other level code.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelInfo : ScriptableObject
{
	public string id;
	public string levelName;
	public string discription;
	public int level;
	public int stage;
	public int nextLevel;
	public int nextStage;
	/// <summary>
	/// Becomes CameraFollow.maxX in GameManager.Start.
	/// </summary>
	public float cameraEndPoint;
	public string levelRanges;
	public int levelScoreNumber = 0;

	public int zombieNumbers;
	public string goldBoxID;
	public int goldBoxNumber;
	public int tokenboxNumber;
	public int tokenDrops;
	public int maxTokenDrops;
	public int coffinCount;
	public int ambushMin;
	public int ambushMax;
	public int ambushZMin;
	public int ambushZMax;
	public int weaponBoxCount;
	public int totalAmmo;
	public float ADChance;
	public float GoldFromAds;
	public float GoldChance;
	public float AmmoFromAds;
	public float AmmoChance;
	public float DakeFromAds;
	public float DakeChance;
	public float XP;
	public float XPChance;

	/// <summary>
	/// size, yMin and yMax set the camera's base orthographic size and vertical clamp; zoom equal
	/// to 1 turns camera zooming on.
	/// </summary>
	public float size;
	public float yMin;
	public float yMax;
	public int zoom;
	public int starCost;
	public bool ads = true;


	public List<string> goals = new List<string> ();

	public List<string> zombieIds = new List<string> ();
	/// <summary>
	/// Weights parallel to zombieIds; EnemySpawner reads one per loaded zombie.
	/// </summary>
	public List<float> chances = new List<float> ();
}
