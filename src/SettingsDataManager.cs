using UnityEngine;

/// <summary>
/// The music and sound switches, stored in PlayerPrefs ("SettingsMusic", "SettingsSound": 1 on,
/// 0 off; on when never set).
/// </summary>
public class SettingsDataManager : MonoBehaviour
{
	public const string musicKey = "SettingsMusic";
	public const string soundKey = "SettingsSound";

	public bool GetMusicEnable
	{
		get { return PlayerPrefs.GetInt(musicKey, 1) == 1; }
		set { PlayerPrefs.SetInt(musicKey, value ? 1 : 0); PlayerPrefs.Save(); }
	}

	public bool GetSoundEnable
	{
		get { return PlayerPrefs.GetInt(soundKey, 1) == 1; }
		set { PlayerPrefs.SetInt(soundKey, value ? 1 : 0); PlayerPrefs.Save(); }
	}
}
