using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A tool of the tree menu: dragged onto its tree, it is handed to the tree once (a gather tool
/// picks the fruit, a destroyer cuts the tree), the item goes back and the menu closes.
/// </summary>
public class UICMDADProductionTree : UICMDADItem
{
	[System.NonSerialized] public BuildingTypeProductionTree buildingType;
	[System.NonSerialized] public BuildingTypeProductionTree targetBuilding;

	[System.NonSerialized] public UILabel uiItemCountLabel;
	[System.NonSerialized] public Transform inventoryCountObject;

	private bool used;

	public void UI_DoUpdate()
	{
		uiItemCountLabel.text = InventoryHandler.get.data.GetItemCount(inventoryData.ID).ToString();
	}

	public void OnDragStart()
	{
		used = false;
		UI_Collider_Visible(false);
		HOTween.To(inventoryCountObject, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.4f, 1.4f, 1f)).Ease(EaseType.Linear));
	}

	public void OnDrag(Vector2 delta)
	{
		if (!used && UI_Drag_Over(delta, targetBuilding.buildingRoot))
		{
			used = true;
			targetBuilding.Inventory_Add(inventoryData);
			OnDragEnd();
			UICMProductionTree.get.UI_DoHide();
		}
	}

	public void OnDragEnd()
	{
		UI_Drag_Back();
		HOTween.To(inventoryCountObject, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
		UI_DoUpdate();
	}
}
