/*
 * Makes its GameObject pulse forever: Start launches a coroutine that punches the object's scale
 * with iTween, then waits delay seconds before the next punch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bounce : MonoBehaviour {
	public float delay = 2;
	// Use this for initialization
	public void Start () {
		StartCoroutine(DoBounce());
	}
	
	private IEnumerator DoBounce(){
		while(true){
			Hashtable args = new Hashtable();
			args.Add("amount",new Vector3(0.2f,0.2f,0.2f));
			// Each punch lasts a random 1.5 to 1.75 seconds.
			args.Add("time",Random.Range(1.5f,1.75f));
			args.Add("easetype","easeOutBack");
			iTween.PunchScale(gameObject,args);
			
			yield return new WaitForSeconds(delay);
		}
	}
}
