using UnityEngine;

/// <summary>
/// A pooled shot. Fired() sends it along its facing (its right) at myStats.speed; the first
/// Destructable of another team it touches takes myStats.damage; after that, or after
/// myStats.range, it goes back to the pool. team is the shooter's: the prefab's value, unless
/// the shooter sets it (the player does), and it goes back to the prefab's value in the pool.
/// </summary>
public class Projectile : MonoBehaviour {

	public ProjectileStats myStats = new ProjectileStats();
	public int team;
	public bool critical;

	int prefabTeam;
	bool flying;
	float travelled;
	Vector3 direction;

	void Awake()
	{
		prefabTeam = team;
	}

	public void Fired()
	{
		float z = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
		direction = new Vector3(Mathf.Cos(z), Mathf.Sin(z), 0f);
		travelled = 0f;
		flying = true;
	}

	void Update()
	{
		if (!flying)
		{
			return;
		}
		float step = myStats.speed * Time.deltaTime;
		transform.position += direction * step;
		travelled += step;
		if (travelled >= myStats.range)
		{
			Done();
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		Destructable d = other.GetComponent<Destructable>();
		if (!flying || !d || d.team == team || d.isDead)
		{
			return;
		}
		d.TakeDamage(myStats.damage, critical);
		Done();
	}

	void Done()
	{
		flying = false;
		critical = false;
		team = prefabTeam;
		ObjectPool.instance.ReturnAnObject(gameObject);
	}
}
