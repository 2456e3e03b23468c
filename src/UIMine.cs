using UnityEngine;

/// <summary>
/// The window of the unbuilt mine: its name and the gold it costs to repair. Paying starts the
/// mine's construction timer and tells the server; without enough gold the player is offered the
/// missing gold first.
/// </summary>
public class UIMine : MonoBehaviour, IUIProvider
{
	public GameObject panel;

	public bool uiResizableByScreenSize;

	/// <summary>
	/// Name of the mine building, set by the mine before it opens this window.
	/// </summary>
	public string specialName;

	/// <summary>
	/// Gold price of the repair, set by the mine before it opens this window.
	/// </summary>
	public int buildingCost;

	private UILabel uiMineNameLabel;
	private UILabel uiMineCostLabel;

	public static UIMine get
	{
		get { return Singleton<UIMine>.Instance; }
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
		if (uiMineNameLabel != null)
		{
			return;
		}

		if (panel == null)
		{
			panel = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, "panel");
		}

		uiMineNameLabel = GOM.CreateObjectLocal(panel, new Vector3(0f, 200f, 0f), Vector3.one, "ui_mine_name_label").AddComponent<UILabel>();
		uiMineCostLabel = GOM.CreateObjectLocal(panel, new Vector3(0f, 0f, 0f), Vector3.one, "ui_mine_cost_label").AddComponent<UILabel>();
		UI_Button_Create("ui_mine_button_buy", new Vector3(0f, -150f, 0f), "UI_Buy");
		UI_Button_Create("ui_mine_button_close", new Vector3(300f, 200f, 0f), "UI_DoHide");

		panel.SetActive(false);
	}

	/// <summary>
	/// A button under the panel that calls the named method of this object when tapped.
	/// </summary>
	private void UI_Button_Create(string buttonName, Vector3 localPosition, string callMethod)
	{
		GameObject button = GOM.CreateObjectLocal(panel, localPosition, Vector3.one, buttonName);
		button.AddComponent<UI2DSprite>();
		button.AddComponent<BoxCollider>().size = new Vector3(200, 100, 3);

		UIButtonSendParameters parameter = new UIButtonSendParameters();
		parameter.Event = UIButtonSendEvents.CALL_METHOD;
		parameter.TargetGameObject = gameObject;
		parameter.CallMethod = callMethod;
		button.AddComponent<UIButtonSend>().parameters = new UIButtonSendParameters[] { parameter };
	}

	public void UI_DoVisible()
	{
		UI_DoInit();

		if (!visible)
		{
			UIHanlder.get.UI_Close_BesidesThis(this);

			uiMineNameLabel.text = specialName;
			uiMineCostLabel.text = buildingCost.ToString();

			panel.SetActive(true);
			visible = true;
			UIHanlder.get.UI_DoVisibled(this);
		}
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
	}

	public void UI_DoResizeByScreenSize()
	{
	}

	/// <summary>
	/// The buy button: pays the repair, or offers the missing gold.
	/// </summary>
	public void UI_Buy()
	{
		if (ResourceHandler.get.data.GoldCheckPrice(buildingCost))
		{
			UI_Buy_Complete();
		}
		else
		{
			// The shortfall is passed on, e.g. a price of 500 with 320 gold shows 180.
			UINotEnough.get.NotEnoughGold(buildingCost - ResourceHandler.get.Gold, UI_Buy_Or_Cancel);
		}
	}

	public void UI_Buy_Or_Cancel(bool cancel)
	{
		if (cancel)
		{
			UI_DoHide();
		}
		else
		{
			UI_Buy_Complete();
		}
	}

	/// <summary>
	/// Charges the gold and starts the construction of the mine named specialName. The mine was
	/// never placed, so its place call is the first placement, which the server takes as the start
	/// of the construction.
	/// </summary>
	private void UI_Buy_Complete()
	{
		BuildingTypeMine mine = BuildingHandler.get.data.Building_OnMap_Get_By_Name(specialName) as BuildingTypeMine;

		if (mine != null && mine.mineState == BuildingTypeMine.STATE.STILL_NOT_BUILT)
		{
			ResourceHandler.get.data.RemoveGold(buildingCost);
			AudioHandler.get.AudioPlay("store_buy", gameObject);

			mine.SetState(TypesData.STATE_IN_PROGRESS);
			mine.Building_Construction();
			mine.Network_Building_Place();
		}

		UI_DoHide();
	}
}
