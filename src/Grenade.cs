using UnityEngine;

/// <summary>
/// A thrown grenade: once it lands it damages every Destructable of another team within
/// myStats.explosiveRange, then removes itself.
/// </summary>
public class Grenade : MonoBehaviour {

	public WeaponStats myStats = new WeaponStats();
	public int team;

	float lastY;
	bool falling;

	void Start()
	{
		lastY = transform.position.y;
	}

	void Update()
	{
		float y = transform.position.y;
		if (falling && y >= lastY - 0.0001f)
		{
			Explode();
			return;
		}
		falling |= y < lastY - 0.0001f;
		lastY = y;
	}

	void Explode()
	{
		foreach (Destructable d in FindObjectsOfType<Destructable>())
		{
			if (d.team != team && Vector3.Distance(d.transform.position, transform.position) <= myStats.explosiveRange)
			{
				d.TakeDamage(myStats.damage, false);
			}
		}
		EffectManager.instance.PlayParticle(EffectManager.EffectType.Break, transform.position);
		Destroy(gameObject);
	}
}
