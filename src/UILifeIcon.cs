using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One heart of the lives display; the fill shows a whole or a regrowing life.
/// </summary>
public class UILifeIcon : MonoBehaviour {
	public Image fill;

	public void SetSFillAmount(float amount){
		fill.fillAmount = amount;
	}
}
