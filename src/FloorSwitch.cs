/*
 * When the player enters, animates the switch, plays the particles and calls DoActivity on each
 * activatable. With a nonzero timer, it calls them again after timer seconds, animates back and
 * re-arms the trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorSwitch : TriggerBase {
	public Animator myAnim;
	public ParticleSystem particle;
	public float timer;
	public List<Activatable> activatables = new List<Activatable>();
	
	protected override void DoAction(){
		myAnim.SetTrigger("Switch");
		particle.Play();
		foreach(Activatable items in activatables){
			items.DoActivity();
		}
		if(timer != 0){
			StartCoroutine(DoTimer());
		}
	}
	
	private IEnumerator DoTimer(){
		yield return new WaitForSeconds(timer);
		foreach(Activatable items in activatables){
			items.DoActivity();
		}
		
		myAnim.SetTrigger("SwitchBack");
		triggered = false;
	}
}
