using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Something in the way on the map (a bush, a stone, a log). A tap marks it and opens the obstacle
/// menu with the tools that clear it; a tool dragged onto it is used up, and the obstacle gives
/// its experience and leaves the map, freeing its cells.
/// </summary>
public class BuildingTypeObstacle : MonoBehaviour, BuildingType, CellObject
{
	[System.NonSerialized] public GameObject buildingObjectParent;
	[System.NonSerialized] public ViewTool buildingObjectViewTool;
	[System.NonSerialized] public PolygonCollider2D polygonCollider;
	public bool Placed;

	/// <summary>
	/// Set once a tool has been used on it, so a second drop does nothing while it fades.
	/// </summary>
	public bool Cleared;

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

	public void OnClick()
	{
		if (Cleared)
		{
			return;
		}

		GI_Building_Stroke_Visible();
		UICMObstacle.get.UI_DoVisible_Obstacle(this);
	}

	public void OnPress(bool pressed)
	{
		GI_Object_SetColor(pressed ? Color.gray : Color.white);
	}

	/// <summary>
	/// A clearing tool dropped on the obstacle (an obstacle keeps no items, so this is not a
	/// restore path here). One tool is used up and the server is told; without a tool the player is
	/// offered to buy one.
	/// </summary>
	public void Network_Inventory_Add(InventoryData inventoryItem)
	{
		if (Cleared)
		{
			return;
		}

		InventoryData tool = InventoryHandler.get.data.GetInventoryDataByID(inventoryItem.ID);

		if (!InventoryHandler.get.data.RemoveInventory(tool, 1))
		{
			List<InventoryTypeData> needInventories = new List<InventoryTypeData>();
			InventoryTypeData needTool = new InventoryTypeData();
			needTool.ID = tool.ID;
			needTool.Count = 1;
			needInventories.Add(needTool);
			UINotEnoughInventory.get.UI_DoVisible_ByData(needInventories, Network_Inventory_Add, inventoryItem);
			return;
		}

		Cleared = true;

		UIAnimation.get.MoveItemToObject(tool.ID, transform);

		BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10010009, data.UID, tool.ID, string.Empty, 0, 0);
		BGClientHandler.get.SendCommand(Network_Inventory_Add_Complete);

		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, data.ExperienceData.AddedExperienceForBuy, transform.position, false);

		// The cells are free at once; the object fades out and is then destroyed.
		Building_Up();
		BuildingHandler.get.BuildingsOnMap.Remove(data.UID);
		buildingObjectViewTool.SetColorDisappear(0.5f, GI_Destroy);
	}

	public void Network_Inventory_Add_Complete(object networkResponseData)
	{
		BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
		if (!response.isDone)
		{
			UIConnectionLost.get.UI_DoVisible();
		}
	}

	public void Inventory_SpeedUp(int speedUpCost)
	{
	}

	public void Building_SpeedUp(int speedUpCost)
	{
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

	public void Building_SetCollision()
	{
		polygonCollider = GOM.CreatePolygonCollider(buildingRoot, GOM.SerializableVectorToVector(data.BuildingCollisionVectors));
	}

	public void Building_ResetPosition()
	{
		GetBuildingWorldPosition = CellHandler.get.CellVectorToWorldPosition(Position, Shape);
		GI_Object_SetDepth();
	}

	public void GI_Init()
	{
		buildingRoot = gameObject;
		inventoryInReady = new Dictionary<string, InventoryData>();

		buildingObjectParent = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);

		GI_Object_Load(data.BuildingType);
		Building_SetCollision();
		Building_ResetPosition();
	}

	public void GI_Object_Load(GameObjectType objectType)
	{
		buildingObject = GOM.InstantiatePoolObjectWorld(buildingObjectParent, objectType.Vector, objectType.ScaleVector, objectType.objectName);
		buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
		GI_Object_SetDepth();
	}

	public void GI_Object_SetDepth()
	{
		buildingObjectViewTool.SetDepth(GetDepthByPosition);
	}

	public void GI_Object_SetColor(Color buildingColor)
	{
		buildingObjectViewTool.SetColor(buildingColor);
	}

	public void GI_Building_Stroke_Visible()
	{
		GI_Object_SetColor(Color.gray);
	}

	public void GI_Building_Stroke_Hide()
	{
		if (!Cleared)
		{
			GI_Object_SetColor(Color.white);
		}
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
