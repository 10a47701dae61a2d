using UnityEngine;

/// <summary>
/// A thrown grenade: once it lands (or after fuse seconds) it damages every Destructable of
/// another team within myStats.explosiveRange, then removes itself.
/// </summary>
public class Grenade : MonoBehaviour {

	public WeaponStats myStats = new WeaponStats();
	public int team;
	public float fuse = 3f;

	float timer;
	float lastY;
	bool falling;

	void Start()
	{
		lastY = transform.position.y;
	}

	void Update()
	{
		timer += Time.deltaTime;
		float y = transform.position.y;
		if ((falling && y >= lastY - 0.0001f) || timer >= fuse)
		{
			Explode();
			return;
		}
		falling |= y < lastY - 0.0001f;
		lastY = y;
	}

	public void Explode()
	{
		enabled = false;
		foreach (Destructable d in FindObjectsOfType<Destructable>())
		{
			if (d.team != team && Vector3.Distance(d.transform.position, transform.position) <= myStats.explosiveRange)
			{
				d.TakeDamage(myStats.damage, false);
			}
		}
		if (EffectManager.instance && EffectManager.instance.effectChoices.ContainsKey(EffectManager.EffectType.Break))
		{
			EffectManager.instance.PlayParticle(EffectManager.EffectType.Break, transform.position);
		}
		Destroy(gameObject);
	}
}
