using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The two cameras and the camera moves that the game asks for. The main camera (tagged
/// "MainCamera", orthographic) looks straight down on the map, which lies on the x/z plane; the
/// UI camera is the one under the UI root. The current touch and the hovered object are the UI
/// toolkit's (UICamera).
/// </summary>
public class CameraHandler : MonoBehaviour
{
	#region Singleton
	public static CameraHandler get { get { return Singleton<CameraHandler>.Instance; } }
	#endregion

	private const string mainCameraObjectName = "Main Camera";
	public float cameraHeight = 50f;
	public float zoomDefault = 7f;
	// The smallest orthographic size (the closest view); a double tap on a building zooms in to it.
	public float zoomMin = 4f;
	public float moveTime = 0.5f;

	// The map area that the centre of the view may not leave (world x and z).
	public Vector2 mapAreaMin = new Vector2(-20f, -20f);
	public Vector2 mapAreaMax = new Vector2(20f, 20f);

	// True while the camera is sent to an object (a menu opened on a building, the tutorial
	// arrow); the player's pan is ignored until the move ends.
	public bool moveToObject;
	public bool moveToArrow;
	// True while a building or a character is carried; the player's drag then does not pan.
	public bool onDraggedFromObject;
	// Id of the running camera tween (move or zoom), to kill it.
	public string cameraAnimationMoveID;

	private Camera mainCameraComponent;

	#region Accessors
	public Camera mainCamera
	{
		get
		{
			if (mainCameraComponent == null)
			{
				mainCameraComponent = Camera.main;

				if (mainCameraComponent == null)
				{
					mainCameraComponent = CreateMainCamera();
				}
			}

			return mainCameraComponent;
		}
	}

	public Camera uiCamera { get { return GameObjectHandler.get.UICameraObject.GetComponent<Camera>(); } }

	public UICamera.MouseOrTouch currentTouch { get { return UICamera.currentTouch; } }

	public GameObject hoveredObject { get { return UICamera.hoveredObject; } }
	#endregion

	void Awake()
	{
		// The main camera exists from the start, like the scene's.
		if (Camera.main == null)
		{
			mainCameraComponent = CreateMainCamera();
		}
	}

	private Camera CreateMainCamera()
	{
		GameObject cameraObject = new GameObject(mainCameraObjectName);
		cameraObject.tag = "MainCamera";
		Camera cameraComponent = cameraObject.AddComponent<Camera>();
		cameraComponent.orthographic = true;
		cameraComponent.orthographicSize = zoomDefault;
		cameraObject.transform.position = new Vector3(0f, cameraHeight, 0f);
		// Looking straight down: screen right is world +x, screen up is world +z.
		cameraObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		return cameraComponent;
	}

	/// <summary>
	/// Sends the camera to look at the world point (the tutorial's target).
	/// </summary>
	public void CameraMove_ByPosition(Vector3 targetPosition)
	{
		MoveTo(CameraPositionFor(targetPosition, ScreenCenter()));
	}

	/// <summary>
	/// Sends the camera so that the world point comes under the panel (a menu opened on a
	/// building is put in the middle of the screen and the building is brought under it).
	/// </summary>
	public void CameraRepositionToPoint(Vector3 targetPosition, GameObject panel)
	{
		MoveTo(CameraPositionFor(targetPosition, PanelScreenPosition(panel)));
	}

	/// <summary>
	/// Keeps the world point under the panel at once (called on every step of a zoom).
	/// </summary>
	public void UpdateCameraPosition(Vector3 targetPosition, GameObject panel)
	{
		mainCamera.transform.position = CameraPositionFor(targetPosition, PanelScreenPosition(panel));
	}

	/// <summary>
	/// Moves the camera by the world offset that the screen pixels stand for, kept inside the map
	/// area.
	/// </summary>
	public void CameraMove_ByScreenDelta(Vector2 screenDelta)
	{
		mainCamera.transform.position = ClampToMap(mainCamera.transform.position + ScreenDeltaToWorld(screenDelta));
	}

	/// <summary>
	/// The world offset that a move of the given screen pixels stands for.
	/// </summary>
	private Vector3 ScreenDeltaToWorld(Vector2 screenDelta)
	{
		Vector3 center = ScreenCenter();
		return mainCamera.ScreenToWorldPoint(center + (Vector3)screenDelta) - mainCamera.ScreenToWorldPoint(center);
	}

	private void MoveTo(Vector3 cameraPosition)
	{
		GOM.HTIDKill(cameraAnimationMoveID);
		cameraAnimationMoveID = GOM.RandomString();

		HOTween.To(mainCamera.transform, moveTime, new TweenParms()
			.Prop("position", cameraPosition)
			.Ease(EaseType.EaseInOutCubic)
			.Id(cameraAnimationMoveID)
			.OnComplete(MoveTo_Complete));
	}

	private void MoveTo_Complete()
	{
		moveToObject = false;
		moveToArrow = false;
	}

	/// <summary>
	/// The camera position that shows the world point at the screen point.
	/// </summary>
	private Vector3 CameraPositionFor(Vector3 targetPosition, Vector3 screenPosition)
	{
		Vector3 shownNow = mainCamera.WorldToScreenPoint(targetPosition);
		Vector2 screenDelta = new Vector2(screenPosition.x - shownNow.x, screenPosition.y - shownNow.y);
		return ClampToMap(mainCamera.transform.position - ScreenDeltaToWorld(screenDelta));
	}

	private Vector3 PanelScreenPosition(GameObject panel)
	{
		if (panel == null)
			return ScreenCenter();

		Vector3 screenPosition = uiCamera.WorldToScreenPoint(panel.transform.position);
		return new Vector3(screenPosition.x, screenPosition.y, 0f);
	}

	private Vector3 ScreenCenter()
	{
		return new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
	}

	private Vector3 ClampToMap(Vector3 position)
	{
		position.x = Mathf.Clamp(position.x, mapAreaMin.x, mapAreaMax.x);
		position.z = Mathf.Clamp(position.z, mapAreaMin.y, mapAreaMax.y);
		return position;
	}
}
