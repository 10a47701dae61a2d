/*
 * Spawns the level's zombies once, one second after Start, at ground, water or air spawn points.
 * Start replaces the zombie list with CharacterInfo assets named by the level's zombieIds. It also
 * caps the count at the number of ground points. SpawnZombies draws each zombie by weight from the
 * level's chances. It places the zombie on a random unused point of its movement type and copies
 * its stats onto the new instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemySpawner : MonoBehaviour
{
	public static EnemySpawner instance;

	public List<Transform> spawnPoints = new List<Transform> ();
	public List<Transform> airPoint = new List<Transform> ();
	public List<Transform> waterPoint = new List<Transform> ();

	public List<CharacterInfo> zombies = new List<CharacterInfo> ();

	public int numberOfZombies = 3;

	public LevelInfo info;

	public void Awake ()
	{
		instance = this;
	}

	public void Start ()
	{
		if (GameManager.instance.levelInfo)
		{
			numberOfZombies = GameManager.instance.levelInfo.zombieNumbers;

			zombies.Clear ();

			for (int i = 0; i < GameManager.instance.levelInfo.zombieIds.Count; i++)
			{
				zombies.Add (Resources.Load ("Zombies/" + GameManager.instance.levelInfo.zombieIds [i]) as CharacterInfo);
			}
		}

		// The cap counts only ground points, but water and air zombies draw from the same total.
		numberOfZombies = Mathf.Min (numberOfZombies, spawnPoints.Count);

		StartCoroutine (SpawnDelay ());
	}

	IEnumerator SpawnDelay ()
	{
		yield return new WaitForSeconds (1f);
		SpawnZombies ();
	}

	public void SpawnZombies ()
	{
		List<int> spawnIds = new List<int> ();

		for (int i = 0; i < spawnPoints.Count; i++)
		{
			spawnIds.Add (i);
		}

		List<int> airIds = new List<int> ();

		for (int i = 0; i < airPoint.Count; i++)
		{
			airIds.Add (i);
		}

		List<int> WaterIds = new List<int> ();

		for (int i = 0; i < waterPoint.Count; i++)
		{
			WaterIds.Add (i);
		}

		List<int> zombieChoice = new List<int> ();
		List<float> zombieChances = new List<float> ();

		float max = 0;

		for (int i = 0; i < zombies.Count; i++)
		{
			zombieChoice.Add (i);
			// Weights become running totals: chances [2, 1] give [2, 3] with max 3. The chances
			// list needs at least as many entries as the zombies list.
			max += GameManager.instance.levelInfo.chances [i];
			zombieChances.Add (max);
		}

		int zombiesToSpawn = numberOfZombies;

		while (zombiesToSpawn > 0)
		{
			zombiesToSpawn--;

			// With totals [2, 3], a roll of 2.5 first passes at index 1; a roll equal to max still
			// matches the last entry.
			float _choice = Random.Range (0f, max);

			for (int i = 0; i < zombieChances.Count; i++)
			{
				if (_choice <= zombieChances [i])
				{
					if (zombies [i].myStats.characterType == Stats.CharacterType.ground)
					{
						// Each point is used at most once; when the chosen type has none left,
						// this roll is spent and nothing spawns.
						if (spawnIds.Count > 0)
						{
							int spawnChoice = Random.Range (0, spawnIds.Count);

							GameObject go = Instantiate (zombies [i].myPrefab, spawnPoints [spawnIds [spawnChoice]].position + new Vector3 (0, 0.25f, 0), Quaternion.identity) as GameObject;

							DestructableAICharacter zomb = go.GetComponent<DestructableAICharacter> ();
							zomb.myStats.SetStats (zombies [i].myStats);
							// Only ground zombies get the counted flag.
							zomb.counted = true;
							spawnIds.RemoveAt (spawnChoice);
						}
					}
					else if (zombies [i].myStats.characterType == Stats.CharacterType.water)
					{
						if (WaterIds.Count > 0)
						{
							int spawnChoice = Random.Range (0, WaterIds.Count);

							GameObject go = Instantiate (zombies [i].myPrefab, waterPoint [WaterIds [spawnChoice]].position + new Vector3 (0, 0.25f, 0), Quaternion.identity) as GameObject;
							DestructableAICharacter zomb = go.GetComponent<DestructableAICharacter> ();
							zomb.myStats.SetStats (zombies [i].myStats);
							WaterIds.RemoveAt (spawnChoice);
						}
					}
					else
					{
						if (airIds.Count > 0)
						{
							int spawnChoice = Random.Range (0, airIds.Count);

							GameObject go = Instantiate (zombies [i].myPrefab, airPoint [airIds [spawnChoice]].position + new Vector3 (0, 0.25f, 0), Quaternion.identity) as GameObject;

							DestructableAICharacter zomb = go.GetComponent<DestructableAICharacter> ();
							zomb.myStats.SetStats (zombies [i].myStats);
							airIds.RemoveAt (spawnChoice);
						}
					}
					break;
				}
			}
		}

		// Ground and air markers are destroyed after use; water points stay in place.
		foreach (Transform trans in spawnPoints)
		{
			Destroy (trans.gameObject);
		}

		foreach (Transform trans in airPoint)
		{
			Destroy (trans.gameObject);
		}

		spawnPoints.Clear ();
		airPoint.Clear ();
	}
}
