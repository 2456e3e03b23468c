using UnityEngine;

/// <summary>
/// A recipe item of the production building menu. While it is dragged over its building, the
/// menu shows it in the next free production slot; released there, it is handed to the building,
/// which checks the slots and the ingredients and starts or queues it. Anywhere else it just goes
/// back.
/// </summary>
public class UICMDADProductionBuilding : MonoBehaviour
{
	public InventoryData inventoryData;
	[System.NonSerialized] public BuildingTypeProductionBuilding buildingType;

	[System.NonSerialized] public UILabel uiItemCountLabel;
	[System.NonSerialized] public GameObject uiItemCountObject;
	[System.NonSerialized] public GameObject uiStoreItemArrowObject;

	public Vector3 sourcePosition;

	private bool onSlotPreview;

	/// <summary>
	/// Keeps the item's place to return to; the menu calls this after placing the item.
	/// </summary>
	public void UI_DoInit()
	{
		sourcePosition = transform.position;
	}

	public void OnDragStart()
	{
		onSlotPreview = false;
		// The collider is off while dragging, so the hovered object is what lies under the item.
		UI_Collider_Visible(false);
		uiStoreItemArrowObject.SetActive(false);
	}

	public void OnDrag(Vector2 delta)
	{
		transform.position = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);

		// The building's collider is on its root, so the root is what the touch is over.
		bool onBuilding = CameraHandler.get.hoveredObject != null && CameraHandler.get.hoveredObject == buildingType.buildingRoot;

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
		transform.position = sourcePosition;
		UI_Collider_Visible(true);
		uiStoreItemArrowObject.SetActive(true);

		if (onSlotPreview)
		{
			// The preview goes before the add, which fills that slot and rebuilds the menu.
			UICMProductionBuilding.get.UI_Slot_Preview_Remove();
			onSlotPreview = false;
			buildingType.Inventory_Add(inventoryData);
		}
	}

	public void UI_Collider_Visible(bool colliderVisible)
	{
		GetComponent<BoxCollider>().enabled = colliderVisible;
	}
}
