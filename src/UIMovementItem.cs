using UnityEngine;

/// <summary>
/// A collected item flying to its HUD icon; on arrival the matching UIManager.*Arrived takes it
/// (adds count, or the ammo id's rounds) and returns it to the pool.
/// </summary>
public class UIMovementItem : MonoBehaviour {

	public int count;
	public string id;
	public PickUp.ItemType type;
	public float flyTime = 0.5f;

	float timer;
	bool moving;
	Vector3 start;

	public void StartMove(PickUp.ItemType itemType, int amount, string itemId)
	{
		type = itemType;
		count = amount;
		id = itemId;
		start = transform.position;
		timer = 0f;
		moving = true;
	}

	void Update()
	{
		if (!moving)
		{
			return;
		}
		timer += Time.deltaTime;
		UIManager ui = UIManager.instance;
		// in ItemType order; a health pack flies to the grenade icon, which HealthArrived punches
		GameObject[] icons = { ui.coinIcon, ui.tokenIcon, ui.ammoIcon, ui.grenadeIcon, ui.grenadeIcon, ui.xpIcon, ui.keyIcon };
		transform.position = Vector3.Lerp(start, icons[(int)type].transform.position, timer / flyTime);
		if (timer < flyTime)
		{
			return;
		}
		moving = false;
		switch (type)
		{
			case PickUp.ItemType.coin: ui.CoinArrived(gameObject); break;
			case PickUp.ItemType.token: ui.TokenArrived(gameObject); break;
			case PickUp.ItemType.ammo: ui.AmmoArrived(gameObject); break;
			case PickUp.ItemType.grenade: ui.GrenadeArrived(gameObject); break;
			case PickUp.ItemType.health: ui.HealthArrived(gameObject); break;
			case PickUp.ItemType.xp: ui.XPArrived(gameObject); break;
			case PickUp.ItemType.key: ui.KeyArrived(gameObject); break;
		}
	}
}
