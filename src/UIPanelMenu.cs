using UnityEngine;

/// <summary>
/// A screen whose parts lie under one panel. Parts it makes itself it builds there (UI_Build), once,
/// on Awake or on the first UI_DoInit, which also registers it with UIHanlder (unless UI_Listed says
/// no) and runs UI_OnInit. The panel stays closed until the screen shows it.
/// </summary>
public abstract class UIPanelMenu : MonoBehaviour, IUIProvider
{
	public GameObject panel;

	private bool built;

	public bool inited { get; set; }

	public bool visible { get; set; }

	public bool resizable { get; set; }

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
			if (UI_Listed)
			{
				UIHanlder.get.UI_Add(this);
			}
			UI_OnInit();
			inited = true;
		}
	}

	private void UI_DoBuild()
	{
		if (built)
		{
			return;
		}
		built = true;

		if (panel == null)
		{
			panel = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, "panel");
		}

		UI_Build();

		panel.SetActive(false);
	}

	/// <summary>
	/// Makes the screen's parts under the panel.
	/// </summary>
	protected virtual void UI_Build()
	{
	}

	/// <summary>
	/// False for a screen kept out of UIHanlder's list, so that the others do not close it.
	/// </summary>
	protected virtual bool UI_Listed
	{
		get { return true; }
	}

	/// <summary>
	/// What the screen sets up on the first UI_DoInit (its buttons).
	/// </summary>
	protected virtual void UI_OnInit()
	{
	}

	public abstract void UI_DoVisible();

	/// <summary>
	/// A screen not shown yet closes the others (unless closeOthers is false: it opens over them) and
	/// reports itself shown; the caller shows the panel.
	/// </summary>
	protected void UI_Register_Visible(bool closeOthers = true)
	{
		if (!visible)
		{
			if (closeOthers)
			{
				UIHanlder.get.UI_Close_BesidesThis(this);
			}
			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
		}
	}

	public virtual void UI_DoHide()
	{
		if (visible)
		{
			UI_OnHide();
			panel.SetActive(false);
			visible = false;
			UIHanlder.get.UI_Hided(this);
		}
	}

	/// <summary>
	/// What the screen clears when it hides.
	/// </summary>
	protected virtual void UI_OnHide()
	{
	}

	public virtual void UI_DoUpdate()
	{
	}

	/// <summary>
	/// A button under the panel that calls the named method of this object when tapped.
	/// </summary>
	protected GameObject UI_Button_Create(string buttonName, Vector3 localPosition, Vector3 size, string callMethod)
	{
		GameObject button = GOM.CreateObjectLocal(panel, localPosition, Vector3.one, buttonName);
		button.AddComponent<UI2DSprite>();
		button.AddComponent<BoxCollider>().size = size;
		UIScreenPrefabs.Button(button, gameObject, callMethod);
		return button;
	}
}
