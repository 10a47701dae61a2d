using UnityEngine;

/// <summary>
/// Damage numbers: a pooled TextPopup (damagePopup, or critPopup for a critical hit) shown at a
/// world point.
/// </summary>
public class UICombatText : MonoBehaviour {

	public static UICombatText instance;

	public enum PopUpTypes
	{
		damage,
		critDamage
	}
	public GameObject damagePopup;
	public GameObject critPopup;

	public void Awake()
	{
		instance = this;
	}

	public void ShowText(PopUpTypes type, Vector3 worldPos, string text)
	{
		GameObject prefab = type == PopUpTypes.critDamage ? critPopup : damagePopup;
		GameObject go = ObjectPool.instance.GetAnObject(prefab, 10);
		go.transform.SetParent(transform);
		go.transform.position = worldPos;
		go.SetActive(true);
		go.GetComponent<TextPopup>().SetUp(text);
	}

	public string SetNumber(float number)
	{
		return Mathf.RoundToInt(number).ToString();
	}
}
