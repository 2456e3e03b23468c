using UnityEngine;
using System.Collections;

/// <summary>
/// The fixed objects of the scene and the names the game gives to the objects it builds. On its
/// first use it finds or builds: the UI root (UIRoot, which scales it so that one UI unit is one
/// screen pixel, and its root UIPanel) with the UI camera (Camera + UICamera) under it, and the
/// "Map" root with the parents of the world effects and of the couriers, and the water. The
/// screens themselves are found or created by their singletons.
/// </summary>
public class GameObjectHandler : MonoBehaviour
{
	#region Singleton
	public static GameObjectHandler get { get { return Singleton<GameObjectHandler>.Instance; } }
	#endregion

	// The engine's UI layer, and the names of the objects the scene is built from.
	private const int uiLayer = 5;
	private const string uiRootObjectName = "UI Root";
	private const string uiCameraObjectName = "Camera";
	private const string mapObjectName = "Map";
	private const string vfxObjectParentName = "VFX";
	private const string characterCourierObjectsParentName = "Characters";
	private const string waterObjectName = "vfx_water_target";

	// Names of the child objects every building makes for its model and for its goods.
	public string buildingObjectParent = "building_object_parent";
	public string buildingObjectInventoryParent = "building_object_inventory_parent";

	// The dimming backdrop that the windows build behind themselves: its panel, its sprite object
	// and the sprite it shows.
	public string uiDarkBackgroundPanelName = "ui_dark_background_panel";
	public string uiDarkBackgroundName = "ui_dark_background";
	public string uiDarkBackgroundSpriteName = "ui_dark_background_sprite";

	// The friends list item (a pool prefab) and the children the friends code looks up in it.
	public string uiFriendsItemName = "ui_friends_item";
	public string uiFriendsItemWindowSpriteObjectName = "ui_friends_window_sprite";
	public string uiFriendsItemAvatarSpriteObjectName = "ui_friends_avatar_texture";
	public string uiFriendsItemXpLabelObjectName = "ui_friends_xp_label";
	public string uiFriendsItemUserNameLabelObjectName = "ui_friends_user_name_label";

	// Private, so that the scene stand-in does not fill them with placeholders before Awake.
	private GameObject uiRootObject;
	private UIRoot uiRootComponent;
	private GameObject uiCameraObject;
	private GameObject mapObject;
	private GameObject vfxObjectParent;
	private GameObject courierObjectsParent;

	#region Accessors
	public GameObject UIRootObject { get { Build(); return uiRootObject; } }

	public UIRoot uiRoot { get { Build(); return uiRootComponent; } }

	/// <summary>
	/// The UI camera's object: a Camera and the UI toolkit's UICamera.
	/// </summary>
	public GameObject UICameraObject { get { Build(); return uiCameraObject; } }

	public GameObject VFXObjectParent { get { Build(); return vfxObjectParent; } }

	public GameObject characterCourierObjectsParent { get { Build(); return courierObjectsParent; } }

	/// <summary>
	/// The experience icon of the level display, where earned experience flies to.
	/// </summary>
	public GameObject uiXpSpriteObject { get { return UILevel.get.uiExpirienceSprite.gameObject; } }
	#endregion

	void Awake()
	{
		Build();
	}

	/// <summary>
	/// Finds or builds the fixed objects; does nothing once they exist.
	/// </summary>
	private void Build()
	{
		if (uiRootObject != null && mapObject != null)
			return;

		// UI root: an existing one (the scene's) is kept.
		if (uiRootObject == null)
		{
			uiRootComponent = Object.FindObjectOfType<UIRoot>();
			if (uiRootComponent == null)
			{
				GameObject rootObject = new GameObject(uiRootObjectName);
				rootObject.layer = uiLayer;
				uiRootComponent = rootObject.AddComponent<UIRoot>();
				rootObject.AddComponent<UIPanel>();
			}
			uiRootObject = uiRootComponent.gameObject;

			UICamera uiCameraComponent = uiRootObject.GetComponentInChildren<UICamera>();
			if (uiCameraComponent == null)
			{
				uiCameraObject = new GameObject(uiCameraObjectName);
				uiCameraObject.layer = uiLayer;
				uiCameraObject.transform.SetParent(uiRootObject.transform, false);
				Camera uiCamera = uiCameraObject.AddComponent<Camera>();
				uiCamera.orthographic = true;
				uiCamera.orthographicSize = 1f;
				uiCameraObject.AddComponent<UICamera>();
			}
			else
			{
				uiCameraObject = uiCameraComponent.gameObject;
			}
		}

		// Map root and the world parents under it.
		if (mapObject == null)
		{
			mapObject = GameObject.Find(mapObjectName);
			if (mapObject == null)
			{
				mapObject = new GameObject(mapObjectName);
			}
			vfxObjectParent = ChildOf(mapObject, vfxObjectParentName);
			courierObjectsParent = ChildOf(mapObject, characterCourierObjectsParentName);
			// The water around the farm, which a tap splashes (the target of the effects data).
			ChildOf(mapObject, waterObjectName);
		}
	}

	private GameObject ChildOf(GameObject parent, string childName)
	{
		Transform child = parent.transform.Find(childName);
		if (child != null)
			return child.gameObject;

		return GOM.CreateObjectLocal(parent, Vector3.zero, Vector3.one, childName);
	}

	/// <summary>
	/// Destroys the object after the given seconds (an effect that has played out).
	/// </summary>
	public void DestroyAfterTime(GameObject target, float seconds)
	{
		StartCoroutine(DestroyAfterTime_Coroutine(target, seconds));
	}

	private IEnumerator DestroyAfterTime_Coroutine(GameObject target, float seconds)
	{
		yield return new WaitForSeconds(seconds);

		if (target != null)
			Destroy(target);
	}
}
