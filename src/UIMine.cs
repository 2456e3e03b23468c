using UnityEngine;

/// <summary>
/// The window of the unbuilt mine: its name and the gold it costs to repair. Paying starts the
/// mine's construction timer and tells the server; without enough gold the player is offered the
/// missing gold first.
/// </summary>
public class UIMine : UIPanelMenu
{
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

	protected override void UI_Build()
	{
		uiMineNameLabel = GOM.CreateObjectLocal(panel, new Vector3(0f, 200f, 0f), Vector3.one, "ui_mine_name_label").AddComponent<UILabel>();
		uiMineCostLabel = GOM.CreateObjectLocal(panel, new Vector3(0f, 0f, 0f), Vector3.one, "ui_mine_cost_label").AddComponent<UILabel>();
		UI_Button_Create("ui_mine_button_buy", new Vector3(0f, -150f, 0f), new Vector3(200, 100, 3), "UI_Buy");
		UI_Button_Create("ui_mine_button_close", new Vector3(300f, 200f, 0f), new Vector3(200, 100, 3), "UI_DoHide");
	}

	public override void UI_DoVisible()
	{
		UI_DoInit();

		if (!visible)
		{
			uiMineNameLabel.text = specialName;
			uiMineCostLabel.text = buildingCost.ToString();

			UI_Register_Visible();
			panel.SetActive(true);
		}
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
