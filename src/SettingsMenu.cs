using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings panel: control layout (PlayerPrefs "ControlType": 0 right-handed, 1 left-handed)
/// and sound effects volume (PlayerPrefs "SFX", 0 to 1).
/// </summary>
public class SettingsMenu : MonoBehaviour {
	public GameObject menu;
	public Slider sfxSlider;

	public void ShowMenu(){
		menu.SetActive(!menu.activeSelf);
		if(menu.activeSelf && sfxSlider){
			sfxSlider.value = PlayerPrefs.GetFloat("SFX", 1f);
		}
	}

	public void OnClickRightControls(){
		SetControls(0);
	}

	public void OnClickLeftControls(){
		SetControls(1);
	}

	void SetControls(int type){
		PlayerPrefs.SetInt("ControlType", type);
		if(MenuSoundManager.instance){
			MenuSoundManager.instance.PlaySound("ui_button");
		}
		if(UIManager.instance){
			UIManager.instance.SetControllStyle();
		}
	}

	/// <summary>
	/// For the slider: takes its value.
	/// </summary>
	public void OnSFXChanged(){
		SetSFX(sfxSlider.value);
	}

	public void SetSFX(float volume){
		PlayerPrefs.SetFloat("SFX", Mathf.Clamp(volume, 0f, 1f));
	}
}
