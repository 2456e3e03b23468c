using UnityEngine;

/// <summary>
/// Something in the way on the map (a bush, a stone, a log). A tap marks it and opens the obstacle
/// menu with the tools that clear it; a tool dragged onto it is used up, and the obstacle gives
/// its experience and leaves the map, freeing its cells.
/// </summary>
public class BuildingTypeObstacle : BuildingTypeBase
{
	/// <summary>
	/// Set once a tool has been used on it, so a second drop does nothing while it fades.
	/// </summary>
	public bool Cleared;

	public void OnClick()
	{
		if (Cleared)
		{
			return;
		}

		GI_Object_SetColor(Color.gray);
		UICMObstacle.get.UI_DoVisible_Obstacle(this);
	}

	/// <summary>
	/// A clearing tool dropped on the obstacle (an obstacle keeps no items, so this is not a
	/// restore path here).
	/// </summary>
	public override void Network_Inventory_Add(InventoryData inventoryItem)
	{
		if (!Cleared)
		{
			Cleared = Building_Clear(inventoryItem, Network_Inventory_Add);
		}
	}

	public void GI_Building_Stroke_Hide()
	{
		if (!Cleared)
		{
			GI_Object_SetColor(Color.white);
		}
	}
}
