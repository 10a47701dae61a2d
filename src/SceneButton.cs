using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A button that goes to a scene (fbScene's way back to the main menu).
/// </summary>
public class SceneButton : MonoBehaviour {
	public string scene;

	public void OnClick(){
		SceneManager.LoadScene(scene);
	}
}
