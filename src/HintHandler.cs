/*
 * Hands out one HintDataManager, added to this object on the first read of data when none was
 * assigned, so every later read shares it.
 */
using UnityEngine;

/// <summary>
/// The loading screen's hints, through HintDataManager.
/// </summary>
public class HintHandler : MonoBehaviour
{
	#region Members
	public HintDataManager hintDataManager;
	#endregion

	#region Singleton
	public static HintHandler get { get { return Singleton<HintHandler>.Instance; } }
	#endregion

	public HintDataManager data
	{
		get
		{
			// A manager assigned in the scene is kept.
			if (hintDataManager == null)
				hintDataManager = gameObject.AddComponent<HintDataManager>();

			return hintDataManager;
		}
	}
}
