using UnityEngine;
using System.Linq;

/// <summary>
/// Context menu of an obstacle: the destroyer tools among the obstacle's RequireID items, with the
/// player's count of each, as UICMDADObstacle items to drag onto it.
/// </summary>
public class UICMObstacle : UICMDragMenu
{
	[System.NonSerialized] public BuildingTypeObstacle buildingType;

	public static UICMObstacle get
	{
		get { return Singleton<UICMObstacle>.Instance; }
	}

	public override void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_Obstacle(buildingType);
		}
	}

	/// <summary>
	/// Opens the menu for this obstacle; an open menu is rebuilt.
	/// </summary>
	public void UI_DoVisible_Obstacle(BuildingTypeObstacle _buildingType)
	{
		UI_DoInit();
		UI_DoHide();

		buildingType = _buildingType;

		UI_DoVisible_Items(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition, buildingType.Shape));
	}

	protected override void UI_OnHide()
	{
		base.UI_OnHide();

		if (buildingType != null)
		{
			buildingType.GI_Building_Stroke_Hide();
		}
	}

	public override InventoryData[] GetInventories
	{
		get { return InventoryHandler.get.data.GetInventoriesByIDs(buildingType.data.RequireID.ToArray()).Where(b => b != null && b.Type == TypesData.TYPE_INVENTORY_DESTROYER).ToArray(); }
	}

	/// <summary>
	/// Its home position is set here, since the item does not set it itself.
	/// </summary>
	protected override void UI_Item_Init(GameObject uiItem, UILabel countLabel, InventoryData inventoryData)
	{
		UICMDADObstacle dad = uiItem.AddComponent<UICMDADObstacle>();
		dad.inventoryData = inventoryData;
		dad.targetBuilding = buildingType;
		dad.uiItemCountLabel = countLabel;
		dad.inventoryCountObject = countLabel.transform;
		dad.sourcePosition = uiItem.transform.position;
		dad.UI_DoInit();
	}
}
