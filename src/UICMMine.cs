using UnityEngine;
using System.Linq;

/// <summary>
/// Context menu of the built mine: the mining tools (the mine's RequireID items) with the player's
/// count of each. A tool dragged onto the mine is handed to it once; the mine uses one up and asks
/// the server what was found.
/// </summary>
public class UICMMine : UICMDragMenu
{
	[System.NonSerialized] public BuildingTypeMine buildingType;

	public static UICMMine get
	{
		get { return Singleton<UICMMine>.Instance; }
	}

	public override void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_SpecialBuilding(buildingType);
		}
	}

	/// <summary>
	/// Opens the menu for the mine; an open menu is rebuilt.
	/// </summary>
	public void UI_DoVisible_SpecialBuilding(BuildingTypeMine _buildingType)
	{
		UI_DoInit();
		UI_DoHide();

		buildingType = _buildingType;

		UI_DoVisible_Items(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition, buildingType.data.BuildingCellShape));
	}

	public override InventoryData[] GetInventories
	{
		get { return InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b != null).ToArray(); }
	}

	protected override void UI_Item_Init(GameObject uiItem, UILabel countLabel, InventoryData inventoryData)
	{
		UICMDADMine dad = uiItem.AddComponent<UICMDADMine>();
		dad.inventoryData = inventoryData;
		dad.buildingType = buildingType;
		dad.UI_DoInit();
	}

	/// <summary>
	/// A tool of the mine menu. Dragged onto the mine it is handed over once and the menu closes;
	/// released anywhere else it goes back.
	/// </summary>
	public class UICMDADMine : UICMDADItem
	{
		[System.NonSerialized] public BuildingTypeMine buildingType;

		private bool used;

		public void OnDragStart()
		{
			used = false;
			UI_Collider_Visible(false);
		}

		public void OnDrag(Vector2 delta)
		{
			if (!used && UI_Drag_Over(delta, buildingType.buildingRoot))
			{
				used = true;
				buildingType.Inventory_Add(inventoryData);
				OnDragEnd();
				UICMMine.get.UI_DoHide();
			}
		}

		public void OnDragEnd()
		{
			UI_Drag_Back();
		}
	}
}
