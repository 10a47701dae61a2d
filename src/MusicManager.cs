using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Plays the music chosen for each scene. Kept across scenes; a scene change starts that
/// scene's music, and LoadedScene(from, to) switches to the music of "to" (a scene name, or
/// Level_Dead / Level_End).
/// </summary>
public class MusicManager : MonoBehaviour {
	public static MusicManager instance;

	public AudioSource mySource;
	public List<MusicSelection> musicSelections = new List<MusicSelection>();
	public string currentSceneName = string.Empty;

	private string lastScene = string.Empty;

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Update(){
		string scene = SceneManager.GetSceneAt(0).name;
		if(scene != lastScene){
			lastScene = scene;
			LoadedScene(currentSceneName, scene);
		}
	}

	public void LoadedScene(string from, string to){
		currentSceneName = to;
		MusicSelection selection = musicSelections.Find(m => to.StartsWith(m.sceneName));
		if(selection == null){
			return;
		}

		mySource.Stop();
		mySource.clip = selection.possibleAudio[Random.Range(0, selection.possibleAudio.Count)];
		mySource.volume = selection.volume;
		mySource.loop = selection.loop;
		mySource.Play();
		Debug.Log("[music] " + to + " (" + mySource.clip.name + ")");
	}
}
