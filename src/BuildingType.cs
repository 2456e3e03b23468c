using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A building on the farm map, as the progress bars, the tutorial, the inventory checks and the
/// map loader reach it without knowing its kind. It holds what they use through it, and only
/// members that every building kind has with the same signature.
/// </summary>
public interface BuildingType
{
	/// <summary>
	/// The building's own data: ID, UID, name, shape, position, timers and slots.
	/// </summary>
	BuildingData data { get; set; }

	/// <summary>
	/// The GameObject that carries the building's component and its collider.
	/// </summary>
	GameObject buildingRoot { get; set; }

	/// <summary>
	/// The object the panels are placed over.
	/// </summary>
	GameObject buildingObject { get; set; }

	/// <summary>
	/// The item being made, grown or fed right now; null when the building is idle.
	/// </summary>
	InventoryData inventoryCurrent { get; set; }

	/// <summary>
	/// Finished items waiting to be collected, by item UID.
	/// </summary>
	Dictionary<string, InventoryData> inventoryInReady { get; set; }

	/// <summary>
	/// The cell under the building's root.
	/// </summary>
	CellVector GetCellPosition { get; }

	/// <summary>
	/// Finishes the current item's timer for the given ruby cost.
	/// </summary>
	void Inventory_SpeedUp(int speedUpCost);

	/// <summary>
	/// Finishes the building's construction timer for the given ruby cost.
	/// </summary>
	void Building_SpeedUp(int speedUpCost);

	/// <summary>
	/// Puts an item saved on the server map back into the building, without charging anything (the
	/// map loader calls it for each saved item).
	/// </summary>
	void Network_Inventory_Add(InventoryData inventoryItem);
}
