/*
 * Moves and zooms a 2D orthographic camera after the player's camera target, keeping it inside
 * level bounds read from GameManager's LevelInfo. Awake registers the singleton and gives screens
 * near 4:3 a larger view size. Start needs GameManager's level info and UIManager's player
 * controller, and snaps the camera into place. Each Follow call eases the position toward the
 * clamped target, then moves every registered Paralax layer. It also eases the view size toward
 * the zoom target that DoZoom sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public static CameraFollow instance;
	/// <summary>
	/// Overwritten in GameManager.Start with the level's camera end point.
	/// </summary>
	public float maxX = 15f;
	public float minX = 0f;
	public Transform player;
	public float speed = 3f;
	public float offsetX = 3f;
	/// <summary>
	/// Each Paralax adds itself in its own Start; Follow moves them after the camera has moved.
	/// </summary>
	public List<Paralax> paralax = new List<Paralax>();
	public float yFollowDis = 1.6f;
	public Camera myCam;
	public float startSize = 5f;
	public float targetSize = 5f;
	public float zoomSpeed = 1f;
	public float moveSpeed = 1f;
	public float targetYHeight = 0f;
	public float yBoundry = 0f;
	public float minY = 0;
	public float maxY = 0;
	public float moveSpeedY = 1f;
	public bool allowZooming = true;

	public bool ipad;

	void Awake ()
	{
		// An aspect within 0.01 of 4:3 counts as the wider-view case and gets a fixed size of 6.5.
		if (Mathf.Abs (myCam.aspect - 1.3333334f) < 0.01f)
		{
			ipad = true;
		}

		if (myCam.aspect == 1.3333334f)
		{
			ipad = true;
		}

		if (ipad)
		{
			startSize = 6.5f;
			myCam.orthographicSize = 6.5f;
		}

		instance = this;

		startSize = myCam.orthographicSize;
	}

	void Start ()
	{
		startSize = GameManager.instance.levelInfo.size;
		yBoundry = GameManager.instance.levelInfo.yMin;

		minY = GameManager.instance.levelInfo.yMin;
		maxY = GameManager.instance.levelInfo.yMax;

		// Set again here because the level size read above would otherwise replace the 4:3 size.
		if (ipad)
		{
			startSize = 6.5f;
			myCam.orthographicSize = 6.5f;
		}

		allowZooming = GameManager.instance.levelInfo.zoom == 1;

		myCam.orthographicSize = startSize;
		// Needs UIManager's player controller to exist by this Start, since SetStartPos reads this
		// target at once.
		player = UIManager.instance.playerController.camTarget;

		SetStartPos ();
	}

	public void SetStartPos ()
	{
		Vector3 myPos = player.position;

		myPos.z = transform.position.z;
		myPos.x = Mathf.Clamp (myPos.x, minX, maxX);

		myPos.y = Mathf.Clamp (myPos.y, minY, maxY);

		transform.position = myPos;

	}

	public void Follow ()
	{
		// With no target yet and no UIManager or player controller to take one from, the frame is
		// skipped without moving or zooming.
		if (!player)
		{
			if (!UIManager.instance)
			{
				return;
			}

			if (!UIManager.instance.playerController)
			{
				return;
			}
		}

		if (!player)
		{
			player = UIManager.instance.playerController.camTarget;
		}

		NewMovement ();

		foreach (Paralax para in paralax)
		{
			para.Move ();
		}

		if (allowZooming)
		{
			// Max stops the size from easing below startSize, so a DoZoom target smaller than
			// startSize has no effect.
			myCam.orthographicSize = Mathf.Lerp (myCam.orthographicSize, Mathf.Max (startSize, targetSize), Time.deltaTime * zoomSpeed);
		}
	}

	public void OldMovement ()
	{
		if (Mathf.Abs (transform.position.y - player.transform.position.y) > yFollowDis)
		{
			// Widens the view by the vertical gap between the camera and the higher of yBoundry
			// and the current height target.
			targetSize = startSize + Mathf.Abs (transform.position.y - Mathf.Max (yBoundry, targetYHeight));
		}
		else
		{
			targetSize = startSize;
		}

		if (Mathf.Abs (0f - player.transform.position.y) > yFollowDis)
		{
			targetYHeight = player.transform.position.y;
		}
		else
		{
			targetYHeight = 0f;
		}

		targetYHeight = Mathf.Max (yBoundry, targetYHeight);


		if (allowZooming)
		{
			myCam.orthographicSize = Mathf.Lerp (myCam.orthographicSize, Mathf.Max (startSize, targetSize), Time.deltaTime * zoomSpeed);
		}

		transform.position = new Vector3 (Mathf.Clamp (player.position.x + offsetX, minX, maxX), Mathf.Lerp (transform.position.y, targetYHeight, Time.deltaTime * moveSpeed), transform.position.z);
	}

	// use this for new levels
	public void NewMovement ()
	{

		Vector3 myPos = player.position;

		myPos.z = transform.position.z;
		// The target, not the current position, is clamped, and each frame covers
		// deltaTime*moveSpeed of the gap: at 60 fps with moveSpeed 1, about 1.7%.
		myPos.x = Mathf.Lerp (transform.position.x, Mathf.Clamp (myPos.x, minX, maxX), Time.deltaTime * moveSpeed);

		myPos.y = Mathf.Lerp (transform.position.y, Mathf.Clamp (myPos.y, minY, maxY), Time.deltaTime * moveSpeedY);

		transform.position = myPos;
	}

	public void DoZoom (float newZoom)
	{
		targetSize = newZoom;
		allowZooming = true;
	}
}
