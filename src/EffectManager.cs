/*
 * Spawns pooled particle effects by category. Awake indexes the configured Effects lists by type,
 * and Start passes each prefab to the pool. PlayParticle takes a random prefab of the requested
 * type from the pool and activates it at a position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Effects
{
	public EffectManager.EffectType effectType;

	public List<GameObject> effects = new List<GameObject> ();
}


public class EffectManager : MonoBehaviour
{
	public enum EffectType {  Slash, Blood, Break, Crit, Swamp }

	public static EffectManager instance;
	public List<Effects> effects = new List<Effects> ();

	public Dictionary<EffectType, Effects> effectChoices = new Dictionary<EffectType, Effects> ();

	public void Awake ()
	{
		instance = this;

		foreach (Effects eff in effects)
		{
			// Only the first list configured for a type is kept.
			if (!effectChoices.ContainsKey(eff.effectType))
			{
				effectChoices.Add (eff.effectType, eff);
			}
		}
	}

	public void Start()
	{
		foreach (Effects eff in effects)
		{
			foreach (GameObject go in eff.effects)
			{
				ObjectPool.instance.GetAnObject (go, 5);
			}
		}
	}


	public void PlayParticle (EffectType eType, Vector3 pos)
	{
		// A type with no configured list throws a KeyNotFoundException; integer Random.Range
		// excludes its upper bound, so every prefab in the list can be picked.
		GameObject eff = effectChoices [eType].effects [Random.Range (0, effectChoices [eType].effects.Count)];

		GameObject go = ObjectPool.instance.GetAnObject (eff, 3, pos);
		go.SetActive (true);
	}
}
