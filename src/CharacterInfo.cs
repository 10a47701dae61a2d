/*
 * Asset pairing a character's name, stats and prefab; EnemySpawner loads these from
 * Resources/Zombies.
 */
using UnityEngine;

public class CharacterInfo : ScriptableObject
{
	public string characterName;
	public Stats myStats;
	public GameObject myPrefab;
}
