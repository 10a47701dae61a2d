/*
 * On-screen left or right movement button that drives the UIManager hold methods. Pressing the
 * button or sliding onto it starts the hold, and leaving or releasing it stops the hold. Update
 * repeats the hold call every frame while held.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MovementButton : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler
{

	public UIManager myManager;

	public bool leftMovement;

	bool down;

	public MovementButton  otherButton;

	public Sprite bOn;
	public Sprite bOff;
	public Image image;

	public void OnPointerEnter (PointerEventData eventData)
	{
		// Releasing the partner button first lets a finger slide from one button to the other
		// without both being held.
		otherButton.StopButton ();
		StartButton ();
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		StartButton ();
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		
		StopButton ();
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		StopButton ();
	}

	public void StartButton ()
	{
		image.sprite = bOn;

		if (leftMovement)
		{
			myManager.OnHoldLeft ();
		}
		else
		{
			myManager.OnHoldRight ();
		}

		down = true;
	}

	public void StopButton ()
	{
		image.sprite = bOff;
		if (leftMovement)
		{
			myManager.OnStopHoldLeft ();
		}
		else
		{
			myManager.OnStopHoldRight ();
		}

		down = false;
	}

	public void Update ()
	{
		if (down)
		{
			if (leftMovement)
			{
				myManager.OnHoldLeft ();
			}
			else
			{
				myManager.OnHoldRight ();
			}
		}
	}
}
