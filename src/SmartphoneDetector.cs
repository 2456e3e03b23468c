using UnityEngine;

/// <summary>
/// Tells whether the game runs on a phone-sized screen (the newspaper and the roadside shop then
/// show fewer, larger items). The host's screen is not a phone.
/// </summary>
public class SmartphoneDetector : MonoBehaviour
{
	#region Singleton
	public static SmartphoneDetector get { get { return Singleton<SmartphoneDetector>.Instance; } }
	#endregion

	public bool IsSmartphone
	{
		get { return false; }
	}
}
