using UnityEngine;

/// <summary>
/// XP for a kill: xp scaled by the enemy's difficulty (PlayerInfo.GetDifficulty, 2 = the
/// player's level). With showFX it drops as XP orbs (PickUps of type xp) that fly to the HUD;
/// without, PlayerInfo gets it at once.
/// </summary>
public class XPManager : MonoBehaviour {

	public static XPManager instance;

	public bool showFX = true;
	public GameObject xpOrb;
	public float[] difficultyScale = { 0.25f, 0.5f, 1f, 1.5f, 2f };

	public void Awake()
	{
		instance = this;
	}

	public void AddXPItem(int xp, int difficulty, Vector3 pos)
	{
		int total = Mathf.CeilToInt(xp * difficultyScale[difficulty]);
		if (!showFX)
		{
			PlayerInfo.instance.AddXP(total);
			return;
		}
		int orbs = Mathf.Min(total, Random.Range(3, 5));
		for (int i = 0; i < orbs; i++)
		{
			// the first orbs carry the remainder, so the orbs add up to total
			PickUp.Drop(xpOrb, pos, total / orbs + (i < total % orbs ? 1 : 0));
		}
	}
}
