using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

/// <summary>
/// A context menu of items to drag onto its building: the items of GetInventories in a row over a
/// background window, each with its sprite, count badge and collider, and the drag component that
/// UI_Item_Init gives it. An item ID marked by the tutorial pulses while its item is shown.
/// </summary>
public abstract class UICMDragMenu : UIPanelMenu
{
	public List<string> uiAnimationBlinkTargetsID = new List<string>();

	protected GameObject uiCMBackgroundWindow;
	protected GameObject uiCMInventoriesParent;

	protected Dictionary<string, GameObject> uiCMDragInventories = new Dictionary<string, GameObject>();
	private Dictionary<string, string> uiAnimationBlinkInProccessesID = new Dictionary<string, string>();

	/// <summary>
	/// The items offered for the building.
	/// </summary>
	public abstract InventoryData[] GetInventories { get; }

	/// <summary>
	/// Gives a new item its drag component.
	/// </summary>
	protected abstract void UI_Item_Init(GameObject uiItem, UILabel countLabel, InventoryData inventoryData);

	protected override void UI_Build()
	{
		uiCMBackgroundWindow = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_drag_window");
		uiCMBackgroundWindow.AddComponent<UI2DSprite>();
		uiCMInventoriesParent = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_items");
	}

	/// <summary>
	/// Shows the menu with the items of the building that the caller set, and lets the camera bring
	/// the building (at buildingPosition) and the menu into view.
	/// </summary>
	protected void UI_DoVisible_Items(Vector3 buildingPosition)
	{
		UI_Register_Visible();
		panel.SetActive(true);

		panel.transform.localPosition = Vector3.zero;
		CameraHandler.get.moveToObject = true;
		CameraHandler.get.CameraRepositionToPoint(buildingPosition, panel);

		UI_Items_Create(GetInventories);
		UI_AnimationBlinkCheck();
	}

	protected override void UI_OnHide()
	{
		UI_AnimationBlinkStop();
		UI_DoClear();
	}

	protected virtual void UI_Items_Create(InventoryData[] inventories)
	{
		for (int i = 0; i < inventories.Length; i++)
		{
			Vector3 localPosition = new Vector3((i - (inventories.Length - 1) / 2f) * 150f, 60f, 0f);
			GameObject uiItem = GOM.CreateObjectLocal(uiCMInventoriesParent, localPosition, Vector3.one, "ITEM_[" + inventories[i].ID + "]");

			UI2DSprite uiItemSprite = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_sprite").AddComponent<UI2DSprite>();
			uiItemSprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventories[i].InventoryType[0].objectName);
			SpriteSize.SetMiddle(uiItemSprite, 140);

			UILabel countLabel = GOM.CreateObjectLocal(uiItem, new Vector3(-80f, 50f, 0f), Vector3.one, "item_count").AddComponent<UILabel>();
			countLabel.text = inventories[i].Count.ToString();

			uiItem.AddComponent<BoxCollider>().size = new Vector3(140, 140, 3);

			UI_Item_Init(uiItem, countLabel, inventories[i]);

			if (!uiCMDragInventories.ContainsKey(inventories[i].ID))
			{
				uiCMDragInventories.Add(inventories[i].ID, uiItem);
			}
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the loop may change the child list.
	/// </summary>
	protected void UI_DoClear()
	{
		foreach (Transform uiItem in uiCMInventoriesParent.transform)
		{
			Destroy(uiItem.gameObject);
		}
		uiCMDragInventories.Clear();
	}

	//#ANIMATION_BLINK
	/// <summary>
	/// Marks an item ID to pulse (a tutorial step); it pulses now if shown, or on the next opening.
	/// </summary>
	public void UI_AnimationBlinkAdd(string targetID)
	{
		if (!uiAnimationBlinkTargetsID.Contains(targetID))
		{
			uiAnimationBlinkTargetsID.Add(targetID);
		}
		UI_AnimationBlinkCheck();
	}

	public void UI_AnimationBlinkRemove(string targetID)
	{
		uiAnimationBlinkTargetsID.Remove(targetID);

		string animationHTID;
		if (uiAnimationBlinkInProccessesID.TryGetValue(targetID, out animationHTID))
		{
			UI_AnimationBlinkKill(targetID, animationHTID);
		}
	}

	/// <summary>
	/// Stops every running pulse; the marked IDs stay marked.
	/// </summary>
	public void UI_AnimationBlinkStop()
	{
		foreach (KeyValuePair<string, string> blink in uiAnimationBlinkInProccessesID.ToArray())
		{
			UI_AnimationBlinkKill(blink.Key, blink.Value);
		}
	}

	protected void UI_AnimationBlinkCheck()
	{
		if (!visible)
		{
			return;
		}

		for (int i = 0; i < uiAnimationBlinkTargetsID.Count; i++)
		{
			string itemID = uiAnimationBlinkTargetsID[i];
			if (uiCMDragInventories.ContainsKey(itemID) && !uiAnimationBlinkInProccessesID.ContainsKey(itemID))
			{
				string animationHTID = GOM.RandomString();
				uiAnimationBlinkInProccessesID.Add(itemID, animationHTID);
				HOTween.To(uiCMDragInventories[itemID].transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(1.15f, 1.15f, 1.15f)).Id(animationHTID).Loops(-1, LoopType.Yoyo));
			}
		}
	}

	private void UI_AnimationBlinkKill(string itemID, string animationHTID)
	{
		GOM.HTIDKill(animationHTID);
		uiAnimationBlinkInProccessesID.Remove(itemID);

		GameObject uiItem;
		if (uiCMDragInventories.TryGetValue(itemID, out uiItem) && uiItem != null)
		{
			uiItem.transform.localScale = Vector3.one;
		}
	}
}
