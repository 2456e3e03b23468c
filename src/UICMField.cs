using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

/// <summary>
/// Context menu of a field. An empty field lists the crops it can grow (its RequireID items of the
/// silo type, up to the player's level) with the player's count of each; a field with a ripe crop
/// lists the gather tool. Each entry is a UICMDADField item that is dragged over the fields.
/// </summary>
public class UICMField : MonoBehaviour, IUIProvider
{
	public GameObject panel;

	public bool uiResizableByScreenSize;

	[System.NonSerialized] public BuildingTypeField buildingType;

	/// <summary>
	/// False once a harvest has hidden the menu's background, so the drag end closes the menu.
	/// </summary>
	public bool ui_cm_background_visible;

	public List<string> uiAnimationBlinkTargetsID = new List<string>();

	private GameObject uiCMInventoriesParent;
	private GameObject uiCMBackgroundWindow;
	private GameObject uiCMButtons;
	private GameObject uiCMSelectors;

	private Dictionary<string, GameObject> uiCMDragInventories = new Dictionary<string, GameObject>();
	private Dictionary<string, string> uiAnimationBlinkInProccessesID = new Dictionary<string, string>();

	public static UICMField get
	{
		get { return Singleton<UICMField>.Instance; }
	}

	public bool inited { get; set; }

	public bool visible { get; set; }

	public bool resizable
	{
		get { return uiResizableByScreenSize; }
		set { uiResizableByScreenSize = value; }
	}

	public string name
	{
		get { return transform.name; }
		set { transform.name = value; }
	}

	void Awake()
	{
		UI_DoBuild();
	}

	public void UI_DoInit()
	{
		if (!inited)
		{
			UI_DoBuild();
			UIHanlder.get.UI_Add(this);
			inited = true;
		}
	}

	/// <summary>
	/// The menu's parts: the background window, the buttons and selectors rows that a drag hides,
	/// and the parent of the items. The items find the first three by name two levels up.
	/// </summary>
	private void UI_DoBuild()
	{
		if (uiCMInventoriesParent != null)
		{
			return;
		}

		if (panel == null)
		{
			panel = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, "panel");
		}

		uiCMBackgroundWindow = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_drag_window");
		uiCMBackgroundWindow.AddComponent<UI2DSprite>();
		uiCMButtons = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_drag_buttons");
		uiCMSelectors = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_selectors");
		uiCMInventoriesParent = GOM.CreateObjectLocal(panel, Vector3.zero, Vector3.one, "ui_context_menu_items");

		panel.SetActive(false);
	}

	/// <summary>
	/// Opens the menu for the field already assigned.
	/// </summary>
	public void UI_DoVisible()
	{
		if (buildingType != null)
		{
			UI_DoVisible_ByType(buildingType);
		}
	}

	/// <summary>
	/// Opens the menu for this field. An open menu is closed first, so its items are rebuilt.
	/// </summary>
	public void UI_DoVisible_ByType(BuildingTypeField _buildingType)
	{
		UI_DoInit();

		if (visible)
		{
			UI_DoHide();
		}

		buildingType = _buildingType;

		UIHanlder.get.UI_Close_BesidesThis(this);

		panel.SetActive(true);
		uiCMBackgroundWindow.SetActive(true);
		uiCMButtons.SetActive(true);
		uiCMSelectors.SetActive(true);
		ui_cm_background_visible = true;

		UI_SetPosition();
		UI_Items_Create();

		visible = true;
		UI_AnimationBlinkCheck();
		UIHanlder.get.UI_DoVisibled(this);
	}

	public void UI_DoHide()
	{
		if (visible)
		{
			UI_AnimationBlinkStop();
			UI_DoClear();
			panel.SetActive(false);
			visible = false;
			UIHanlder.get.UI_Hided(this);
		}
	}

	/// <summary>
	/// Hides the background while a gather drag goes on over the fields; the items stay.
	/// </summary>
	public void UI_DoHide_Background()
	{
		ui_cm_background_visible = false;
		uiCMBackgroundWindow.SetActive(false);
	}

	/// <summary>
	/// Refreshes the counts of the shown items from the player's stock.
	/// </summary>
	public void UI_DoUpdate()
	{
		if (!visible)
		{
			return;
		}

		foreach (GameObject uiItem in uiCMDragInventories.Values)
		{
			if (uiItem != null)
			{
				uiItem.GetComponent<UICMDADField>().UI_DoUpdate();
			}
		}
	}

	public void UI_DoResizeByScreenSize()
	{
	}

	/// <summary>
	/// A ripe field offers its gather tools; any other field offers the crops it can grow.
	/// </summary>
	public InventoryData[] GetInventories
	{
		get
		{
			string[] inventoryIDs = buildingType.data.RequireID.ToArray();

			if (buildingType.HasAddInventory && buildingType.inventoryCompleted)
			{
				return InventoryHandler.get.data.GetInventoriesByIDs(inventoryIDs).Where(b => b != null && b.Type == TypesData.TYPE_INVENTORY_GATHER).ToArray();
			}

			return InventoryHandler.get.data.GetInventoriesByIDSortingByLevelTwo(inventoryIDs).Where(b => b.Type == TypesData.TYPE_INVENTORY_SILO).ToArray();
		}
	}

	public void UI_Items_Create()
	{
		InventoryData[] inventories = GetInventories;

		for (int i = 0; i < inventories.Length; i++)
		{
			UI_Item_Create(inventories[i], inventories.Length, i);
		}
	}

	/// <summary>
	/// Builds one draggable item: sprite, count label, arrow, the hidden info panel the item looks
	/// up by name, and a collider for the touch.
	/// </summary>
	private void UI_Item_Create(InventoryData inventoryData, int inventoriesCount, int inventoryIteration)
	{
		Vector3 localPosition = new Vector3((inventoryIteration - (inventoriesCount - 1) / 2f) * 150f, 60f, 0f);
		GameObject uiItem = GOM.CreateObjectLocal(uiCMInventoriesParent, localPosition, Vector3.one, "ITEM_[" + inventoryData.ID + "]");

		UI2DSprite uiItemSprite = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_sprite").AddComponent<UI2DSprite>();
		uiItemSprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventoryData.InventoryType[0].objectName);
		SpriteSize.SetMiddle(uiItemSprite, 140);

		UILabel countLabel = GOM.CreateObjectLocal(uiItem, new Vector3(-80f, 50f, 0f), Vector3.one, "item_count").AddComponent<UILabel>();
		countLabel.text = inventoryData.Count.ToString();
		// The gather tool is not counted.
		countLabel.gameObject.SetActive(inventoryData.Type != TypesData.TYPE_INVENTORY_GATHER);

		GameObject arrowObject = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_arrow");
		GameObject infoPanelObject = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_info_panel_barn");
		GameObject infoMessageObject = GOM.CreateObjectLocal(uiItem, Vector3.zero, Vector3.one, "item_info_message");
		infoMessageObject.SetActive(false);

		BoxCollider boxCollider = uiItem.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(140, 140, 3);

		UICMDADField dad = uiItem.AddComponent<UICMDADField>();
		dad.inventoryData = inventoryData;
		dad.buildingType = buildingType;
		dad.uiItemCountLabel = countLabel;
		dad.uiItemCountObject = countLabel.gameObject;
		dad.uiStoreItemArrowObject = arrowObject;
		dad.uiItemInfoMessageObject = infoMessageObject;
		dad.uiStoreItemInfoPanelObject = infoPanelObject;
		// Reads the item's world position as the place it returns to after a drag.
		dad.UI_DoInit();

		if (!uiCMDragInventories.ContainsKey(inventoryData.ID))
		{
			uiCMDragInventories.Add(inventoryData.ID, uiItem);
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the loop may change the child list.
	/// </summary>
	public void UI_DoClear()
	{
		foreach (Transform uiItem in uiCMInventoriesParent.transform)
		{
			Destroy(uiItem.gameObject);
		}
		uiCMDragInventories.Clear();
	}

	/// <summary>
	/// Puts the panel on the field and lets the camera bring both into view.
	/// </summary>
	public void UI_SetPosition()
	{
		panel.transform.localPosition = Vector3.zero;
		CameraHandler.get.moveToObject = true;
		CameraHandler.get.CameraRepositionToPoint(CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition), panel);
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

	private void UI_AnimationBlinkCheck()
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
