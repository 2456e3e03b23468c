using System;

/// <summary>
/// A running time action as TimeActionHandler keeps it (by UID): the action, the item it makes
/// (null for a building's construction) and what to call on each update and on completion.
/// </summary>
public class TimeActionData
{
	public TimeAction timeAction;
	public InventoryData inventoryData;
	public Action<object> onComplete;
	public Action<object> onUpdate;
}
