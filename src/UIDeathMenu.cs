using UnityEngine;

/// <summary>
/// The death panel. Time stands still while it is up; GameManager's respawn buttons start it again.
/// </summary>
public class UIDeathMenu : MonoBehaviour {
	public static UIDeathMenu instance;
	public GameObject menu;

	void Awake(){
		instance = this;
	}

	public void DoDeath(){
		menu.SetActive(true);
		Time.timeScale = 0f;
	}

	public void HideDeath(){
		menu.SetActive(false);
	}
}
