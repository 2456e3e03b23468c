using UnityEngine;
using System;

/// <summary>
/// A fruit tree. It grows its fruit (the item data.CreateID) on a timer, and the fruit is picked
/// with a gather tool dragged from the tree menu; the tree then grows the next fruit. A tree with
/// no fruit at all (BUILT, e.g. a dead tree from the saved map) can only be cut down with a
/// destroyer tool. Growth, pick and cut are sent to the server.
/// </summary>
public class BuildingTypeProductionTree : BuildingTypeBase
{
	[NonSerialized] public GameObject buildingInventoryObjectsParent;
	[NonSerialized] public GameObject buildingInventoryObject;

	/// <summary>
	/// STATE_IN_PROGRESS while the fruit grows, STATE_READY when it can be picked, STATE_BUILT for
	/// a tree without fruit.
	/// </summary>
	public string buildingState;

	public TimeAction inventoryTimeAction;

	private int rubyGA;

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
			Building_Clear(_inventoryItem, Inventory_Add);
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

		BGClientHandler.get.ProductionBuildingProduceProd(inventoryItem.UID, data.UID, inventoryItem.ID, null);
		GameLogic.get.Update_Building_Inventory_Add(inventoryItem.ID, inventoryItem.UID, 1);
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

		BGClientHandler.get.ProductionBuildingCollectProd(inventoryRemoved.UID, data.UID, inventoryRemoved.ID, UIConnectionLost.Network_Command_Complete);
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

	/// <summary>
	/// Restores the fruit saved on the server map, with its own start time.
	/// </summary>
	public override void Network_Inventory_Add(InventoryData inventoryItem)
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
		TimeActionHandler.get.TimeAction_Add(inventoryItem.UID, timeAction, inventoryItem, Inventory_Production_Complete, null);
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

	public override void Inventory_SpeedUp(int speedUpCost)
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

	/// <summary>
	/// Until a fruit is restored or grown the tree is bare.
	/// </summary>
	public override void GI_Init()
	{
		base.GI_Init();
		buildingInventoryObjectsParent = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectInventoryParent);
		buildingState = TypesData.STATE_BUILT;
	}
}
