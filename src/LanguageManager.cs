using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// The game's texts in the chosen language, read from Resources/Language/&lt;language&gt;.json
/// (key -> text). Kept across scenes.
/// </summary>
public class LanguageManager : MonoBehaviour {
	public static LanguageManager instance;

	public string language = "English";

	Dictionary<string, string> texts;

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);

		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Language", language + ".json");
		texts = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
	}

	public string GetText(string key){
		return texts[key];
	}
}
