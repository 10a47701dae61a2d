using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss's health bar; the boss sets healthBar.value as it is hurt.
/// </summary>
public class UIBossHealth : MonoBehaviour {

	public static UIBossHealth instance;

	public Slider healthBar;

	public void Awake()
	{
		instance = this;
	}

	public void SetUp(DesructaleCharacterBoss boss)
	{
		healthBar.gameObject.SetActive(true);
		healthBar.value = boss.myStats.health / boss.myStats.maxHealth;
	}
}
