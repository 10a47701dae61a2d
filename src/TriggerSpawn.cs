/*
 * Spawns enemies when the player enters. Each spawned DestructableAICharacter gets its stats
 * copied from its CharacterInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerSpawn : TriggerBase {//used to spawn enemies when players reach it
	public bool overide;
	public List<Transform> spawnPoints = new List<Transform>();
	public List<GameObject> characters = new List<GameObject>();
	public List<CharacterInfo> characterInfos = new List<CharacterInfo>();
	protected override void Start ()
	{
		// Without overide, the inspector list is replaced by CharacterInfo assets loaded from
		// Resources "Zombies/" for each zombie id in the level info.
		if(!overide){
			characterInfos.Clear();
			foreach(string zombieId in GameManager.instance.levelInfo.zombieIds){
				characterInfos.Add(Resources.Load("Zombies/" + zombieId) as CharacterInfo);
			}
		}
		
		
	}


	
	protected override void DoAction(){
		if(overide) {
			
			// Override pairs characterInfos[i] with spawnPoints[i], so spawnPoints needs at least
			// as many entries as characterInfos.
			for(int i = 0;i < characterInfos.Count;i++ ){
				GameObject temp = Instantiate(characterInfos[i].myPrefab,spawnPoints[i].position,Quaternion.identity) as GameObject;
				DestructableAICharacter de = temp.GetComponent<DestructableAICharacter>();
				de.myStats.SetStats(characterInfos[i].myStats);
			}
		}
		else{
			for(int i = 0;i < spawnPoints.Count; i++){
				// One random character per spawn point. The integer Random.Range excludes its
				// maximum, so 3 infos give an index of 0, 1 or 2.
				int spawn = Random.Range(0,characterInfos.Count);
				GameObject temp = Instantiate(characterInfos[spawn].myPrefab,spawnPoints[i].position,Quaternion.identity) as GameObject;
				DestructableAICharacter de = temp.GetComponent<DestructableAICharacter>();
				de.myStats.SetStats(characterInfos[spawn].myStats);
			}
		}
	}
	

}
