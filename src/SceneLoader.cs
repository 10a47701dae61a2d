using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// LoadingScene's script: on its first frame it loads the scene that PlayerPrefs SceneToLoad names.
/// </summary>
public class SceneLoader : MonoBehaviour {

	void Update(){
		enabled = false;
		SceneManager.LoadScene(PlayerPrefs.GetString("SceneToLoad", "MainMenu"));
	}
}
