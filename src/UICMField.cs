using UnityEngine;
using System.Linq;

/// <summary>
/// Context menu of a field. An empty field lists the crops it can grow (its RequireID items of the
/// silo type, up to the player's level) with the player's count of each; a field with a ripe crop
/// lists the gather tool. Each entry is a UICMDADField item that is dragged over the fields.
/// </summary>
public class UICMField : UICMDragMenu
{
	[System.NonSerialized] public BuildingTypeField buildingType;

	/// <summary>
	/// False once a harvest has hidden the menu's background, so the drag end closes the menu.
	/// </summary>
	public bool ui_cm_background_visible;

	private GameObject uiCMButtons;
	private GameObject uiCMSelectors;

	public static UICMField get
	{
		get { return Singleton<UICMField>.Instance; }
	}

	/// <summary>
	/// Besides the background window and the items, the buttons and selectors rows that a drag
	/// hides. The items find these three by name two levels up.
	/// </summary>
	protected override void UI_Build()
	{
		base.UI_Build();
		uiCMButtons = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_drag_buttons");
		uiCMSelectors = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_selectors");
	}

	/// <summary>
	/// Opens the menu for the field already assigned.
	/// </summary>
	public override void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_ByType(buildingType);
		}
	}

	/// <summary>
	/// Opens the menu for this field. An open menu is closed first, so its items are rebuilt.
	/// </summary>
	public void UI_DoVisible_ByType(BuildingTypeField _buildingType)
	{
		UI_DoInit();
		UI_DoHide();

		buildingType = _buildingType;

		uiCMBackgroundWindow.SetActive(true);
		uiCMButtons.SetActive(true);
		uiCMSelectors.SetActive(true);
		ui_cm_background_visible = true;

		UI_DoVisible_Items(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition));
	}

	/// <summary>
	/// Hides the background while a gather drag goes on over the fields; the items stay.
	/// </summary>
	public void UI_DoHide_Background()
	{
		ui_cm_background_visible = false;
		uiCMBackgroundWindow.SetActive(false);
	}

	/// <summary>
	/// Refreshes the counts of the shown items from the player's stock.
	/// </summary>
	public override void UI_DoUpdate()
	{
		if (!visible)
		{
			return;
		}

		foreach (GameObject uiItem in uiCMDragInventories.Values)
		{
			if (uiItem != null)
			{
				uiItem.GetComponent<UICMDADField>().UI_DoUpdate();
			}
		}
	}

	/// <summary>
	/// A ripe field offers its gather tools; any other field offers the crops it can grow.
	/// </summary>
	public override InventoryData[] GetInventories
	{
		get
		{
			string[] inventoryIDs = buildingType.data.RequireID.ToArray();

			if (buildingType.HasAddInventory && buildingType.inventoryCompleted)
			{
				return InventoryHandler.get.data.GetInventoriesByIDs(inventoryIDs).Where(b => b != null && b.Type == TypesData.TYPE_INVENTORY_GATHER).ToArray();
			}

			return InventoryHandler.get.data.GetInventoriesByIDSortingByLevelTwo(inventoryIDs).Where(b => b.Type == TypesData.TYPE_INVENTORY_SILO).ToArray();
		}
	}

	/// <summary>
	/// The item also has an arrow and the hidden info panel that it looks up by name; the gather
	/// tool is not counted.
	/// </summary>
	protected override void UI_Item_Init(GameObject uiItem, UILabel countLabel, InventoryData inventoryData)
	{
		countLabel.gameObject.SetActive(inventoryData.Type != TypesData.TYPE_INVENTORY_GATHER);

		GameObject arrowObject = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_arrow");
		GameObject infoPanelObject = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_info_panel_barn");
		GameObject infoMessageObject = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_info_message");
		infoMessageObject.SetActive(false);

		UICMDADField dad = uiItem.AddComponent<UICMDADField>();
		dad.inventoryData = inventoryData;
		dad.buildingType = buildingType;
		dad.uiItemCountLabel = countLabel;
		dad.uiItemCountObject = countLabel.gameObject;
		dad.uiStoreItemArrowObject = arrowObject;
		dad.uiItemInfoMessageObject = infoMessageObject;
		dad.uiStoreItemInfoPanelObject = infoPanelObject;
		// Reads the item's world position as the place it returns to after a drag.
		dad.UI_DoInit();
	}
}
