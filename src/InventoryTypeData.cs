using System;
using System.Collections.Generic;

/// <summary>
/// One row of the item file (StaticData.GAME_INVENTORY_DATA_FILE_NAME) or of the level gift file,
/// and one entry of a recipe (requireObject, where only ID and Count are written). Type is a
/// TypesData.TYPE_INVENTORY_* value (which store holds the item) or, for a level gift, a
/// TypesData.TYPE_GIFT_* value. ForType is the kind of building that makes the item
/// (TypesData.TYPE_FIELD, TYPE_PRODUCTION_BUILDING, TYPE_PRODUCTION_TREE, TYPE_ANIMAL...).
/// InventoryType lists the looks of the item by state; entry 0's objectName is also its icon.
/// TimeAction.DurationInSeconds is the making time; requireObject lists what one unit uses up.
/// DumbValue is the item's weight when a random gift is picked (0: never).
/// </summary>
[Serializable]
public class InventoryTypeData
{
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
}
