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
	public Dictionary<string, string> texts = new Dictionary<string, string>();

	void Awake(){
		if(instance && instance != this){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		LoadLanguage();
	}

	public void LoadLanguage(){
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Language", language + ".json");
		if(File.Exists(path)){
			texts = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
		}
	}

	/// <summary>
	/// The text for key, or the key itself when the language has none.
	/// </summary>
	public string GetText(string key){
		string text;
		if(texts.TryGetValue(key, out text)){
			return text;
		}
		return key;
	}
}
