// Stand-in for the iTween animation asset: ScaleFrom and PunchScale really change the target's
// localScale over "time" (after "delay"), through an iTween component on the target that runs in
// Update, and end where iTween leaves them: ScaleFrom at the original scale, PunchScale back at it.
// Also the GameObject.PunchScale(amount, time, delay) extension the game calls.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from;
	Vector3 to;
	Vector3 punch;
	bool isPunch;
	string easeType;
	float time = 1f;
	float delay;
	float elapsed;
	bool running;

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		iTween tween = Begin(target, args);
		tween.isPunch = false;
		tween.to = target.transform.localScale;
		tween.from = args.ContainsKey("scale") ? (Vector3)args["scale"] : tween.to;
		target.transform.localScale = tween.from;
	}

	public static void PunchScale(GameObject target, Hashtable args)
	{
		iTween tween = Begin(target, args);
		tween.isPunch = true;
		tween.to = target.transform.localScale;
		tween.from = tween.to;
		tween.punch = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
	}

	// One tween per target: a tween still running is finished at once before the new one starts.
	static iTween Begin(GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
			tween = target.AddComponent<iTween>();
		else if (tween.running)
			target.transform.localScale = tween.to;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.easeType = args.ContainsKey("easetype") ? args["easetype"].ToString() : "linear";
		tween.elapsed = 0f;
		tween.running = true;
		return tween;
	}

	public void Update()
	{
		if (!running)
			return;
		elapsed += Time.deltaTime;
		float t = elapsed - delay;
		if (t < 0f)
			return;
		if (t >= time)
		{
			transform.localScale = to;
			running = false;
			return;
		}
		float p = time > 0f ? t / time : 1f;
		if (isPunch)
		{
			// a shake that fades out: up and down around the original scale
			float s = (float)(Math.Sin(p * Math.PI * 4) * (1 - p));
			transform.localScale = to + punch * s;
		}
		else
		{
			transform.localScale = from + (to - from) * Ease(p);
		}
	}

	float Ease(float p)
	{
		const float c1 = 1.70158f;
		const float c3 = c1 + 1f;
		switch (easeType)
		{
		case "easeOutBack":
			return 1f + c3 * (p - 1f) * (p - 1f) * (p - 1f) + c1 * (p - 1f) * (p - 1f);
		case "easeInBack":
			return c3 * p * p * p - c1 * p * p;
		default:
			return p;
		}
	}
}

public static class iTweenExtensions
{
	public static void PunchScale(this GameObject go, Vector3 amount, float time, float delay)
	{
		Hashtable args = new Hashtable();
		args.Add("amount", amount);
		args.Add("time", time);
		args.Add("delay", delay);
		iTween.PunchScale(go, args);
	}
}
