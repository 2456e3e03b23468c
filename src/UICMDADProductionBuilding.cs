using UnityEngine;

/// <summary>
/// A recipe item of the production building menu. While it is dragged over its building, the
/// menu shows it in the next free production slot; released there, it is handed to the building,
/// which checks the slots and the ingredients and starts or queues it. Anywhere else it just goes
/// back.
/// </summary>
public class UICMDADProductionBuilding : UICMDADItem
{
	[System.NonSerialized] public BuildingTypeProductionBuilding buildingType;

	[System.NonSerialized] public UILabel uiItemCountLabel;
	[System.NonSerialized] public GameObject uiItemCountObject;
	[System.NonSerialized] public GameObject uiStoreItemArrowObject;

	private bool onSlotPreview;

	public void OnDragStart()
	{
		onSlotPreview = false;
		UI_Collider_Visible(false);
		uiStoreItemArrowObject.SetActive(false);
	}

	public void OnDrag(Vector2 delta)
	{
		bool onBuilding = UI_Drag_Over(delta, buildingType.buildingRoot);

		if (onBuilding && !onSlotPreview)
		{
			UICMProductionBuilding.get.UI_Slot_Preview_Add(inventoryData);
			onSlotPreview = true;
		}
		else if (!onBuilding && onSlotPreview)
		{
			UICMProductionBuilding.get.UI_Slot_Preview_Remove();
			onSlotPreview = false;
		}
	}

	public void OnDragEnd()
	{
		UI_Drag_Back();
		uiStoreItemArrowObject.SetActive(true);

		if (onSlotPreview)
		{
			// The preview goes before the add, which fills that slot and rebuilds the menu.
			UICMProductionBuilding.get.UI_Slot_Preview_Remove();
			onSlotPreview = false;
			buildingType.Inventory_Add(inventoryData);
		}
	}
}
