/*
 * Debug controls that parse the input fields as integers into PlayerInfo's level, stage and player
 * level. Non-numeric text makes int.Parse throw.
 */
using UnityEngine;
using UnityEngine.UI;
public class DebugPanel : MonoBehaviour {
	public InputField setLevel;
	public InputField setStage;
	public InputField playerLevel;
	
	public void SetLevelStage(){
		PlayerInfo.instance.currentStage = int.Parse(setStage.text);
		PlayerInfo.instance.currentLevel = int.Parse(setLevel.text);
	}
	public void SetPlayerLevel(){
		PlayerInfo.instance.SetLevel(int.Parse(playerLevel.text));
	}
}
