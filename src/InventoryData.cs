using System;

/// <summary>
/// An item as the game uses it: the catalogue entry (InventoryHandler.InventoriesTypeData, Count
/// being the stock) or a copy of it that is being made or held by a building (UID names that
/// copy). The other fields are those of the item file's row; AnimalNotEnough tells a building that
/// the not-enough window is to be shown when the item's requirements fall short.
/// </summary>
[Serializable]
public class InventoryData : InventoryTypeData
{
	public string UID;
	public bool AnimalNotEnough;
}
