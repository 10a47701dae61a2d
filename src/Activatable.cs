using UnityEngine;

/// <summary>
/// A thing a FloorSwitch works, like a door: each DoActivity toggles its object.
/// </summary>
public class Activatable : MonoBehaviour {
	public void DoActivity()
	{
		gameObject.SetActive(!gameObject.activeSelf);
	}
}
