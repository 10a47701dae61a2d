using UnityEngine;

/// <summary>
/// A weapon token kind (Resources "Tokens/&lt;id&gt;"); its name is the asset's.
/// </summary>
public class TokenInfo : ScriptableObject {
	public Sprite icon;
}
