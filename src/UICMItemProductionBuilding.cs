using UnityEngine;

/// <summary>
/// A production slot of the production building menu. While pressed, a slot holding an item shows
/// that item's name, description and making time in the info panel; an empty slot shows nothing.
/// </summary>
public class UICMItemProductionBuilding : MonoBehaviour
{
	public InventoryData inventory_data;
	[System.NonSerialized] public GameObject item_object;

	public void OnPress(bool pressed)
	{
		if (inventory_data == null)
		{
			return;
		}

		if (pressed)
		{
			string buildTime = TimeActionHandler.get.GetTimeText(inventory_data.Type, inventory_data.ForType) + TimeActionHandler.get.TimeToString(inventory_data.TimeAction.DurationInSeconds);
			UIInfoPanel.get.DoVisible_ByType(inventory_data.Name, inventory_data.Description, buildTime, item_object != null ? item_object : gameObject);
		}
		else
		{
			UIInfoPanel.get.UI_DoHide();
		}
	}
}
