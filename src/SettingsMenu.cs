using UnityEngine;

/// <summary>
/// The settings panel: control layout (PlayerPrefs "ControlType": 0 right-handed, 1 left-handed)
/// and sound effects volume (PlayerPrefs "SFX", 0 to 1).
/// </summary>
public class SettingsMenu : MonoBehaviour {
	public GameObject menu;

	public void ShowMenu(){
		menu.SetActive(!menu.activeSelf);
	}

	public void OnClickRightControls(){
		SetControls(0);
	}

	public void OnClickLeftControls(){
		SetControls(1);
	}

	void SetControls(int type){
		PlayerPrefs.SetInt("ControlType", type);
		if(UIManager.instance){
			UIManager.instance.SetControllStyle();
		}
	}

	/// <summary>
	/// For the volume slider.
	/// </summary>
	public void SetSFX(float volume){
		PlayerPrefs.SetFloat("SFX", volume);
	}
}
