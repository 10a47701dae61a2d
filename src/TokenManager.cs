using UnityEngine;

/// <summary>
/// Weapon tokens from kills: each kill drops a token pickup with a chance of the level's
/// tokenDrops percent, at most maxTokenDrops in a level.
/// </summary>
public class TokenManager : MonoBehaviour {

	public static TokenManager instance;

	public GameObject tokenPickUp;

	int dropped;

	public void Awake()
	{
		instance = this;
	}

	public void DropToken(Vector3 pos)
	{
		LevelInfo info = GameManager.instance.levelInfo;
		if (dropped >= info.maxTokenDrops || Random.Range(0, 100) >= info.tokenDrops)
		{
			return;
		}
		dropped++;
		PickUp.Drop(tokenPickUp, pos, 1);
	}
}
