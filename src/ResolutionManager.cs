using UnityEngine;

/// <summary>
/// Sizes for the screen, in UI units (the UI root makes one unit one screen pixel). Full-screen
/// colliders reach 200 units past each edge, like the stretched backdrops they lie on.
/// </summary>
public static class ResolutionManager
{
	public const int BoxColliderBorder = 200;

	public static int WidthForUI
	{
		get { return Screen.width; }
	}

	public static int HeightForUI
	{
		get { return Screen.height; }
	}

	public static int WidthForBoxCollider
	{
		get { return WidthForUI + 2 * BoxColliderBorder; }
	}

	public static int HeightForBoxCollider
	{
		get { return HeightForUI + 2 * BoxColliderBorder; }
	}

	/// <summary>
	/// A size for the screen's density. The UI is drawn for the density of the host's screen, so
	/// the size stays as it is.
	/// </summary>
	public static float DPIByValueFloat(float value)
	{
		return value;
	}
}
