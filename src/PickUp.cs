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
		go.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-3, 3), 5), ForceMode2D.Impulse);
		return p;
	}

	public void StartUp(Vector3 pos)
	{
		transform.position = pos;
		timer = pickUpDelay;
		collected = false;
		GetComponent<Rigidbody2D>().isKinematic = false;
	}

	void Update()
	{
		timer -= Time.deltaTime;
		DestructablePlayerCharacter p = DestructablePlayerCharacter.player;
		if (collected || timer > 0f || p.isDead || Vector3.Distance(p.transform.position, transform.position) > reach)
		{
			return;
		}
		collected = true;
		Rigidbody2D rb = GetComponent<Rigidbody2D>();
		rb.velocity = Vector2.zero;
		rb.isKinematic = true;
		GetComponent<UIMovementItem>().StartMove(type, amount, id);
	}
}
