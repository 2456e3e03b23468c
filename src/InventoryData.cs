using System;
using System.Collections.Generic;

/// <summary>
/// An item as the game uses it: the catalogue entry (InventoryHandler.InventoriesTypeData, Count
/// being the stock) or a copy of it that is being made or held by a building (UID names that
/// copy). The fields are those of InventoryTypeData; AnimalNotEnough tells a building that the
/// not-enough window is to be shown when the item's requirements fall short.
/// </summary>
[Serializable]
public class InventoryData
{
	public string UID;
	public string ID;
	public string Name;
	public string Description;
	public string Type;
	public string ForType;
	public int Count;
	public int RequireLevel;
	public int PurchaseRubyPrice;
	public LevelType ExperienceData;
	public List<ResourceType> Resource;
	public TimeAction TimeAction;
	public UITypeData UiType;
	public string InventoryGatherID;
	public string InventoryObject;
	public string InventoryState;
	public List<InventoryTypeData> requireObject;
	public List<GameObjectType> InventoryType;
	public int DumbValue;
	public bool AnimalNotEnough;
}
