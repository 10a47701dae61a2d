/*
 * Fades a CanvasGroup in or out after an optional delay. Alpha moves by speed × deltaTime each
 * frame. Fading out disables input right after the delay; fading in enables input only once alpha
 * reaches 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanvasFade : MonoBehaviour {
	public CanvasGroup myGroup;
	public float speed = 3;
	
	public void FadeOut (float delay = 0) {
		StartCoroutine(DoFadeOut(delay));
	}
	
	
	private IEnumerator DoFadeOut(float delay = 0){
		yield return new WaitForSeconds(delay);
		myGroup.blocksRaycasts = false;
		myGroup.interactable = false;
		// With speed 3, a full fade takes about a third of a second.
		while(myGroup.alpha > 0){
			myGroup.alpha -= Time.deltaTime * speed;
			yield return new WaitForEndOfFrame();
		}
		// The last step can overshoot, so the exact end value is set after the loop.
		myGroup.alpha = 0;
	}
	
	public void FadeIn(float delay = 0){
		StartCoroutine(DoFadeIn(delay));
	}
	
	private IEnumerator DoFadeIn(float delay = 0){
		yield return new WaitForSeconds(delay);
		while(myGroup.alpha < 1){
			myGroup.alpha += Time.deltaTime * speed;
			yield return new WaitForEndOfFrame();
		}
		myGroup.alpha = 1;
		myGroup.blocksRaycasts = true;
		myGroup.interactable = true;
	}
}
