using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Plays the music chosen for each scene. Kept across scenes; a scene change starts that
/// scene's music, and LoadedScene(from, to) switches to the music of "to" (a scene name, or
/// Level_Dead / Level_End). The same selection already playing goes on without a restart.
/// </summary>
public class MusicManager : MonoBehaviour {
	public static MusicManager instance;

	public AudioSource mySource;
	public List<MusicSelection> musicSelections = new List<MusicSelection>();
	public string currentSceneName = string.Empty;

	private string lastScene = string.Empty;
	private MusicSelection playing;

	void Awake(){
		if(instance && instance != this){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		if(!mySource){
			mySource = GetComponent<AudioSource>();
		}
		if(!mySource){
			mySource = gameObject.AddComponent<AudioSource>();
		}
	}

	void Update(){
		if(instance != this){
			return;
		}
		string scene = SceneManager.GetSceneAt(0).name;
		if(scene != lastScene){
			lastScene = scene;
			LoadedScene(currentSceneName, scene);
		}
	}

	public void LoadedScene(string from, string to){
		currentSceneName = to;
		MusicSelection selection = Find(to);
		if(selection == null || selection == playing){
			return;
		}
		playing = selection;

		AudioClip clip = null;
		if(selection.possibleAudio.Count > 0){
			clip = selection.possibleAudio[Random.Range(0, selection.possibleAudio.Count)];
		}
		mySource.Stop();
		mySource.clip = clip;
		mySource.volume = selection.volume;
		mySource.loop = selection.loop;
		mySource.Play();
		Debug.Log("[music] " + to + (clip ? " (" + clip.name + ")" : ""));
	}

	/// <summary>
	/// The selection named exactly like the scene, else one whose name starts it (e.g. "Level_1"
	/// for Level_1_Stage_3) unless that one is onlyThis.
	/// </summary>
	MusicSelection Find(string scene){
		foreach(MusicSelection m in musicSelections){
			if(m.sceneName == scene){
				return m;
			}
		}
		foreach(MusicSelection m in musicSelections){
			if(!m.onlyThis && !string.IsNullOrEmpty(m.sceneName) && scene.StartsWith(m.sceneName)){
				return m;
			}
		}
		return null;
	}
}
