/*
 * The first entry by a collider tagged Player sets triggered and calls DoAction. Later entries are
 * ignored until triggered is cleared.
 */
using UnityEngine;

public class TriggerBase : MonoBehaviour {//used by triggers
	public bool triggered;
	protected virtual void Start () {
	}

	protected virtual void OnTriggerEnter2D(Collider2D other){
		if(triggered)
			return;
		
		if(other.tag == "Player"){
			triggered = true;
			DoAction();
		}
	}
	protected virtual void DoAction(){
	}
}
