using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts by key from the language data file (StaticData.GAME_LANGUAGE_DATA_FILE_NAME, rows of
/// LanguageTypeData), read on the first request.
/// </summary>
public class LanguageDataManager : MonoBehaviour
{
	private Dictionary<string, string> texts;

	/// <summary>
	/// The text of the key; a key the file does not hold is given back as it is.
	/// </summary>
	public string GetText(string key)
	{
		if (string.IsNullOrEmpty(key))
			return string.Empty;

		if (texts == null)
			Load();

		string text;
		if (texts.TryGetValue(key, out text))
			return text;

		return key;
	}

	private void Load()
	{
		texts = new Dictionary<string, string>();

		List<LanguageTypeData> rows = new XMLManager<LanguageTypeData>().Load(StaticData.GAME_LANGUAGE_DATA_FILE_NAME);
		for (int i = 0; i < rows.Count; i++)
		{
			if (!string.IsNullOrEmpty(rows[i].ID))
				texts[rows[i].ID] = rows[i].Text ?? string.Empty;
		}
	}
}
