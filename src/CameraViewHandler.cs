using UnityEngine;

/// <summary>
/// The player's view of the map: it runs the mouse input every frame and pans the main camera by
/// the drag the input reports.
/// </summary>
public class CameraViewHandler : MonoBehaviour
{
	#region Singleton
	public static CameraViewHandler get { get { return Singleton<CameraViewHandler>.Instance; } }
	#endregion

	/// <summary>
	/// The mouse (standalone) input; it calls MainCamera_MoveTouchDelta from its Process.
	/// </summary>
	public InputTouchTypeStandalone inputTouchProvider = new InputTouchTypeStandalone();

	void Update()
	{
		inputTouchProvider.Process();

		// A carried building or character is put down when the button is let go; the next drag
		// pans again.
		if (!Input.GetMouseButton(0))
		{
			CameraHandler.get.onDraggedFromObject = false;
		}
	}

	/// <summary>
	/// Pans the main camera by a touch move of the given screen pixels (current minus previous
	/// position): the map follows the pointer, so the camera moves the other way. Nothing moves
	/// while something is carried or the camera is being sent to an object.
	/// </summary>
	public void MainCamera_MoveTouchDelta(Vector2 touchDelta)
	{
		if (touchDelta.sqrMagnitude <= 0f)
			return;

		CameraHandler cameraHandler = CameraHandler.get;
		if (cameraHandler.onDraggedFromObject || cameraHandler.moveToObject)
			return;

		cameraHandler.CameraMove_ByScreenDelta(-touchDelta);
	}
}
