using UnityEngine;

/// <summary>
/// The game's texts in the chosen language, from the data asset Resources "Language/&lt;language&gt;".
/// Kept across scenes.
/// </summary>
public class LanguageManager : MonoBehaviour {
	public static LanguageManager instance;

	public string language = "English";

	LanguageInfo languageInfo;

	void Awake(){
		instance = this;
		DontDestroyOnLoad(gameObject);

		languageInfo = Resources.Load("Language/" + language) as LanguageInfo;
	}

	public string GetText(string key){
		return languageInfo.texts[languageInfo.keys.IndexOf(key)];
	}
}
