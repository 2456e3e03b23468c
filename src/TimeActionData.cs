using System;

/// <summary>
/// A running time action as TimeActionHandler keeps it (by UID): the action, the item it makes
/// (null for a building's construction), what to call on each update and on completion, and its
/// kind (TypesData.TIME_ACTION_TYPE_BUILDING for a construction, empty for an item).
/// </summary>
public class TimeActionData
{
	public string UID;
	public TimeAction timeAction;
	public InventoryData inventoryData;
	public Action<object> onComplete;
	public Action<object> onUpdate;
	public string type;
}
