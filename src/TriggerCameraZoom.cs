/*
 * Each player entry zooms CameraFollow and sets its vertical limits, then clears triggered so it
 * fires again.
 */
using UnityEngine;

public class TriggerCameraZoom : TriggerBase {
	public float ymin;
	public float ymax;
	public float zoom = 8.5f;
	protected override void DoAction(){
		CameraFollow.instance.DoZoom(zoom);
		CameraFollow.instance.minY = ymin;
		CameraFollow.instance.maxY = ymax;
		triggered = false;
	}
}
