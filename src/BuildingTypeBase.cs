using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// What the paddock, the fruit tree, the obstacle and the special building share: the shape and
/// position kept in data, the model under the root with its ViewTool, the click polygon on the root,
/// the place on the grid and the depth by position. Each kind adds its own taps and goods.
/// </summary>
public abstract class BuildingTypeBase : MonoBehaviour, BuildingType, CellObject
{
	[NonSerialized] public GameObject buildingObjectParent;
	[NonSerialized] public ViewTool buildingObjectViewTool;
	public bool Placed;

	public List<CellVector> Shape
	{
		get { return data.BuildingCellShape; }
		set { data.BuildingCellShape = value; }
	}

	public CellVector Position
	{
		get { return data.BuildingPosition; }
		set { data.BuildingPosition = value; }
	}

	public BuildingData data { get; set; }

	public Dictionary<string, InventoryData> inventoryInReady { get; set; }

	public InventoryData inventoryCurrent { get; set; }

	public GameObject buildingRoot { get; set; }

	public GameObject buildingObject { get; set; }

	public void OnPress(bool pressed)
	{
		GI_Object_SetColor(pressed ? Color.gray : Color.white);
	}

	/// <summary>
	/// A kind that keeps goods or a timer overrides these; the others take nothing.
	/// </summary>
	public virtual void Network_Inventory_Add(InventoryData inventoryItem)
	{
	}

	public virtual void Inventory_SpeedUp(int speedUpCost)
	{
	}

	public void Building_SpeedUp(int speedUpCost)
	{
	}

	/// <summary>
	/// Clears the building off the map with one tool of the dropped item's ID: the tool is used up
	/// and flies to the building, the server is told, the building gives its experience, frees its
	/// cells at once and fades out, then is destroyed. Without the tool the player is offered to buy
	/// one (retry then runs with the item) and false is returned.
	/// </summary>
	protected bool Building_Clear(InventoryData toolItem, Action<InventoryData> retry)
	{
		InventoryData tool = InventoryHandler.get.data.GetInventoryDataByID(toolItem.ID);

		if (!InventoryHandler.get.data.RemoveInventory(tool, 1))
		{
			InventoryTypeData needTool = new InventoryTypeData();
			needTool.ID = tool.ID;
			needTool.Count = 1;
			UINotEnoughInventory.get.UI_DoVisible_ByData(new List<InventoryTypeData> { needTool }, retry, toolItem);
			return false;
		}

		UIAnimation.get.MoveItemToObject(tool.ID, transform);

		BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10010009, data.UID, tool.ID, string.Empty, 0, 0);
		BGClientHandler.get.SendCommand(UIConnectionLost.Network_Command_Complete);

		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, data.ExperienceData.AddedExperienceForBuy, transform.position, false);

		Building_Up();
		BuildingHandler.get.BuildingsOnMap.Remove(data.UID);
		buildingObjectViewTool.SetColorDisappear(0.5f, GI_Destroy);
		return true;
	}

	public void Building_Up()
	{
		if (Placed)
		{
			CellHandler.get.RemoveObject(this);
			Placed = false;
		}
	}

	public void Building_Place()
	{
		CellHandler.get.AddObjectAtPosition(this, GetCellPosition);
		Placed = true;
	}

	public void Building_ResetPosition()
	{
		GetBuildingWorldPosition = CellHandler.get.CellVectorToWorldPosition(Position, Shape);
		GI_Object_SetDepth();
	}

	public virtual void GI_Init()
	{
		buildingRoot = gameObject;
		inventoryInReady = new Dictionary<string, InventoryData>();

		buildingObjectParent = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);

		GI_Object_Load(data.BuildingType);
		GOM.CreatePolygonCollider(buildingRoot, GOM.SerializableVectorToVector(data.BuildingCollisionVectors));
		Building_ResetPosition();
	}

	public virtual void GI_Object_Load(GameObjectType objectType)
	{
		buildingObject = GOM.InstantiatePoolObjectWorld(buildingObjectParent, objectType.Vector, objectType.ScaleVector, objectType.objectName);
		buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
		GI_Object_SetDepth();
	}

	public virtual void GI_Object_SetDepth()
	{
		buildingObjectViewTool.SetDepth(GetDepthByPosition);
	}

	public void GI_Object_SetColor(Color buildingColor)
	{
		buildingObjectViewTool.SetColor(buildingColor);
	}

	public void GI_Destroy()
	{
		Destroy(gameObject);
	}

	public CellVector GetCellPosition
	{
		get { return CellHandler.get.WorldPositionToCellVector(GetBuildingWorldPosition); }
	}

	public Vector3 GetWorldPosition
	{
		get { return CellHandler.get.CellVectorToWorldPosition(GetCellPosition, Shape); }
	}

	public Vector3 GetBuildingWorldPosition
	{
		get { return buildingRoot.transform.position; }
		set { buildingRoot.transform.position = GOM.ZeroY(value); }
	}

	public int GetDepthByPosition
	{
		get { return CellHandler.get.cellDepthMinusValue - (int)GetWorldPosition.z; }
	}
}
