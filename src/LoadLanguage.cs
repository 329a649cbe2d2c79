// The game's texts: Resources/language_<xx>.txt, one "KEY;text" a line; a key with no text returns the key.
using UnityEngine;
using System.Collections.Generic;

public static class LoadLanguage
{
	public static string language = string.Empty;
	static Dictionary<string, string> texts;
	static string loaded = string.Empty;

	static string device_language()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Spanish: return "es";
		case SystemLanguage.French: return "fr";
		case SystemLanguage.Italian: return "it";
		case SystemLanguage.German: return "de";
		}
		return "en";
	}

	// The device language, kept as the saved choice.
	public static void init_automatic_language()
	{
		language = device_language();
		PlayerPrefs.SetString("language", language);
		check_language();
	}

	public static void check_language()
	{
		language = PlayerPrefs.GetString("language", string.Empty);
		if (language == string.Empty) language = device_language();
		// The table is rebuilt only when the chosen language differs from the one last loaded, so
		// a changed saved choice takes effect on the next call.
		if (loaded == language) return;
		texts = new Dictionary<string, string>();
		TextAsset asset = (TextAsset)Resources.Load("language_" + language, typeof(TextAsset));
		// With no asset for the language the table stays empty, and every key comes back as
		// itself.
		if (asset)
		{
			foreach (string line in asset.text.Split('\n'))
			{
				int sep = line.IndexOf(';');
				// Lines with no ';' or one at position 0 are skipped, a repeated key keeps its
				// last text, and TrimEnd drops the '\r' of CRLF files: "PLAY;Jugar\r" stores
				// "Jugar" under "PLAY".
				if (sep > 0) texts[line.Substring(0, sep)] = line.Substring(sep + 1).TrimEnd('\r');
			}
		}
		loaded = language;
	}

	public static string gettext(string key)
	{
		if (texts == null) check_language();
		string text;
		if (key != null && texts.TryGetValue(key, out text)) return text;
		return key;
	}
}
