using UnityEngine;

/// <summary>
/// Hands out pooled health bars (healthBar prefab with a UIHealthBar) for enemies.
/// </summary>
public class UIHealthBarManager : MonoBehaviour {

	public static UIHealthBarManager instance;

	public GameObject healthBar;

	public void Awake()
	{
		instance = this;
	}

	public UIHealthBar GetHealthBar(DestructableAICharacter unit)
	{
		GameObject go = ObjectPool.instance.GetAnObject(healthBar, 5);
		go.transform.SetParent(transform);
		go.SetActive(true);
		UIHealthBar bar = go.GetComponent<UIHealthBar>();
		bar.des = unit;
		bar.SetHealth(unit.myStats.health / unit.myStats.maxHealth);
		bar.SetPosiition();
		return bar;
	}
}
