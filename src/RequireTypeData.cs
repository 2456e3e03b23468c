using System;
using System.Collections.Generic;

/// <summary>
/// One row of the required file (StaticData.GAME_REQUIRED_DATA_FILE_NAME): what one capacity
/// upgrade of a store building (ID 5002 barn, 5003 silo) uses up (requireObject, ID and Count of
/// each item), and how many upgrades were made (increaseSizeCount).
/// </summary>
[Serializable]
public class RequireTypeData
{
	public string ID;
	public int increaseSizeCount;
	public List<InventoryTypeData> requireObject;
}
