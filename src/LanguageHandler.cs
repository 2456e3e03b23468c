/*
 * Hands out one LanguageDataManager, added to this object on the first read of data when none was
 * assigned; later reads share it and its loaded texts.
 */
using UnityEngine;

/// <summary>
/// The game's texts by key, through LanguageDataManager.
/// </summary>
public class LanguageHandler : MonoBehaviour
{
	#region Members
	public LanguageDataManager languageDataManager;
	#endregion

	#region Singleton
	public static LanguageHandler get { get { return Singleton<LanguageHandler>.Instance; } }
	#endregion

	public LanguageDataManager data
	{
		get
		{
			// A manager assigned in the scene is kept.
			if (languageDataManager == null)
				languageDataManager = gameObject.AddComponent<LanguageDataManager>();

			return languageDataManager;
		}
	}
}
