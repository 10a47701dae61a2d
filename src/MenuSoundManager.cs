/*
 * Plays named menu sound effects through one shared AudioSource and persists across scene loads.
 * Awake indexes effectsList by soundId, where a duplicate id makes Add throw. PlaySound ignores
 * unknown ids.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MenuSoundEffect{
	public string soundId;
	public AudioClip[] soundEffect;
	public float Volume;

	public MenuSoundEffect(){
	}

}
public class MenuSoundManager : MonoBehaviour {
	public static MenuSoundManager instance;
	public AudioSource mySource;
	public List<MenuSoundEffect> effectsList = new List<MenuSoundEffect>();
	public Dictionary<string, MenuSoundEffect> sounds = new Dictionary<string, MenuSoundEffect>();
	// Use this for initialization
	public void Awake () {
		instance = this;

		DontDestroyOnLoad (gameObject);

		foreach (MenuSoundEffect m in effectsList) {
			sounds.Add (m.soundId, m);
		}
	}

	public void PlaySound(string id){
		if (sounds.ContainsKey (id)) {
			// Picks a random clip variant. Volume 0.8 with SFX saved as 0.5 plays at 0.4; SFX
			// defaults to 1 when unset.
			mySource.PlayOneShot (sounds[id].soundEffect[Random.Range(0, sounds[id].soundEffect.Length)], sounds[id].Volume * PlayerPrefs.GetFloat("SFX", 1f));
		}
	}

}
