using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What a character can see: the Destructables of another team within range (0 sees all).
/// </summary>
public class TargetManager : MonoBehaviour {

	public Destructable owner;
	public float range;
	public List<Destructable> targets = new List<Destructable>();

	public Destructable GetClosestTarget()
	{
		targets.Clear();
		Destructable closest = null;
		float best = float.MaxValue;
		foreach (Destructable d in FindObjectsOfType<Destructable>())
		{
			if (d.team == owner.team || d.isDead || !CanSee(d.transform))
			{
				continue;
			}
			targets.Add(d);
			float dis = Vector3.Distance(d.transform.position, transform.position);
			if (dis < best)
			{
				best = dis;
				closest = d;
			}
		}
		return closest;
	}

	public bool CanSee(Transform t)
	{
		return t && (range <= 0f || Vector3.Distance(t.position, transform.position) <= range);
	}

	public void Died(Destructable d)
	{
		targets.Remove(d);
	}

	public void ShutDown()
	{
		targets.Clear();
	}
}
