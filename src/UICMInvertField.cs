using UnityEngine;

/// <summary>
/// The mirror button shown over a placed field while it is moved. A tap mirrors the field. The
/// button stays over the field until another screen closes it.
/// </summary>
public class UICMInvertField : MonoBehaviour, IUIProvider
{
	public GameObject panel;

	public bool uiResizableByScreenSize;

	[System.NonSerialized] public BuildingTypeField buildingType;

	private GameObject invertButton;

	public static UICMInvertField get
	{
		get { return Singleton<UICMInvertField>.Instance; }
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

	/// <summary>
	/// The panel holds one button that calls UI_Invert on this object when tapped.
	/// </summary>
	private void UI_DoBuild()
	{
		// (A lookup by name would not do: on the scene's blank panel it makes a blank child.)
		if (invertButton != null)
		{
			return;
		}

		if (panel == null)
		{
			panel = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, "panel");
		}

		invertButton = GOM.CreateObjectLocal(panel, new Vector3(0f, 150f, 0f), Vector3.one, "ui_cm_invert_button");
		invertButton.AddComponent<UI2DSprite>();
		invertButton.AddComponent<BoxCollider>().size = new Vector3(100, 100, 3);

		UIButtonSendParameters invertParameter = new UIButtonSendParameters();
		invertParameter.Event = UIButtonSendEvents.CALL_METHOD;
		invertParameter.TargetGameObject = gameObject;
		invertParameter.CallMethod = "UI_Invert";
		invertButton.AddComponent<UIButtonSend>().parameters = new UIButtonSendParameters[] { invertParameter };

		panel.SetActive(false);
	}

	public void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_Invert(buildingType);
		}
	}

	public void UI_DoVisible_Invert(BuildingTypeField _buildingType)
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
	/// Puts the button over the field's screen position.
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

	public void UI_Invert()
	{
		if (buildingType != null)
		{
			buildingType.GI_Do_Invert();
		}
	}
}
