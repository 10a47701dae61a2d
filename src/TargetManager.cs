using UnityEngine;

/// <summary>
/// What a character can see: the Destructables of another team within range. It looks anew on
/// every call, so nothing is kept for Died or ShutDown to forget.
/// </summary>
public class TargetManager : MonoBehaviour {

	public Destructable owner;
	public float range;

	public Destructable GetClosestTarget()
	{
		Destructable closest = null;
		float best = float.MaxValue;
		foreach (Destructable d in FindObjectsOfType<Destructable>())
		{
			if (d.team == owner.team || d.isDead || !CanSee(d.transform))
			{
				continue;
			}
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
		return Vector3.Distance(t.position, transform.position) <= range;
	}

	public void Died(Destructable d)
	{
	}

	public void ShutDown()
	{
	}
}
