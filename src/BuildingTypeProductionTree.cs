using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A fruit tree. It grows its fruit (the item data.CreateID) on a timer, and the fruit is picked
/// with a gather tool dragged from the tree menu; the tree then grows the next fruit. A tree with
/// no fruit at all (BUILT, e.g. a dead tree from the saved map) can only be cut down with a
/// destroyer tool. Growth, pick and cut are sent to the server.
/// </summary>
public class BuildingTypeProductionTree : MonoBehaviour, BuildingType, CellObject
{
	[NonSerialized] public GameObject buildingObjectParent;
	[NonSerialized] public GameObject buildingInventoryObjectsParent;
	[NonSerialized] public GameObject buildingInventoryObject;
	[NonSerialized] public ViewTool buildingObjectViewTool;
	[NonSerialized] public PolygonCollider2D polygonCollider;
	public bool Placed;

	/// <summary>
	/// STATE_IN_PROGRESS while the fruit grows, STATE_READY when it can be picked, STATE_BUILT for
	/// a tree without fruit.
	/// </summary>
	public string buildingState;

	public TimeAction inventoryTimeAction;

	private int rubyGA;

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

	/// <summary>
	/// A growing tree shows its timer; a ripe or bare tree opens the tree menu with its tools.
	/// </summary>
	public void OnClick()
	{
		if (buildingState == TypesData.STATE_IN_PROGRESS)
		{
			UIInventoryProgressBar.get.UI_DoVisible_ByType(inventoryTimeAction, this);
		}
		else
		{
			UICMProductionTree.get.UI_DoVisible_ByType(this);
		}
	}

	public void OnPress(bool pressed)
	{
		GI_Object_SetColor(pressed ? Color.gray : Color.white);
	}

	/// <summary>
	/// A tool from the tree menu: a gather tool picks the ripe fruit, a destroyer tool cuts a bare
	/// tree down.
	/// </summary>
	public void Inventory_Add(InventoryData _inventoryItem)
	{
		if (_inventoryItem.Type == TypesData.TYPE_INVENTORY_GATHER)
		{
			Inventory_Remove();
		}
		else if (_inventoryItem.Type == TypesData.TYPE_INVENTORY_DESTROYER && buildingState == TypesData.STATE_BUILT)
		{
			Building_Cut(_inventoryItem);
		}
	}

	/// <summary>
	/// Starts the next fruit now and tells the server.
	/// </summary>
	public void Inventory_Grow()
	{
		InventoryData inventoryItem = InventoryHandler.get.data.GetInventoryDataByID(data.CreateID);
		inventoryItem.UID = Guid.NewGuid().ToString();
		inventoryItem.TimeAction.StartTime = DateTime.Now;

		Inventory_Production(inventoryItem);

		BGClientHandler.get.ProductionBuildingProduceProd(inventoryItem.UID, data.UID, inventoryItem.ID, Network_Inventory_Add_Complete);
		GameLogic.get.Update_Building_Inventory_Add(inventoryItem.ID, inventoryItem.UID, 1);
	}

	public void Network_Inventory_Add_Complete(object networkResponseData)
	{
	}

	/// <summary>
	/// Picks the ripe fruit into its store, gives its experience and grows the next one. A full
	/// store leaves the fruit on the tree.
	/// </summary>
	public void Inventory_Remove()
	{
		if (buildingState != TypesData.STATE_READY || inventoryCurrent == null)
		{
			return;
		}

		InventoryData inventoryRemoved = inventoryCurrent;
		bool silo = inventoryRemoved.Type == TypesData.TYPE_INVENTORY_SILO;

		if (!InventoryHandler.get.data.AddInventory(inventoryRemoved, 1))
		{
			if (silo)
			{
				UINotEnough.get.SiloFull();
			}
			else
			{
				UINotEnough.get.BarnFull();
			}
			return;
		}

		BGClientHandler.get.ProductionBuildingCollectProd(inventoryRemoved.UID, data.UID, inventoryRemoved.ID, Network_Inventory_Remove_Complete);
		GameLogic.get.Update_Building_Inventory_Remove(inventoryRemoved.ID, inventoryRemoved.UID, 1);

		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, inventoryRemoved.ExperienceData.AddedExperienceForBuy, transform.position, false);
		UIInventoryBar.get.DoVisible_ByType(silo ? TypesData.TYPE_INVENTORY_SILO : TypesData.TYPE_INVENTORY_BARN);
		UIAnimation.get.MoveInventoryItem(inventoryRemoved.InventoryType[0].objectName, transform.position, UIAnimation.get.mInventoryIconParent.transform.position, UIAnimation.get.mInventoryIconBarnScale, 1, false);

		inventoryInReady.Remove(inventoryRemoved.UID);
		inventoryCurrent = null;
		buildingState = TypesData.STATE_BUILT;
		Destroy(buildingInventoryObject);

		Inventory_Grow();
	}

	public void Network_Inventory_Remove_Complete(object networkResponseData)
	{
		BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
		if (!response.isDone)
		{
			UIConnectionLost.get.UI_DoVisible();
		}
	}

	/// <summary>
	/// Restores the fruit saved on the server map, with its own start time.
	/// </summary>
	public void Network_Inventory_Add(InventoryData inventoryItem)
	{
		if (inventoryCurrent == null)
		{
			Inventory_Production(inventoryItem);
		}
	}

	public void Inventory_Production(InventoryData inventoryItem)
	{
		inventoryCurrent = inventoryItem;

		if (inventoryItem.TimeAction.State == TypesData.STATE_READY)
		{
			Inventory_Production_Complete(inventoryItem);
			return;
		}

		buildingState = TypesData.STATE_IN_PROGRESS;

		TimeAction timeAction = new TimeAction("BUILD", inventoryItem.TimeAction.DurationInSeconds, inventoryItem.TimeAction.StartTime);
		inventoryTimeAction = timeAction;

		// Keyed by the fruit's UID, which the speed-up finds it by.
		TimeActionHandler.get.TimeAction_Add(inventoryItem.UID, timeAction, inventoryItem, Inventory_Production_Complete, Inventory_Production_Update);
	}

	public void Inventory_Production_Update(object returnObject)
	{
	}

	/// <summary>
	/// The fruit is ripe: it waits on the tree until picked.
	/// </summary>
	public void Inventory_Production_Complete(object returnObject)
	{
		buildingState = TypesData.STATE_READY;
		inventoryTimeAction = null;

		inventoryInReady[inventoryCurrent.UID] = inventoryCurrent;

		buildingInventoryObject = GOM.InstantiatePoolObjectLocal(buildingInventoryObjectsParent, Vector3.zero, Vector3.one, inventoryCurrent.InventoryType[0].objectName);
	}

	public void Inventory_SpeedUp(int speedUpCost)
	{
		if (inventoryCurrent == null || buildingState != TypesData.STATE_IN_PROGRESS)
		{
			return;
		}

		if (ResourceHandler.get.data.RubyCheckPrice(speedUpCost))
		{
			UIInventoryProgressBar.get.UI_DoHide();
			ResourceHandler.get.data.RemoveRuby(speedUpCost);
			rubyGA = speedUpCost;
			TimeActionHandler.get.SpeedUp(inventoryCurrent.UID);
			BGClientHandler.get.ProductionBuildingProductSpeedUp(inventoryCurrent.UID, data.UID, Network_Inventory_SpeedUp_Complete);
		}
		else
		{
			UIInAppPurchase.get.UI_DoOpenRuby();
		}
	}

	public void Network_Inventory_SpeedUp_Complete(object networkResponseData)
	{
		BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
		if (response.isDone)
		{
			BGGoogleAnalytics.Instance.SpeedUp("Tree", LevelHandler.get.Level, rubyGA);
		}
	}

	public void Building_SpeedUp(int speedUpCost)
	{
	}

	/// <summary>
	/// Cuts the tree down with one destroyer tool: the tool is used up, the tree leaves the map and
	/// gives its experience. Without the tool the player is offered to buy one.
	/// </summary>
	public void Building_Cut(InventoryData _inventoryItem)
	{
		InventoryData tool = InventoryHandler.get.data.GetInventoryDataByID(_inventoryItem.ID);

		if (!InventoryHandler.get.data.RemoveInventory(tool, 1))
		{
			List<InventoryTypeData> needInventories = new List<InventoryTypeData>();
			InventoryTypeData needTool = new InventoryTypeData();
			needTool.ID = tool.ID;
			needTool.Count = 1;
			needInventories.Add(needTool);
			UINotEnoughInventory.get.UI_DoVisible_ByData(needInventories, Inventory_Add, _inventoryItem);
			return;
		}

		UIAnimation.get.MoveItemToObject(tool.ID, transform);
		BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10010009, data.UID, tool.ID, string.Empty, 0, 0);
		BGClientHandler.get.SendCommand(Network_Inventory_Remove_Complete);

		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, data.ExperienceData.AddedExperienceForBuy, transform.position, false);

		Building_Up();
		BuildingHandler.get.BuildingsOnMap.Remove(data.UID);
		buildingObjectViewTool.SetColorDisappear(0.5f, GI_Destroy);
	}

	public void Building_Up()
	{
		if (Placed)
		{
			CellHandler.get.RemoveObject(this);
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

	/// <summary>
	/// Until a fruit is restored or grown the tree is bare.
	/// </summary>
	public void GI_Init()
	{
		buildingRoot = gameObject;
		inventoryInReady = new Dictionary<string, InventoryData>();

		buildingObjectParent = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);
		buildingInventoryObjectsParent = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectInventoryParent);

		GI_Object_Load(data.BuildingType);
		Building_SetCollision();
		Building_ResetPosition();

		buildingState = TypesData.STATE_BUILT;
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
