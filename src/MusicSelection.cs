/*
 * Holds one scene's music settings: candidate clips, volume (default 1), looping (default on) and
 * an onlyThis flag.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MusicSelection{
	public string sceneName;
	public bool onlyThis;
	public List<AudioClip> possibleAudio = new List<AudioClip>();
	public float volume = 1;
	public bool loop = true;
	public MusicSelection(){
	}
}
