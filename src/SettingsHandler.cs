using UnityEngine;

/// <summary>
/// The player's settings (music and sound switches), kept through SettingsDataManager.
/// </summary>
public class SettingsHandler : MonoBehaviour
{
	#region Members
	public SettingsDataManager settingsDataManager;
	#endregion

	#region Singleton
	public static SettingsHandler get { get { return Singleton<SettingsHandler>.Instance; } }
	#endregion

	public SettingsDataManager data
	{
		get
		{
			if (settingsDataManager == null)
				settingsDataManager = gameObject.AddComponent<SettingsDataManager>();

			return settingsDataManager;
		}
	}
}
