/*
 * A pooled text popup. SetUp writes the message, records the start position, starts the animation
 * and moves the popup to last sibling so it draws over its siblings. Each frame, the normalized
 * time drives the scale, fade and vertical offset through three curves. After lifeTime, the popup
 * returns itself to ObjectPool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class TextPopup : MonoBehaviour {
	public Text text;
	public Vector3 startPos = Vector3.zero;


	public RectTransform myTransform;
	private float parentWidth, parentHeight;
	private float hightOffset, widthOffset = 0;
	public float speed = 0;


	public bool scale = false;
	public float amt;


	public float moveDis = 3f;
	public AnimationCurve scaleCurve;
	public AnimationCurve moveCurve;
	public AnimationCurve fadeCurve;
	public CanvasGroup canGroup;
	public float lifeTime;
	public  List<GameObject> healthOrbs = new List<GameObject>();
	public void SetUp(string message){

		text.text = message;
		myTransform.localScale = new Vector3(1f,1f,1f);
		startPos = transform.position;
		StartCoroutine(DoMovement());
		transform.SetAsLastSibling();
	}
	private IEnumerator DoMovement(){
		float timer = 0;
		while(timer < lifeTime){
			// t = timer / lifeTime. For example, lifeTime 2 and timer 0.5 give t = 0.25. With
			// lifeTime 0 the loop is skipped and Done runs at once.
			float s = scaleCurve.Evaluate(timer / lifeTime );
			transform.localScale = new Vector3(s,s,s);
			canGroup.alpha = fadeCurve.Evaluate(timer / lifeTime);
			// The vertical offset is moveCurve(t) × moveDis above the start position.
			transform.position = startPos + new Vector3(0,moveCurve.Evaluate(timer / lifeTime) * moveDis,0);
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		Done();
	}
	void SetPosiition(Transform start){
		//convert start to viewport point
		

		var screenPos = Camera.main.WorldToScreenPoint(start.position);
		screenPos.x += widthOffset;
		screenPos.y += hightOffset;
		// The offset screen point is normalized to 0..1 by screen size.
		screenPos.x = screenPos.x / Screen.width;
		screenPos.y = screenPos.y / Screen.height;
		
		// Maps the normalized position into parent space shifted by one parent size. For example,
		// x 0.5 with parentWidth 800 gives 400 − 800 = −400.
		screenPos.x = (screenPos.x * parentWidth) - parentWidth;
		screenPos.y = (screenPos.y * parentHeight) - parentHeight;
		
		myTransform.anchoredPosition = new Vector2(screenPos.x,screenPos.y);
		
		Vector3 pos = myTransform.localPosition;
		pos.z = 0;
		myTransform.localPosition = pos;
		

		
		
	}
	public void Done(){
		ObjectPool.instance.ReturnAnObject(gameObject);
	}
}
