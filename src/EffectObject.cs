/*
 * Plays its particle each time it is enabled and hands its GameObject back to the object pool
 * after returnDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectObject : MonoBehaviour
{
	public ParticleSystem particle;
	public float returnDelay = 5f;

	public void OnEnable ()
	{
		particle.Play ();
		StartCoroutine (ReturnDelay ());
	}

	IEnumerator ReturnDelay ()
	{
		yield return new WaitForSeconds (returnDelay);
		ObjectPool.instance.ReturnAnObject (gameObject);
	}
}
