using UnityEngine;

/// <summary>
/// A dropped item (coin, token, ammo, grenade, health pack, XP orb or key) from a pool. Once the
/// player comes within reach it flies to the HUD as a UIMovementItem (on the same object), whose
/// arrival hands it to UIManager.
/// </summary>
public class PickUp : MonoBehaviour {

	public enum ItemType
	{
		coin,
		token,
		ammo,
		grenade,
		health,
		xp,
		key
	}
	public ItemType type;
	public int amount = 1;
	public string id;
	public float reach = 1f;
	public float pickUpDelay = 0.5f;

	float timer;
	bool collected;

	/// <summary>
	/// Takes a copy of prefab from the pool, placed at pos and tossed up.
	/// </summary>
	public static PickUp Drop(GameObject prefab, Vector3 pos, int amount)
	{
		GameObject go = ObjectPool.instance.GetAnObject(prefab, 10, pos);
		go.SetActive(true);
		PickUp p = go.GetComponent<PickUp>();
		p.StartUp(pos);
		p.amount = amount;
		Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
		if (rb)
		{
			rb.AddForce(new Vector2(Random.Range(-3, 3), 5), ForceMode2D.Impulse);
		}
		return p;
	}

	public void StartUp(Vector3 pos)
	{
		transform.position = pos;
		timer = pickUpDelay;
		collected = false;
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		if (rb)
		{
			rb.isKinematic = false;
		}
	}

	void Update()
	{
		timer -= Time.deltaTime;
		DestructablePlayerCharacter p = DestructablePlayerCharacter.player;
		if (collected || timer > 0f || !p || p.isDead || Vector3.Distance(p.transform.position, transform.position) > reach)
		{
			return;
		}
		collected = true;
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		if (rb)
		{
			rb.velocity = Vector2.zero;
			rb.isKinematic = true;
		}
		UIMovementItem item = GetComponent<UIMovementItem>();
		if (!item)
		{
			item = gameObject.AddComponent<UIMovementItem>();
		}
		item.StartMove(type, amount, id);
	}
}
