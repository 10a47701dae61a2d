using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The crate a watched video drops: it falls to the ground below where it is placed (or, with no
/// ground there, appears at the checkpoint) and gives its rewards to the player who reaches it.
/// </summary>
public class AdDropItem : MonoBehaviour {
	public List<RewardItem> rewards = new List<RewardItem>();
	public LayerMask groundLayer;
	public float fallSpeed = 8f;

	float groundY;

	public void Setup(Vector3 pos, Vector3 checkPoint){
		RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.down, 100, groundLayer);
		if(hit){
			transform.position = pos;
			groundY = hit.point.y;
		}
		else{
			transform.position = checkPoint;
			groundY = checkPoint.y;
		}
	}

	void Update(){
		Vector3 p = transform.position;
		p.y = Mathf.Max(p.y - fallSpeed * Time.deltaTime, groundY);
		transform.position = p;
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag != "Player")
			return;

		foreach(RewardItem r in rewards){
			switch(r.item){
				case "xp":
					UIManager.instance.XPArrived(r.amount);
					break;
				case "gold":
					UIManager.instance.CoinArrived(r.amount);
					break;
				case "dake":
					PlayerInfo.instance.AddDake(r.amount, true);
					break;
				case "ammo":
					foreach(Weapon w in UIManager.instance.playerController.weapons){
						if(w.type == Weapon.WeaponType.ranged)
							UIManager.instance.AmmoArrived(r.amount, w.myStats.ammoID);
					}
					break;
			}
		}
		Destroy(gameObject);
	}
}
