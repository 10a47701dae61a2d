using UnityEngine;

/// <summary>
/// A pooled shot. Fired() sends it along its facing (its right) at myStats.speed; the first
/// Destructable of another team (team, the shooter's) it touches takes myStats.damage; after
/// that, or after myStats.range, it goes back to the pool.
/// </summary>
public class Projectile : MonoBehaviour {

	public ProjectileStats myStats = new ProjectileStats();
	public int team;
	public bool critical;

	bool flying;
	float travelled;
	Vector3 direction;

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
		ObjectPool.instance.ReturnAnObject(gameObject);
	}
}
