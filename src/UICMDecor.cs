using UnityEngine;

/// <summary>
/// The menu over a placed decor while it is moved: a button that sends the decor back to the store
/// and a mirror button, which the decor shows only where its flipped footprint fits.
/// </summary>
public class UICMDecor : MonoBehaviour, IUIProvider
{
	public GameObject panel;

	public bool uiResizableByScreenSize;

	[System.NonSerialized] public BuildingTypeDecor buildingType;

	private GameObject uiInvertButton;

	public static UICMDecor get
	{
		get { return Singleton<UICMDecor>.Instance; }
	}

	public bool inited { get; set; }

	public bool visible { get; set; }

	public bool resizable
	{
		get { return uiResizableByScreenSize; }
		set { uiResizableByScreenSize = value; }
	}

	public string name
	{
		get { return transform.name; }
		set { transform.name = value; }
	}

	void Awake()
	{
		UI_DoBuild();
	}

	public void UI_DoInit()
	{
		if (!inited)
		{
			UI_DoBuild();
			UIHanlder.get.UI_Add(this);
			inited = true;
		}
	}

	private void UI_DoBuild()
	{
		if (uiInvertButton != null)
		{
			return;
		}

		if (panel == null)
		{
			panel = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, "panel");
		}

		uiInvertButton = UI_Button_Create("ui_cm_decor_invert_button", new Vector3(-60f, 150f, 0f), "UI_Invert");
		UI_Button_Create("ui_cm_decor_store_button", new Vector3(60f, 150f, 0f), "UI_ReturnToStore");

		panel.SetActive(false);
	}

	/// <summary>
	/// A button under the panel that calls the named method of this object when tapped.
	/// </summary>
	private GameObject UI_Button_Create(string buttonName, Vector3 localPosition, string callMethod)
	{
		GameObject button = GOM.CreateObjectLocal(panel, localPosition, Vector3.one, buttonName);
		button.AddComponent<UI2DSprite>();
		button.AddComponent<BoxCollider>().size = new Vector3(100, 100, 3);

		UIButtonSendParameters parameter = new UIButtonSendParameters();
		parameter.Event = UIButtonSendEvents.CALL_METHOD;
		parameter.TargetGameObject = gameObject;
		parameter.CallMethod = callMethod;
		button.AddComponent<UIButtonSend>().parameters = new UIButtonSendParameters[] { parameter };

		return button;
	}

	public void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_Decor(buildingType);
		}
	}

	public void UI_DoVisible_Decor(BuildingTypeDecor _buildingType)
	{
		UI_DoInit();

		buildingType = _buildingType;

		if (!visible)
		{
			UIHanlder.get.UI_Close_BesidesThis(this);
			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
		}

		panel.SetActive(true);
		UI_SetPosition();
	}

	public void UI_DoHide()
	{
		if (visible)
		{
			panel.SetActive(false);
			visible = false;
			UIHanlder.get.UI_Hided(this);
		}
	}

	public void UI_DoHide_Animation()
	{
		UI_DoHide();
	}

	public void UI_Invert_DoVisible_Animation()
	{
		UI_DoInit();
		uiInvertButton.SetActive(true);
	}

	public void UI_Invert_DoHide_Animation()
	{
		UI_DoInit();
		uiInvertButton.SetActive(false);
	}

	public void UI_DoUpdate()
	{
		if (visible)
		{
			UI_SetPosition();
		}
	}

	public void UI_DoResizeByScreenSize()
	{
	}

	/// <summary>
	/// Puts the buttons over the decor's screen position.
	/// </summary>
	public void UI_SetPosition()
	{
		if (buildingType == null)
		{
			return;
		}

		Vector3 buildingPosition = CameraHandler.get.uiCamera.ScreenToWorldPoint(CameraHandler.get.mainCamera.WorldToScreenPoint(buildingType.buildingRoot.transform.position));
		panel.transform.position = new Vector3(buildingPosition.x, buildingPosition.y, 0f);
	}

	/// <summary>
	/// Mirrors the decor; the mirror button stays only while the footprint can flip back here.
	/// </summary>
	public void UI_Invert()
	{
		if (buildingType != null)
		{
			buildingType.GI_Do_Invert();
			uiInvertButton.SetActive(buildingType.canInvert());
		}
	}

	/// <summary>
	/// Puts the decor back into the store (it can be placed again for free) and closes the menu.
	/// </summary>
	public void UI_ReturnToStore()
	{
		if (buildingType != null)
		{
			buildingType.ReturnToStore();
			buildingType = null;
		}
		UI_DoHide();
	}
}
