using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data asset with the game's texts in one language: texts[i] is the text of keys[i].
/// </summary>
public class LanguageInfo : ScriptableObject
{
	public List<string> keys = new List<string>();
	public List<string> texts = new List<string>();
}
