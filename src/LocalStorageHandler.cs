using UnityEngine;

/// <summary>
/// What the game keeps on the device between sessions (the tutorial's progress), through
/// LocalStorageDataManager.
/// </summary>
public class LocalStorageHandler : MonoBehaviour
{
	#region Members
	public LocalStorageDataManager localStorageDataManager;
	#endregion

	#region Singleton
	public static LocalStorageHandler get { get { return Singleton<LocalStorageHandler>.Instance; } }
	#endregion

	public LocalStorageDataManager data
	{
		get
		{
			if (localStorageDataManager == null)
				localStorageDataManager = gameObject.AddComponent<LocalStorageDataManager>();

			return localStorageDataManager;
		}
	}
}
