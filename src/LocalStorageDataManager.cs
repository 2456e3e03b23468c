using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Keeps LocalStorageData in PlayerPrefs as JSON (key "BGLocalStorage").
/// </summary>
public class LocalStorageDataManager : MonoBehaviour
{
	public const string storageKey = "BGLocalStorage";

	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	public bool Data_GetExist()
	{
		return PlayerPrefs.HasKey(storageKey) && !string.IsNullOrEmpty(PlayerPrefs.GetString(storageKey));
	}

	/// <summary>
	/// The saved data; empty data when nothing (readable) is saved.
	/// </summary>
	public LocalStorageData Data_Get()
	{
		LocalStorageData storageData = null;

		if (Data_GetExist())
		{
			try
			{
				storageData = JsonSerializer.Deserialize<LocalStorageData>(PlayerPrefs.GetString(storageKey), jsonOptions);
			}
			catch (JsonException)
			{
				storageData = null;
			}
		}

		if (storageData == null)
			storageData = new LocalStorageData();
		if (storageData.tutorialData == null)
			storageData.tutorialData = new List<TutorialData>();

		return storageData;
	}

	/// <summary>
	/// Saves the current state: the tutorial's steps as TutorialHandler holds them.
	/// </summary>
	public void Data_Save()
	{
		LocalStorageData storageData = new LocalStorageData();
		storageData.tutorialData = TutorialHandler.get.tutorialsData ?? new List<TutorialData>();

		PlayerPrefs.SetString(storageKey, JsonSerializer.Serialize(storageData, jsonOptions));
		PlayerPrefs.Save();
	}
}
