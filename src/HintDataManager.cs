using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Picks the loading screen's hints from the hint data file (StaticData.GAME_HINT_DATA_FILE_NAME,
/// rows of HintTypeData whose ID is a language key).
/// </summary>
public class HintDataManager : MonoBehaviour
{
	private List<string> hints;
	private int lastHint = -1;

	/// <summary>
	/// Picks a hint (another one than the last, when there are several) and hands its language key
	/// to the method on the next frame; nothing is handed when the file holds no hint.
	/// </summary>
	public void GetHintAndReturnMethodStart(Action<string> returnMethod)
	{
		if (hints == null)
			Load();

		if (hints.Count == 0 || returnMethod == null)
			return;

		int hint = UnityEngine.Random.Range(0, hints.Count);
		if (hints.Count > 1 && hint == lastHint)
			hint = (hint + 1) % hints.Count;

		lastHint = hint;
		StartCoroutine(ReturnHint(returnMethod, hints[hint]));
	}

	private IEnumerator ReturnHint(Action<string> returnMethod, string hintKey)
	{
		yield return null;

		returnMethod(hintKey);
	}

	private void Load()
	{
		hints = new List<string>();

		List<HintTypeData> rows = new XMLManager<HintTypeData>().Load(StaticData.GAME_HINT_DATA_FILE_NAME);
		for (int i = 0; i < rows.Count; i++)
		{
			if (!string.IsNullOrEmpty(rows[i].ID))
				hints.Add(rows[i].ID);
		}
	}
}
