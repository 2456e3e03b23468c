using UnityEngine;

/// <summary>
/// An item of a context menu that is dragged onto the map. While dragged it follows the touch with
/// its collider off, so the hovered object is what lies under the item; afterwards it goes back.
/// </summary>
public abstract class UICMDADItem : MonoBehaviour
{
	public InventoryData inventoryData;

	/// <summary>
	/// Where the item returns after a drag.
	/// </summary>
	public Vector3 sourcePosition;

	/// <summary>
	/// Keeps the item's place to return to; the menu calls this after placing the item.
	/// </summary>
	public void UI_DoInit()
	{
		sourcePosition = transform.position;
	}

	public void UI_Collider_Visible(bool colliderVisible)
	{
		GetComponent<BoxCollider>().enabled = colliderVisible;
	}

	/// <summary>
	/// Moves the item to the touch; returns the object under it.
	/// </summary>
	protected GameObject UI_Drag_Follow(Vector2 delta)
	{
		transform.position = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);
		return CameraHandler.get.hoveredObject;
	}

	/// <summary>
	/// Moves the item to the touch; true when it is over target (a building's collider is on its root).
	/// </summary>
	protected bool UI_Drag_Over(Vector2 delta, GameObject target)
	{
		GameObject hoveredObject = UI_Drag_Follow(delta);
		return hoveredObject != null && hoveredObject == target;
	}

	/// <summary>
	/// Puts the item back in its place, touchable again.
	/// </summary>
	protected void UI_Drag_Back()
	{
		transform.position = sourcePosition;
		UI_Collider_Visible(true);
	}
}
