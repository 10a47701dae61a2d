/*
 * When the player enters, shows the effect, hides the icon and notifies UIManager.
 */
using UnityEngine;

public class CheckPointTrigger : TriggerBase{
	public GameObject effect;
	public GameObject icon;
	
	protected override void DoAction(){
		effect.SetActive(true);
		icon.SetActive(false);
		UIManager.instance.ReachedCheckPoint();

	}
}
