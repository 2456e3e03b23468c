using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// A tool of the tree menu: dragged onto its tree, it is handed to the tree once (a gather tool
/// picks the fruit, a destroyer cuts the tree), the item goes back and the menu closes.
/// </summary>
public class UICMDADProductionTree : MonoBehaviour
{
	public InventoryData inventoryData;
	[System.NonSerialized] public BuildingTypeProductionTree buildingType;
	[System.NonSerialized] public BuildingTypeProductionTree targetBuilding;

	/// <summary>
	/// Where the item returns after a drag; the tree menu sets it after placing the item.
	/// </summary>
	public Vector3 sourcePosition;

	[System.NonSerialized] public UILabel uiItemCountLabel;
	[System.NonSerialized] public Transform inventoryCountObject;

	private bool used;

	public void UI_DoInit()
	{
		sourcePosition = transform.position;
	}

	public void UI_DoUpdate()
	{
		uiItemCountLabel.text = InventoryHandler.get.data.GetItemCount(inventoryData.ID).ToString();
	}

	public void OnDragStart()
	{
		used = false;
		// The collider is off while dragging, so the hovered object is what lies under the item.
		UI_Collider_Visible(false);
		HOTween.To(inventoryCountObject, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.4f, 1.4f, 1f)).Ease(EaseType.Linear));
	}

	public void OnDrag(Vector2 delta)
	{
		if (used)
		{
			return;
		}

		transform.position = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);

		// The tree's collider is on its root, so the root is what the touch is over.
		GameObject hoveredObject = CameraHandler.get.hoveredObject;
		if (hoveredObject != null && hoveredObject == targetBuilding.buildingRoot)
		{
			used = true;
			targetBuilding.Inventory_Add(inventoryData);
			OnDragEnd();
			UICMProductionTree.get.UI_DoHide();
		}
	}

	public void OnDragEnd()
	{
		UI_Collider_Visible(true);
		transform.position = sourcePosition;
		HOTween.To(inventoryCountObject, 0.1f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear));
		UI_DoUpdate();
	}

	public void UI_Collider_Visible(bool colliderVisible)
	{
		GetComponent<BoxCollider>().enabled = colliderVisible;
	}
}
