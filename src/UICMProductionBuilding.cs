/*
 * Runs the context menu of a production building: UI_DoVisible_By_Type picks the building, and
 * UI_DoVisible builds the page of items the building can make, fills the production slots with
 * queued items plus an add-slot button, and moves the camera so the panel sits near the building.
 * State shared across calls lives in buildingType, currentPage, maxPages, the ID-to-object map
 * uiCMDragInventories and the tween ID fields. Almost every change (speed-up, new slot, page
 * change, item update) refreshes by calling UI_DoHide then UI_DoVisible, which destroys and
 * rebuilds the item objects and page selectors. Speed-up and add-slot need two taps: the first
 * sets a flag and starts a pulse tween, the second acts. Each show clears both flags again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;

public class UICMProductionBuilding : MonoBehaviour, IUIProvider 
{
	/// <summary>
	/// Callers reach the menu through this shared instance rather than a direct reference.
	/// </summary>
	public static UICMProductionBuilding get {
		get {
			return Singleton<UICMProductionBuilding>.Instance;
		}
	}
	
	public GameObject panel;
	/// <summary>
	/// Set once by UI_DoInit so the dictionaries and button wiring are created only once.
	/// </summary>
	public bool inited {get;set;}
	
	/// <summary>
	/// Changed only by UI_DoVisible and UI_DoHide; the update handlers do nothing while it is
	/// false.
	/// </summary>
	public bool visible {
		get; set;
	}
	
	public bool resizable {
		get {
			return this.uiResizableByScreenSize;
		}
		
		set {
			this.uiResizableByScreenSize = value;
		}
	}
	
	public string name {
		get {
			return this.transform.name;
		}
		
		set {
			this.transform.name = value;
		}
	}
	
	public bool uiResizableByScreenSize;
	public GameObject uiCMDragParent;
	public GameObject uiCMDropParent;
	public GameObject uiCMInventoriesParent;
	public GameObject uiCMPageLittleChangeButtonObject;
	public GameObject uiCMPageBigChangeButtonObject;
	public UI2DSprite uiCMBackground;
	
	/// <summary>
	/// Index 0 is the small background, used for pages of at most two items when the building has
	/// fewer than five in total; index 1 is used otherwise (see UI_SetBackground).
	/// </summary>
	public Sprite[] uiCMBackgroundSprites = new Sprite[2];
	public GameObject uiCMSelectorPanel;
	
	public BuildingTypeProductionBuilding buildingType;
	/// <summary>
	/// One-based once paging starts; 0 means not yet paged and becomes 1 in GetPageInventories.
	/// SetActiveSelector reads index currentPage - 1.
	/// </summary>
	public int currentPage = 0;
	/// <summary>
	/// Written by GetPageInventories only when the building has more than five items;
	/// Page_Change_Next wraps back to 1 after it.
	/// </summary>
	public int maxPages = 0;
	public string uiCMDropSlotNamePart = "cm_slot_";
	/// <summary>
	/// Seven slot objects. Their children cm_slot_CMAddSlot, cm_slot_icon, cm_slot_item_icon and
	/// cm_slot_item_background are looked up by name.
	/// </summary>
	public GameObject[] uiCMDropSlotsObjects = new GameObject[7];
	/// <summary>
	/// After Drop_Menu_Items_Visible this holds the index of the last shown slot, not a count.
	/// </summary>
	public int uiCMBuildingSlotsCount;
	public int uiCMBuildingSlotAddRubyPrice;
	public GameObject uiCMSelectorItemPrefab;
	/// <summary>
	/// Rebuilt by Create_Selectors on every show; left empty when there is only one page.
	/// </summary>
	private List<GameObject> selectors;
	public GameObject uiCMMainItemSpeedUpButon;
	public UILabel uiCMMainItemRemainingTimeLabel;
	public UILabel uiCMMainItemSpeedUpCoastLabel;
	public UILabel uiCMBuildingName;
	public UILabel uiCMSecondItemWaitingLabel;
	
	public GameObject uiCMDragItemPrefab;
	
	/// <summary>
	/// Inventory ID whose speed-up button should pulse; an empty string disables the pulse.
	/// </summary>
	public string uiAnimationBlinkTargetID;
	/// <summary>
	/// Tween ID of the running speed-up pulse; an empty string means none, which lets a new one
	/// start.
	/// </summary>
	public string uiAnimationHTID;
	
	/// <summary>
	/// Item IDs whose icons should pulse when they are on the shown page; kept free of duplicates.
	/// </summary>
	public List<string> uiAnimationBlinkTargetsID = new List<string>();
	
	/// <summary>
	/// Item ID to tween ID for running icon pulses; this allows at most one pulse per item.
	/// </summary>
	public Dictionary<string, string> uiAnimationBlinkInProccessesID;
	
	/// <summary>
	/// Item ID to the item object on the current page. On duplicate IDs the first object is kept.
	/// Cleared on hide.
	/// </summary>
	public Dictionary<string, GameObject> uiCMDragInventories;
	
	// Inited
	public void UI_DoInit()
	{
		// The dictionaries must exist before any show stores items or pulses in them.
		if (!this.inited) {
			uiCMDragInventories = new Dictionary<string, GameObject>();
			uiAnimationBlinkInProccessesID = new Dictionary<string, string>();
			// The prefab's buttons: the page buttons, the speed-up and each slot's add-slot button.
			UIScreenPrefabs.Button(uiCMPageBigChangeButtonObject, gameObject, "Page_Change_Next");
			UIScreenPrefabs.Button(uiCMPageLittleChangeButtonObject, gameObject, "Page_Change_Next");
			UIScreenPrefabs.Button(uiCMMainItemSpeedUpButon, gameObject, "SpeedUp_Inventory");
			// Each slot's add-slot child is wired to UI_AddSlot, although only one is shown at a
			// time.
			foreach (GameObject slot in uiCMDropSlotsObjects) UIScreenPrefabs.Button(slot.transform.FindChild("cm_slot_CMAddSlot").gameObject, gameObject, "UI_AddSlot");
			// Registers the menu with UIHanlder, which later closes it or is told when it hides.
			UIHanlder.get.UI_Add(this);
			this.inited = true;
		}
	}
	
	//*CONTEXT_MENU_VISIBLED
	public void UI_DoVisible()
	{
		// Init runs first so the dictionaries exist before Items_Create fills them.
		this.UI_DoInit();
		
		// When already visible, the else branch hides and calls back in. UI_DoHide has cleared
		// visible by then, so the second call rebuilds through this branch.
		if (!this.visible) {
			
			// Without a building nothing is built, but visible still becomes true below.
			if (this.buildingType != null) {
				
				UIHanlder.get.UI_Close_BesidesThis( this );

				// Cleared until the next UI_DoUpdate or UI_DoUpdate_Value writes the remaining
				// time.
				uiCMMainItemRemainingTimeLabel.text = string.Empty;
				
				// Activates the panel and starts the positioning coroutine.
				UI_DoVisible_Animation();
				
				// Create items
                this.Items_Create();
				
		        // visible items on drop menu where items are in productions
		        Drop_Menu_Items_Visible();
				
				// Speed up animation
				UI_AnimationBlinkSpeedUpButton_Start();
				
				// This must follow Items_Create. The blink check looks up item objects in
				// uiCMDragInventories, and StartCoroutine runs Items_Create_Coroutine up to its
				// yield before returning, so the objects are already there.
				UI_AnimationBlinkCheck();
				
				UIHanlder.get.UI_DoVisibled(this);
			}
			
			visible = true;
		} else {
			this.UI_DoHide();
			this.UI_DoVisible();
		}
		
		// The next tap on speed-up or add-slot counts as a first tap again, including after a
		// rebuild caused by an action.
		canSpeedUp = false;
		canAddSlot = false;
	}
	
	public bool uiOnUpdatedPosition;
	/// <summary>
	/// These four hold raw values; the matching properties return them multiplied by the UI root
	/// scale.
	/// </summary>
	public float uiContextMenuAdditionalSizeXRight;
	public float uiContextMenuAdditionalSizeXLeft;
	public float uiContextMenuAdditionalSizeYUp;
	public float uiContextMenuAdditionalSizeYDown;
	
	/// <summary>
	/// Default menu extents in unscaled units, multiplied by the root scale in the
	/// UiContextMenuSize properties.
	/// </summary>
	private float uiContextMenuSizeUpDefault = 750f;
	private float uiContextMenuSizeDownDefault = 425f;
	private float uiContextMenuSizeLeftDefault = 550f;
	private float uiContextMenuSizeRightDefault = 850f;
	
	public int uiCMHeight = 865;
	public int uiCMWidth = 1153;
	
	//*CONTEXT_MENU_HIDED
	public void UI_DoHide()
	{
		// The guard makes a repeated hide do nothing, so UI_DoHide is harmless before a rebuild.
		if (visible) {
			// Hides the panel and destroys the item and selector objects, so the next show builds
			// fresh ones.
			UI_DoHide_Animation();
			visible = false;
			UIHanlder.get.UI_Hided(this);
			// Stops the building's colour blink, which UI_DoVisible_By_Type also stops before
			// switching buildings.
			buildingType.SetColor_Blink_Stop();
			// #ANIMATION
			UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
			UI_AnimationBlinkSpeedUpButton_Double_Tap_Slot_Stop();
			// The items' blinks end with their objects, so the next show can start them again.
			UI_AnimationBlinkStop();
		}
	}
	
	//*CONTEXT_MENU_UPDATED
	public void UI_DoUpdate()
	{
		if (visible) {
			// The current production's TimeAction is looked up by the item's UID on each call to
			// refresh the time and the price labels.
			if(buildingType != null && buildingType.inventoryCurrent != null) {
				TimeAction timeAction = TimeActionHandler.get.GetTimeActionByUID(buildingType.inventoryCurrent.UID);
				if(timeAction != null) {
					uiCMMainItemRemainingTimeLabel.text = TimeActionHandler.get.TimeToString(timeAction.RemainingTime);
					uiCMMainItemSpeedUpCoastLabel.text = TimeActionHandler.get.SpeedUp_Coast(timeAction).ToString();
					
					// #TUTORIAL [free speed up]
					if(TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY && TutorialHandler.get.currentTutorialData.TargetID[1].Equals(buildingType.inventoryCurrent.ID) && LevelHandler.get.Level < 6) {
						// Only the label shows 0 here; SpeedUp_Inventory still passes
						// SpeedUp_Coast of the TimeAction to Inventory_SpeedUp. Example: level 5,
						// with a tutorial that waits for this item, shows "0".
						uiCMMainItemSpeedUpCoastLabel.text = "0";
					}
				}
			}
		} else {
			
		}
	}
	
	//*CONTEXT_MENU_UPDATED_RESIZE_BY_SCREEN_SIZE
	public void UI_DoResizeByScreenSize()
	{
		
	}

	/// <summary>
	/// Entry point for opening the menu on a building. It also works while the menu is already open
	/// for another building.
	/// </summary>
	public void UI_DoVisible_By_Type(BuildingTypeProductionBuilding _buildingType)
	{
		// Stops the previous building's blink before the menu moves to a new building.
		if (this.buildingType != null) {
			this.buildingType.SetColor_Blink_Stop();
		}
		
		// Another building's menu starts on its first page.
		if (this.buildingType != _buildingType) {
			this.currentPage = 0;
		}
		
		this.buildingType = _buildingType;
		
		this.uiCMBuildingName.text = this.buildingType.data.Name;
		
		// If the menu is already visible, this rebuilds it for the new building through the else
		// branch.
		this.UI_DoVisible();
	}
	
	/// <summary>
	/// Same refresh as UI_DoUpdate, but with a TimeAction passed in. The as cast turns any other
	/// object into null, and then the labels are left unchanged.
	/// </summary>
	public void UI_DoUpdate_Value(object returnObject)
	{
		if (visible) {
			TimeAction timeAction = returnObject as TimeAction;
			
			if(buildingType != null && timeAction != null) {
			    uiCMMainItemRemainingTimeLabel.text = TimeActionHandler.get.TimeToString(timeAction.RemainingTime);
			    uiCMMainItemSpeedUpCoastLabel.text = TimeActionHandler.get.SpeedUp_Coast(timeAction).ToString();
					
                // #TUTORIAL [free speed up]
				if(TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY && TutorialHandler.get.currentTutorialData.TargetID[1].Equals(buildingType.inventoryCurrent.ID) && LevelHandler.get.Level < 6) {
					uiCMMainItemSpeedUpCoastLabel.text = "0";
				}
			}
		}
	}
	
	public void UI_DoUpdate_Items(BuildingTypeProductionBuilding fromUpdateBuildinType)
	{
		// Only an update for the building being shown triggers a rebuild.
		if (fromUpdateBuildinType == buildingType) {
			UI_DoHide();
			UI_DoVisible();
			// The rebuild leaves the time label cleared until the next update tick.
			uiCMMainItemRemainingTimeLabel.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Uses the small background when the page has at most two items and the building has fewer
	/// than five. Example: 2 on the page of 4 gives 342x286 at (135, -42); 2 on a page of 7 gives
	/// the large 480x438 layout at (50, 50).
	/// </summary>
	public void ReboundUI(int inventoryCount, int allInventoriesCount)
	{
		if (inventoryCount <= 2 && allInventoriesCount < 5) {
			uiCMBackground.width = 342;
			uiCMBackground.height = 286;
			uiCMBackground.transform.localPosition = new Vector3(135, -42, 0);
		} else {
			uiCMBackground.width = 480;
			uiCMBackground.height = 438;
			uiCMBackground.transform.localPosition = new Vector3(50, 50, 0);
		}
	}
	
	public bool canSpeedUp;
	public bool canAddSlot;
	/// <summary>
	/// The add-slot button placed by the last show. It stays null until a show places one.
	/// </summary>
	private GameObject cmAddSlot;
	/// <summary>
	/// Set in Drop_Menu_Items_Visible_Coroutine to (last shown slot index + 1) * 3 and charged by
	/// UI_AddSlot.
	/// </summary>
	private int slotRubyPrice = 1;
	
	public void SpeedUp_Inventory()
	{
		if (buildingType != null) {
			// Second tap, with something in production: it acts.
			if(buildingType.inventoryCurrent != null && canSpeedUp) {
				
				// GameLogic is told about the speed-up, by item ID, before the TimeAction is
				// looked up.
				GameLogic.get.Update_Building_OnMap_SpeedUp(buildingType.inventoryCurrent.ID);
				
				TimeAction timeAction = TimeActionHandler.get.GetTimeActionByUID(buildingType.inventoryCurrent.UID);
				
				AudioHandler.get.AudioPlay( "speed_up", this.gameObject );
				// Stop animation
				UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
				
                // The item is sped up at the current SpeedUp_Coast, and then the menu is rebuilt;
                // the rebuild also clears canSpeedUp.
                if(timeAction != null) {
					buildingType.Inventory_SpeedUp(TimeActionHandler.get.SpeedUp_Coast(timeAction));
					this.UI_DoHide();
					this.UI_DoVisible();
				}
			} else {
				//+++ pop up double tap prototype
				UIPopupMessage.get.UI_DoVisible("Tap again to speed up!");
				canSpeedUp = true; 
				UI_AnimationBlinkSpeedUpButton_Double_Tap_Start();
			}
		}
	}
	
	public void Create_Selectors()
	{
		selectors = new List<GameObject>();
		Vector3 scale = new Vector3(0.3f, 0.3f, 0.3f);
        Vector3 selectorTempPosition = new Vector3(0, 0, 0);
		Vector3 selectorStartPosition = new Vector3(-40, 20, 0);
		string[] inventoryIDs = buildingType.data.RequireID.ToArray();
        InventoryData[] inventories = InventoryHandler.get.data.GetInventoriesByIDSortingByLevelTwo (inventoryIDs);
		// One selector per page of five. Example: 12 items give Mathf.CeilToInt(2.4) = 3.
		int selectorCount = Mathf.CeilToInt(inventories.Length / 5f);	
		
		// A single page gets no selectors and leaves the list empty.
		if(selectorCount <= 1) {
			return;
		}
		
		for(int i = 0; i < selectorCount; i++) {
			GameObject selector = GOM.InstantiateObjectLocal(uiCMSelectorItemPrefab, this.uiCMSelectorPanel, selectorTempPosition, scale, "Selector");
			// Each selector sits (-40, 20) from the one before, so three land at (0,0), (-40,20)
			// and (-80,40).
			selectorTempPosition += selectorStartPosition;
			selectors.Add(selector);
		}
		
		// This depends on currentPage having been set by GetPageInventories, which Items_Create
		// runs before calling this method.
		SetActiveSelector();
	}
	
	public void SetActiveSelector()
	{
		// Hides the dark overlay on the current page's selector only. This needs currentPage to be
		// at least 1.
		GameObject selector = selectors[this.currentPage - 1];
		GameObject selectorDark = selector.transform.Find("ui_context_menu_selector_dark").gameObject;
		selectorDark.SetActive(false);
	}
	
	public void SelectorsRelocate(int inventoryCount, int allInventoriesCount)
	{
		// Moves the selector panel, then moves to the same spot the page button of the matching
		// layout: the little one for at most two items, the big one otherwise.
		this.uiCMSelectorPanel.transform.localPosition = new Vector3(-315, 260, 0);
		
		if (inventoryCount <= 2) {
			this.uiCMPageLittleChangeButtonObject.transform.localPosition = new Vector3(27, -231, 0);
		} else {
			this.uiCMPageBigChangeButtonObject.transform.localPosition = new Vector3(27, -231, 0);
		}
	}
	
	#region visible_animation
	public void UI_DoVisible_Animation()
	{
        // Shows the panel, then starts the coroutine that places it near the building.
        panel.SetActive(true);
		
		UI_SetPosition ();
	}
	#endregion
	
	#region hide_animation
	public void UI_DoHide_Animation()
	{
        panel.SetActive(false);
		
		// Destroy takes effect at the end of the frame, so childCount stays the same and indexing
		// by i reaches every child.
		for (int i = 0; i < uiCMInventoriesParent.transform.childCount; ++i) {
            GameObject.Destroy(uiCMInventoriesParent.transform.GetChild(i).gameObject);
        }
		// The next show stores its new item objects for the blinks.
		uiCMDragInventories.Clear();
		
		// Selector destroy on visible = false!!!!!!
		for (int i = 0; i < uiCMSelectorPanel.transform.childCount; ++i) {
            GameObject.Destroy(uiCMSelectorPanel.transform.GetChild(i).gameObject);
        }
	}
	#endregion
	
	
	//*CONTEXT_MENU_ITEM_BUILD
	/// <summary>
	/// Items create.
	/// </summary>
    public void Items_Create()
	{
		// The coroutine runs up to its yield right away. Items, currentPage and maxPages are
		// therefore set before Create_Selectors reads currentPage.
		StartCoroutine(Items_Create_Coroutine());
		Create_Selectors();
    }
	
	IEnumerator Items_Create_Coroutine()
    {
		// Builds the current page's items, then sets the background and layout; the yield only
		// ends the coroutine.
		InventoryData[] inventoriesByPage = GetPageInventories;
		
		for(int i = 0; i < inventoriesByPage.Length; i++) {
			Item_Create(inventoriesByPage[i], inventoriesByPage.Length, i);
		}
		
		UI_SetBackground(inventoriesByPage.Length);
		yield return null;
	}
	
	public void Item_Create(InventoryData inventoryData, int inventoriesCount, int inventoryIteration)
	{
		// Each item object is named ITEM_[ID] and placed according to its index and the number of
		// items on the page.
		GameObject inventoryItemGameObject = GOM.InstantiateObjectLocal( uiCMDragItemPrefab,  uiCMInventoriesParent, Vector3.zero, Vector3.one, "ITEM_[" + inventoryData.ID + "]");
		inventoryItemGameObject.transform.localPosition = GetInventoryLocalPosition(inventoryIteration, inventoriesCount);
		
		UI2DSprite itemSprite = GOM.FindInChild<UI2DSprite>(inventoryItemGameObject, "item_sprite");
		
		// The icon comes from the first entry of the item's InventoryType, and its size is fitted
		// to 140.
		itemSprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventoryData.InventoryType[0].objectName);
		itemSprite.material = GOM.MaterialBySpriteName(itemSprite.sprite2D, false, false);
		SpriteSize.SetMiddle(itemSprite, 140);
		
		UILabel itemCount = GOM.FindInChild<UILabel>(inventoryItemGameObject, "item_count");
		itemCount.text = inventoryData.Count + "";
		
		
		// The same child is found again; the drag component below uses this reference.
		UILabel itemCountLabel = GOM.FindInChild<UILabel> (inventoryItemGameObject, "item_count");
		itemCountLabel.text = inventoryData.Count + "";
		
		UICMDADProductionBuilding dad = inventoryItemGameObject.transform.GetOrAddComponent<UICMDADProductionBuilding>();
		dad.inventoryData = inventoryData;
		// UI_DoInit runs before buildingType and the label fields below are set on the component.
		dad.UI_DoInit();
		dad.buildingType = this.buildingType;
		dad.uiItemCountLabel = itemCountLabel;
		dad.uiItemCountObject = itemCountLabel.gameObject;
		dad.uiStoreItemArrowObject = inventoryItemGameObject.transform.FindChild("item_arrow").gameObject;
		
		// Barn items hide their count label.
		if (inventoryData.Type == TypesData.TYPE_INVENTORY_BARN) {
			dad.uiItemCountObject.SetActive(false);
		}
		
		// A 150x150 collider gives the item an area that receives touches.
		BoxCollider boxCollider = inventoryItemGameObject.transform.GetOrAddComponent<BoxCollider> ();
		boxCollider.size = new Vector3(150,150,1);
		
		// If an ID appears twice, the first object is kept for the blink lookup.
		if(!uiCMDragInventories.ContainsKey(inventoryData.ID)) {
			uiCMDragInventories.Add(inventoryData.ID, inventoryItemGameObject);
		}
	}

	/// <summary>
	/// Pages hold five items: page 1 is 0..4, page 2 is 5..9, page 3 is 10..14; other page numbers are
	/// not handled here. Also shows the big or little page button as a side effect.
	/// </summary>
	public InventoryData[] GetPageInventories {
		get {
			string[] inventoryIDs = buildingType.data.RequireID.ToArray();
			// Sorted by Level by Used inventories
			InventoryData[] inventoriesSorted = InventoryHandler.get.data.GetInventoriesByIDSortingByLevelTwo(inventoryIDs);
			
			InventoryData[] inventoriesPageSorted = null;
			
			int inventoriesLength = inventoriesSorted.Length;
			
			// if inventories is 5 > pages is exist
			if(inventoriesLength > 5) {
				// Example: 12 items give maxPages = Mathf.CeilToInt(2.4) = 3. Page 2 asks for 5 to
				// Mathf.Min(10, 12) = 10, and page 3 for 10 to Mathf.Min(15, 12) = 12.
				maxPages = Mathf.CeilToInt(inventoriesSorted.Length / 5f);
				
				// The first show of a paged building starts on page 1.
				if(currentPage == 0) {
					currentPage = 1;
				}
				
				if(currentPage == 1) {
					inventoriesPageSorted = GOM.InventoriesRange(inventoriesSorted, 0, 5);
					inventoriesLength = inventoriesPageSorted.Length;
				} else if(currentPage == 2) {
					inventoriesPageSorted = GOM.InventoriesRange(inventoriesSorted, 5, Mathf.Min(10, inventoriesLength));
					inventoriesLength = inventoriesPageSorted.Length;
				} else if(currentPage == 3) {
					inventoriesPageSorted = GOM.InventoriesRange(inventoriesSorted, 10, Mathf.Min(15, inventoriesLength));	
					inventoriesLength = inventoriesPageSorted.Length;
				}
			} else {
				// First page & give all the inventories
				Page_Big_Change_Button_Visible(false);
				Page_Little_Change_Button_Visible(false);
				return inventoriesSorted;
			}
			
			// A full page shows the big page button and a shorter page shows the little one. Both
			// buttons call Page_Change_Next.
			if(inventoriesPageSorted.Length >= 5) {
				Page_Big_Change_Button_Visible(true);
				Page_Little_Change_Button_Visible(false);
				
				return inventoriesPageSorted;
			} else {
				Page_Big_Change_Button_Visible(false);
				Page_Little_Change_Button_Visible(true);
				
				return inventoriesPageSorted;
			}
		}
	}
	
	public void Page_Change_Next()
	{
		// Wraps past the last page. Example: with maxPages 3, page 3 becomes 4, then 1. With
		// maxPages 0, page 0 becomes 1, which is over 0, so it is set to 1.
		this.currentPage += 1;
		
		if (currentPage < 1) {
			this.currentPage = 1;
		} else if (currentPage > maxPages) {
			this.currentPage = 1;
		}
		
		// Rebuilds everything so the new page's items and selectors replace the old ones.
		UI_DoHide();
		UI_DoVisible();
	}
	
	//*CONTEXT_MENU_ITEM_BUILD_END
	
	//---DROP_MENU_ITEMS---//
	public void Drop_Menu_Items_Visible()
	{
		StartCoroutine(Drop_Menu_Items_Visible_Coroutine());
	}
	
	IEnumerator Drop_Menu_Items_Visible_Coroutine()
	{
		// The building's slot count is turned into the index of the last slot shown. Example: 3
		// slots give 2, so slots 0 to 2 appear; 1 or 0 slots give 1, so slots 0 and 1 appear.
		this.uiCMBuildingSlotsCount = this.buildingType.GetSlotsCount;
		InventoryData[] inventoriesInProduction = this.buildingType.inventoriesInProduction.ToArray();
		
		if (uiCMBuildingSlotsCount - 1 > 0) {
			uiCMBuildingSlotsCount -= 1;
		} else {
			uiCMBuildingSlotsCount = 1;
		}
		
		// The speed-up button is shown only while something is in production.
		uiCMMainItemSpeedUpButon.SetActive(inventoriesInProduction.Length > 0);
		
		for(int i = 0; i < uiCMDropSlotsObjects.Length; i++) {
			GameObject slotObject = uiCMDropSlotsObjects[i];
			
			if( i <= uiCMBuildingSlotsCount ) {
				slotObject.SetActive(true);
				int buildingItemsInProductionCount = inventoriesInProduction.Length;
				// The waiting label shows when more than one item is queued. It is set on each
				// shown slot, always to the same value.
				if(buildingItemsInProductionCount > 1) {
					uiCMSecondItemWaitingLabel.gameObject.SetActive(true);
				} else {
					uiCMSecondItemWaitingLabel.gameObject.SetActive(false);
				}
				
				// Slot i shows queued item i. Its depth of 300 + i keeps later slots above earlier
				// ones.
				if(i < buildingItemsInProductionCount) {
					GameObject cm_slot_item_icon = slotObject.transform.FindChild("cm_slot_item_icon").gameObject;
					cm_slot_item_icon.SetActive(true);
					
					UI2DSprite sprite = cm_slot_item_icon.GetComponent<UI2DSprite>();
					sprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventoriesInProduction[i].InventoryType[0].objectName);
					sprite.material = GOM.MaterialBySpriteName(sprite.sprite2D, false, false);
					SpriteSize.SetMiddle(sprite, 140);
					sprite.depth = 300 + i;
					
					// The slot's component holds the queued item, and the slot object, for that
					// slot.
					UICMItemProductionBuilding ui_cm_item = slotObject.transform.GetOrAddComponent<UICMItemProductionBuilding>();
					ui_cm_item.inventory_data = inventoriesInProduction[i];
					ui_cm_item.item_object = slotObject;
					
					// цены на слот добавление, их отмена 
					slotObject.transform.FindChild("cm_slot_icon").gameObject.SetActive(false);
					slotObject.transform.FindChild("cm_slot_CMAddSlot").gameObject.SetActive(false);
				} else {
					// цены на слот добавление, их отмена 
					slotObject.transform.FindChild("cm_slot_CMAddSlot").gameObject.SetActive(false);
					slotObject.transform.FindChild("cm_slot_item_icon").gameObject.SetActive(false);
					slotObject.transform.FindChild("cm_slot_icon").gameObject.SetActive(true);
					
					UICMItemProductionBuilding ui_cm_item = slotObject.transform.GetOrAddComponent<UICMItemProductionBuilding>();
					ui_cm_item.inventory_data = null;
				}
			} else {
				// Slots past the last shown index are hidden.
				slotObject.SetActive(false);
			}
		}
		
		// The slot after the last shown one becomes the add-slot button while it fits within the
		// seven objects. Example: index 2 puts it on slot 3, priced (2 + 1) * 3 = 9. Index 6
		// leaves no room, so none is placed.
		if(uiCMBuildingSlotsCount + 1 < 7) {
			GameObject lastSlotForAddSlot = uiCMDropSlotsObjects[uiCMBuildingSlotsCount + 1];
	        lastSlotForAddSlot.SetActive(true);

	        lastSlotForAddSlot.transform.FindChild("cm_slot_icon").gameObject.SetActive(false);
	        lastSlotForAddSlot.transform.FindChild("cm_slot_item_icon").gameObject.SetActive(false);

	        cmAddSlot = lastSlotForAddSlot.transform.FindChild("cm_slot_CMAddSlot").gameObject;
	        cmAddSlot.SetActive(true);

	        slotRubyPrice = (uiCMBuildingSlotsCount + 1) * 3;

	        // Slot price
	        UILabel slotRubyPriceLabel = GOM.FindInChild<UILabel>(this.cmAddSlot, "cm_slot_CMAddSlot_PriceLabel");

	        slotRubyPriceLabel.text = slotRubyPrice + "";
		}
		
		yield return null;
	}
	
	public void UI_Slot_Preview_Add(InventoryData inventoryData)
	{
		// The first free slot index equals the number of queued items. A preview is drawn only
		// while that is below the building's SlotsCount.
		int buildingSlotsCount = this.buildingType.inventoriesInProduction.Count;
		
		if(buildingSlotsCount < this.buildingType.data.SlotsCount) {
			GameObject slot_item_icon = uiCMDropSlotsObjects[buildingSlotsCount].transform.FindChild("cm_slot_item_icon").gameObject;
			slot_item_icon.SetActive(true);
			
			UI2DSprite slot_item_icon_sprite = slot_item_icon.transform.GetComponent<UI2DSprite>();
			
			slot_item_icon_sprite.sprite2D = ObjectPoolHandler.get.GetSprite(inventoryData.InventoryType[0].objectName);
			slot_item_icon_sprite.material = GOM.MaterialBySpriteName(slot_item_icon_sprite.sprite2D, false, false);
			SpriteSize.SetMiddle(slot_item_icon_sprite, 140);
			slot_item_icon_sprite.depth = 300 + buildingSlotsCount;
			
			GameObject slot_item_background = uiCMDropSlotsObjects[buildingSlotsCount].transform.FindChild("cm_slot_item_background").gameObject;
			TweenColor tweenColor = slot_item_background.GetComponent<TweenColor>();
			if (tweenColor == null) {
				// A TweenColor is added only when the background has none, so repeated previews
				// reuse one tween.
				tweenColor = slot_item_background.AddComponent<TweenColor>();
			}
			
			tweenColor.enabled = true;
			
			// The background loops between white and 30% alpha, one second each way.
			Color endColor = new Color(1f, 1f, 1f, 0.3f);

			tweenColor.from = Color.white;
			tweenColor.to = endColor;
			tweenColor.style = UITweener.Style.Loop;
			tweenColor.duration = 1.0f;
		}
	}
	
	public void UI_Slot_Preview_Remove()
	{
		// This must see the same queued count as UI_Slot_Preview_Add did, or it clears a different
		// slot.
		int buildingSlotsCount = this.buildingType.inventoriesInProduction.Count;
		
		if(buildingSlotsCount < this.buildingType.data.SlotsCount) {
			GameObject slot_item_icon = uiCMDropSlotsObjects[buildingSlotsCount].transform.FindChild("cm_slot_item_icon").gameObject;
			slot_item_icon.SetActive(false);
			
			GameObject slot_item_background = uiCMDropSlotsObjects[buildingSlotsCount].transform.FindChild("cm_slot_item_background").gameObject;
			UI2DSprite bitmap = slot_item_background.GetComponent<UI2DSprite>();
			
			// The colour is reset to white before the tween is disabled, because disabling it
			// leaves the colour mid-fade.
			bitmap.color = Color.white;
			
			TweenColor tw = slot_item_background.GetComponent<TweenColor>();
			if (tw != null) tw.enabled = false;
		}
	}
	
	public void UI_AddSlot()
	{
		// Adding stops once the building's data already has 7 slots.
		if(buildingType != null && buildingType.data.SlotsCount < 7) {
			if (canAddSlot) {
				// Second tap: charges slotRubyPrice if the player has enough rubies; otherwise the
				// ruby purchase screen opens.
				if (ResourceHandler.get.data.RubyCheckPrice(slotRubyPrice)) {
					UI_AnimationBlinkSpeedUpButton_Double_Tap_Slot_Stop();
					ResourceHandler.get.data.RemoveRuby(slotRubyPrice);
					// The price is also added to the building's rubyGAL list.
					buildingType.rubyGAL.Add(slotRubyPrice);
					buildingType.Inventory_Add_Slot();
					// The rebuild shows the new slot and computes the next price.
					UI_DoHide();
					UI_DoVisible();
				} else {
					UIInAppPurchase.get.UI_DoOpenRuby();
				}
			} else {
				// First tap: warns, sets the flag and pulses the add-slot button.
				UIPopupMessage.get.UI_DoVisible("Tap again to add slot!");
				canAddSlot = true;
				UI_AnimationBlinkSpeedUpButton_Double_Tap_Slot_Start();
			}
		}
	}
	
	
	//---BACKGROUND---
	public void UI_SetBackground(int inventoriesCount)
	{
		string[] inventoryIDs = buildingType.data.RequireID.ToArray();
        InventoryData[] inventories = InventoryHandler.get.data.GetInventoriesByIDSortingByLevelTwo (inventoryIDs);
		
		int inventoriesLength = inventories.Length;
		
		// The large sprite is used when the building has five or more items in total. Otherwise
		// the page count decides. Example: 3 items give sprite 1, 2 items give sprite 0.
		if (inventoriesLength >= 5) {
			uiCMBackground.sprite2D = uiCMBackgroundSprites[1];
		} else {
			if(inventoriesCount <= 2) {
				uiCMBackground.sprite2D = uiCMBackgroundSprites[0];
			} else {
				uiCMBackground.sprite2D = uiCMBackgroundSprites[1];
			}
		}
		
		// Moves a page button and resizes the background, using the same counts.
		SelectorsRelocate(inventoriesCount, inventoriesLength);
		ReboundUI(inventoriesCount, inventoriesLength);
	}
	
	//---POSITIONS---//
	private Vector3 GetInventoryLocalPosition (int iteration, int itemsCount)
	{
		// default = 0; => 5 icons
		Vector3 localPosition;
		localPosition = new Vector3 (); // default
		// Positions are numbered from 1. Any index a table does not cover keeps Vector3.zero.
		iteration += 1; // min = 1;
		
		// Fixed spot tables exist for 1 to 4 items; any larger count uses the five-spot table, so
		// paged layouts place indexes 0 to 4. Example: the third of three items goes to (32, 135).
		if (itemsCount == 1) {
			// 1 Item on map
			localPosition = new Vector3(130, -15, 0);
		} else if (itemsCount == 2) {
			if (iteration == 1) {
				localPosition = new Vector3(78, -98, 0);
			} else if (iteration == 2) {
				localPosition = new Vector3(237, 7, 0);
			}
		} else if (itemsCount == 3) {
			if (iteration == 1) {
				localPosition = new Vector3(78, -98, 0);
			} else if (iteration == 2) {
				localPosition = new Vector3(237, 7, 0);
			} else if (iteration == 3) {
				localPosition = new Vector3(32, 135, 0);
			}
		} else if (itemsCount == 4) {
			if (iteration == 1) {
				localPosition = new Vector3(78, -98, 0);	
			} else if (iteration == 2) {
				localPosition = new Vector3(237, 7, 0);	
			} else if (iteration == 3) {
				localPosition = new Vector3(-60, 45, 0);	
			} else if (iteration == 4) {
				localPosition = new Vector3(180, 180, 0);	
			}
		} else {
			if (iteration == 1) {
				localPosition = new Vector3(78, -98, 0);
			} else if (iteration == 2) {
				localPosition = new Vector3(237, 7, 0);
			} else if (iteration == 3) {
				localPosition = new Vector3(-105, 3, 0);
			} else if (iteration == 4) {
				localPosition = new Vector3(32, 130, 0);
			} else if (iteration == 5) {
				localPosition = new Vector3(216, 216, 0);
			}
		}
		
		return localPosition;
	}

	// #CONTEXTMENU_PAGECHANGE
	public void Page_Big_Change_Button_Visible(bool pageButtonVisible)
	{
		uiCMPageBigChangeButtonObject.SetActive(pageButtonVisible);
	}
	
	public void Page_Little_Change_Button_Visible(bool pageButtonVisible)
	{
		uiCMPageLittleChangeButtonObject.SetActive(pageButtonVisible);
	}
	
	//*CONTEXT_MENU_POSITION_BY_TYPE
	public void UI_SetPosition()
	{
		StartCoroutine(UI_Position());
	}
	
	IEnumerator UI_Position()
	{
		CellVector max = buildingType.Shape [0];
		foreach (CellVector cellPos in buildingType.Shape) {
			if (cellPos.x > max.x || cellPos.y > max.y) {
				max = cellPos;
			}
		}
		
		// Fixed local positions for the panel, the drop area and the name label, set before the
		// camera moves.
		panel.transform.localPosition = new Vector3 (-70f, -215f, 0f);
        uiCMDropParent.transform.localPosition = new Vector3 (225f, -50f, 0f);
		
		uiCMBuildingName.gameObject.transform.localPosition = new Vector3(-305f, -65f, 0f);
		
		CameraHandler.get.moveToObject = true;
		
		// World point of the building's top cell, plus the per-type UI offset from its data; the
		// camera is repositioned to this point.
		Vector3 v = CellHandler.get.CellVectorToWorldPosition(buildingType.GetCellPosition + buildingType.topCell) + new Vector3(buildingType.data.UiType.x, buildingType.data.UiType.y, 0);
		
		CameraHandler.get.CameraRepositionToPoint(v, panel);
		// If the panel's position, minus 0.275, falls below the friends button, the drop area is
		// lifted to 0.3 above that button in world y.
		if (panel.transform.position.y - (0.275f) < UIFriends.get.ui_friends_button_open.transform.position.y) {
			uiCMDropParent.transform.position = new Vector3(uiCMDropParent.transform.position.x, UIFriends.get.ui_friends_button_open.transform.position.y + 0.3f, 0f);
		}

		yield return null;
	}
	
	private Vector2 UiRootOffset
	{
		get 
		{
			float horizontal = GetUIRootPosition.x;
			float vertical = GetUIRootPosition.y;
			
			return new Vector2(horizontal, vertical);
		} 
	}
	
	public Vector3 GetUIRootPosition
	{
		get {
			return GameObjectHandler.get.uiRoot.transform.position;
		}
	}
	
	public float GetUIRootScale
	{
		get {
			return GameObjectHandler.get.uiRoot.transform.localScale.x;
		}
	}
	
	/// <summary>
	/// Scales by the x component of the UI root's local scale.
	/// </summary>
	public Vector3 UiRootScale(Vector3 value)
 	{
 		return value * GetUIRootScale;
 	}
 	
 	private float UiRootScale(float value)
 	{
 		return value * GetUIRootScale;
 	}
 	
 	private Vector3 UiRootScaleDevite(Vector3 value)
 	{
 		// Divides by the root scale and by 750 / orthographicSize. Example: value 1, root scale
 		// 0.5 and size 375 give 1 / 0.5 / 2 = 1.
 		return value / GetUIRootScale / (750 / CameraHandler.get.mainCamera.orthographicSize);
 	}
 	
 	private float UiRootScaleDevite(float value)
 	{
 		return value / GetUIRootScale / (750 / CameraHandler.get.mainCamera.orthographicSize);
 	}
 	
 	public float UiContextMenuSizeUp
	{
		get {
			// Each extent is its scaled default plus the scaled extra. Example: root scale 0.002
			// gives 1.5 plus the extra times 0.002.
			return UiRootScale(uiContextMenuSizeUpDefault) + UiContextMenuAdditionalSizeYUp;
		}
 	}
 	
 	public float UiContextMenuSizeDown
	{
		get {
			return UiRootScale(uiContextMenuSizeDownDefault) + UiContextMenuAdditionalSizeYDown;
		}
 	}
 	
 	public float UiContextMenuSizeLeft
	{
		get {
			return UiRootScale(uiContextMenuSizeLeftDefault) + UiContextMenuAdditionalSizeXLeft;
		}
 	}
 	
 	public float UiContextMenuSizeRight
	{
		get {
			return UiRootScale(uiContextMenuSizeRightDefault) + UiContextMenuAdditionalSizeXRight;
		}
 	}
	
	/// <summary>
	/// The getter returns the stored value scaled while the setter stores it raw. Example: set 100
	/// with root scale 0.002, and reading back gives 0.2.
	/// </summary>
	public float UiContextMenuAdditionalSizeXLeft
	{
		get {
			return UiRootScale(uiContextMenuAdditionalSizeXLeft);
		}
		set {
			uiContextMenuAdditionalSizeXLeft = value;
		}
	}
	
	public float UiContextMenuAdditionalSizeXRight
	{
		get {
			return UiRootScale(uiContextMenuAdditionalSizeXRight);
		}
		set {
			uiContextMenuAdditionalSizeXRight = value;
		}
	}
	
	public float UiContextMenuAdditionalSizeYUp
	{
		get {
			return UiRootScale(uiContextMenuAdditionalSizeYUp);
		}
		set {
			uiContextMenuAdditionalSizeYUp = value;
		}
	}
	
	public float UiContextMenuAdditionalSizeYDown
	{
		get {
			return UiRootScale(uiContextMenuAdditionalSizeYDown);
		}
		set {
			uiContextMenuAdditionalSizeYDown = value;
		}
	}
	
	// ---DRAG PANEL & DROP PANEL---
 	public void UIDragPanelAndDropPanelPosition()
 	{
		// The drag and drop parents sit symmetric about the centre, at plus and minus the UI
		// camera's orthographic size / 10000.
		float camSize = CameraHandler.get.uiCamera.orthographicSize / 10000f;
		uiCMDragParent.transform.localPosition = new Vector3(-camSize, 0, 0);
		uiCMDropParent.transform.localPosition = new Vector3(camSize, 0, 0);
 	}
	
	//#ANIMATION_SPEED_UP_BUTTON
	public void UI_AnimationBlinkSpeedUpButton_Start()
	{
		// Only one speed-up pulse runs at a time. It also needs the current item to be the target,
		// unfinished and not already sped up.
		if (!string.IsNullOrEmpty(uiAnimationHTID)) { // already moving - back
	        return;
	    }

	    if (buildingType == null) {
	        return;
	    }

	    if (buildingType.inventoryCurrent == null) {
	        return;
	    }
		
		if (buildingType.inventoryCurrent.ID != this.uiAnimationBlinkTargetID) {
			return;
		}
		
		TimeAction timeAction = TimeActionHandler.get.GetTimeActionByUID(buildingType.inventoryCurrent.UID);

	    if (timeAction == null) {
	        return;
	    }
		
		if (timeAction.PercentageComplete >= 1f || timeAction.SpeedUp) {
			return;
		}
		
		// A fresh ID lets the stop method kill exactly this tween.
		uiAnimationHTID = GOM.RandomString();
		
		Vector3[] motionPath = new Vector3[]{new Vector3(1f, 1f, 1f), new Vector3(1.15f, 1.15f, 1.15f)};
		
		// Scales the button between 1 and 1.15 over 0.5 seconds and loops forever until it is
		// killed.
		HOTween.To( uiCMMainItemSpeedUpButon.transform, 0.5f, new TweenParms().Prop( "localScale", new PlugVector3Path( motionPath, PathType.Linear ) ).Id(uiAnimationHTID).Loops(-1, LoopType.YoyoInverse) );
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Stop()
	{
		// Kills the pulse by its ID and empties the field, so a new pulse may start.
		GOM.HTIDKill( uiAnimationHTID );
		 
		uiAnimationHTID = string.Empty;
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Add(string targetID)
	{
		uiAnimationBlinkTargetID = targetID;
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Remove()
	{
		uiAnimationBlinkTargetID = string.Empty;
	}
	
	//#ANIMATION_BLINK
	public void UI_AnimationBlinkAdd(string targetID)
	{
		// Adding an ID already present does nothing.
		if(!uiAnimationBlinkTargetsID.Contains(targetID)) {
			uiAnimationBlinkTargetsID.Add(targetID);
		}
	}
	
	public void UI_AnimationBlinkRemove(string targetID)
	{
		if(uiAnimationBlinkTargetsID.Contains(targetID)) {
			uiAnimationBlinkTargetsID.Remove(targetID);
		}
	}
	
	public void UI_AnimationBlinkCheck()
	{
		// Only IDs with an object on the shown page start a pulse.
		for(int i = 0; i < uiAnimationBlinkTargetsID.Count; i++) {
			
			if(uiCMDragInventories.ContainsKey(uiAnimationBlinkTargetsID[i])) {
            	UI_AnimationBlinkStart(uiAnimationBlinkTargetsID[i], uiCMDragInventories[uiAnimationBlinkTargetsID[i]]);
			}
        }
	}
	
	public GameObject uiAnimationBlinkLastTarget;
	public void UI_AnimationBlinkStart(string itemID, GameObject targetObject)
	{
		string animationHTID = Guid.NewGuid().ToString();
		
		// An item that already has a pulse gets no second one; the new ID made above is then
		// discarded.
		if (!uiAnimationBlinkInProccessesID.ContainsKey(itemID)) {
			uiAnimationBlinkInProccessesID.Add(itemID, animationHTID);
	
			Vector3[] motionPath = new Vector3[]{new Vector3(1.15f, 1.15f, 1.15f)};
			uiAnimationBlinkLastTarget = targetObject;
			// Pulses the icon towards 1.15 scale, back and forth forever.
			HOTween.To( targetObject.transform, 0.5f, new TweenParms().Prop( "localScale", new PlugVector3Path( motionPath, PathType.Linear ) ).Id(animationHTID).Loops(-1, LoopType.Yoyo) );
		}
	}
	
	public void UI_AnimationBlinkStop()
	{
		// Keys and values are copied first because entries are removed inside the loop. The two
		// copies line up because a Dictionary lists its keys and values in the same order.
		if(uiAnimationBlinkTargetsID.Count > 0 && uiAnimationBlinkInProccessesID.Count > 0) {
			
			string[] keys = uiAnimationBlinkInProccessesID.Keys.ToArray();
			string[] values = uiAnimationBlinkInProccessesID.Values.ToArray();
			
			for(int i = 0; i < values.Length; i++) {
				string animationHTID = values[i];
				if(!string.IsNullOrEmpty(animationHTID)) {
					foreach(Tweener t in HOTween.GetTweensById(animationHTID, false)) { t.Kill(); }
				}
				uiAnimationBlinkInProccessesID.Remove(keys[i]);
			}
		}
	}
	
	/// <summary>
	/// Tween ID of the first-tap pulse on the speed-up button.
	/// </summary>
	string uiAnimationHTIDDT;
	
	public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Start()
	{		
		TimeAction timeAction = TimeActionHandler.get.GetTimeActionByUID(buildingType.inventoryCurrent.UID);
		
		// No pulse starts once production is finished or already sped up.
		if (timeAction.PercentageComplete >= 1f || timeAction.SpeedUp) {
			return;
		}
		
		uiAnimationHTIDDT = GOM.RandomString();
		
		Vector3[] motionPath = new Vector3[]{new Vector3(1f, 1f, 1f), new Vector3(1.15f, 1.15f, 1.15f)};
		
		HOTween.To( uiCMMainItemSpeedUpButon.transform, 0.5f, new TweenParms().Prop( "localScale", new PlugVector3Path( motionPath, PathType.Linear ) ).Id(uiAnimationHTIDDT).Loops(-1, LoopType.YoyoInverse) );
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop()
	{
		GOM.HTIDKill( uiAnimationHTIDDT );
		uiAnimationHTIDDT = string.Empty;
		// Killing the tween leaves the button at whatever scale the pulse had reached, so it is
		// set back to 1.
		uiCMMainItemSpeedUpButon.transform.localScale = new Vector3(1f, 1f, 1f);
	}
	
	/// <summary>
	/// Tween ID of the first-tap pulse on the add-slot button.
	/// </summary>
	string uiAnimationHTIDDTS;
	
	public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Slot_Start()
	{
		// Pulses whichever add-slot button the last show placed.
		uiAnimationHTIDDTS = GOM.RandomString();
		
		Vector3[] motionPath = new Vector3[]{new Vector3(1f, 1f, 1f), new Vector3(1.15f, 1.15f, 1.15f)};
		
		HOTween.To( cmAddSlot.transform, 0.5f, new TweenParms().Prop( "localScale", new PlugVector3Path( motionPath, PathType.Linear ) ).Id(uiAnimationHTIDDTS).Loops(-1, LoopType.YoyoInverse) );
	}
	
	public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Slot_Stop()
	{
		GOM.HTIDKill( uiAnimationHTIDDTS );
		uiAnimationHTIDDTS = string.Empty;
		// Same reset for the add-slot button, when one was shown (none at the last slot).
		if (cmAddSlot != null) cmAddSlot.transform.localScale = new Vector3(1f, 1f, 1f);
	}
}
