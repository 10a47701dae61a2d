using UnityEngine;

/// <summary>
/// Pulses its object's scale while canScale (an icon asking to be tapped); back to its own scale
/// when it stops.
/// </summary>
public class ScalePulse : MonoBehaviour {

	public bool canScale;
	public float amount = 0.2f;
	public float speed = 6f;

	Vector3 startScale;
	float timer;

	void Awake()
	{
		startScale = transform.localScale;
	}

	void Update()
	{
		if (canScale)
		{
			timer += Time.deltaTime;
			transform.localScale = startScale * (1f + amount * Mathf.Abs(Mathf.Sin(timer * speed)));
		}
		else if (timer > 0f)
		{
			timer = 0f;
			transform.localScale = startScale;
		}
	}
}
