/*
 * Background layer that tracks the camera at a fraction of its position.
 */
using UnityEngine;

public class Paralax : MonoBehaviour
{
	public Transform cameraTransform;
	public float distance = 0.5f;
	public bool vertMovement;

	void Start ()
	{
		CameraFollow.instance.paralax.Add(this);

		cameraTransform = CameraFollow.instance.transform;
	}

	public void Move ()
	{
		Vector3 offset = transform.position;

		// With distance 0.5 and the camera at x 10, the layer sits at x 5.
		offset.x = distance * cameraTransform.position.x;

		if (vertMovement)
		{
			offset.y = distance * cameraTransform.position.y;
		}

		transform.position = offset;
	}
}
