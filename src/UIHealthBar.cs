using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pooled health bar kept over an enemy (des) by its owner's FixedUpdate.
/// </summary>
public class UIHealthBar : MonoBehaviour {

	public DestructableAICharacter myUnit;
	public Destructable des;
	public Image fill;
	public float health = 1f;
	public Vector3 offset = new Vector3(0f, 2f, 0f);

	public void SetHealth(float percent)
	{
		health = percent;
		fill.fillAmount = percent;
	}

	public void SetPosiition()
	{
		transform.position = des.transform.position + offset;
	}
}
