/*
 * Controls one draggable item in a context menu. Dragging lifts the item, enlarges its count badge
 * and raises its draw depth. While the item is held over a building whose data ID matches
 * buildingType, it either adds inventoryData to that building (silo type) or removes from it
 * (gather type). UI_DoInit records the position the item drops back to, and each OnDragStart pairs
 * with one OnDragEnd, since the two shift depths by +10 and -10 and toggle the collider. The press
 * flags and onDrag carry state between the drag callbacks.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class UICMDADField : MonoBehaviour {
    // Source Position
    public InventoryData inventoryData;
    public BuildingTypeField buildingType;
    /// <summary>
    /// World position captured by UI_DoInit; OnDragEnd moves the item back to it.
    /// </summary>
    public Vector3 uiCMItemSourcePosition;
    public Vector3 uiCMItemSourceLocalPosition;

    //Visible
    public bool uiCMItemLock;

    //could be private
    public UILabel uiItemCountLabel;
    public GameObject uiItemInfoMessageObject;
    public GameObject uiItemCountObject;
    /// <summary>
    /// These flags gate the press tweens: PressDown sets the up flag so it cannot replay until
    /// PressUp clears it, while PressUp sets the down flag once and never clears it.
    /// </summary>
    private bool pressAnimationUpIsTrue = false;
    private bool pressAnimationDownIsTrue = false;

    public GameObject uiStoreItemArrowObject;
    public GameObject uiStoreItemInfoPanelObject;
    /// <summary>
    /// True from the first unlocked OnDrag of a gesture until OnDragEnd, so the arrow is hidden
    /// once per drag and shown again only if the drag actually moved.
    /// </summary>
    public bool onDrag;
    /// <summary>
    /// Set at drag start when the held count is 0, and passed to the building as AnimalNotEnough on
    /// a silo delivery.
    /// </summary>
    private bool notEnough;

	public void UI_DoInit() {
        uiCMItemSourcePosition = transform.position;
        uiCMItemSourceLocalPosition = transform.localPosition;
		Do_VisibleInfoPanelBarn(false);
	}
	
	public void UI_DoUpdate(){
        // Reads the count from InventoryHandler by ID on each call, so the label follows changes
        // made by Inventory_Add or Inventory_Remove.
        uiItemCountLabel.text = InventoryHandler.get.data.GetInventoryDataByID(inventoryData.ID).Count.ToString();
	}

    public void OnClick() {
    }

    public void OnPress(bool pressed) {
    }

    public void OnDragStart() {
        // A zero count does not block the drag; it only records notEnough for the silo branch in
        // OnDrag.
        if (InventoryHandler.get.data.GetInventoryDataByID(inventoryData.ID).Count == 0) {
            notEnough = true;
        }
        else {
            notEnough = false;
        }
        // The collider stays off for the whole drag and is re-enabled in OnDragEnd.
        UI_Collider_Visible(false);
        UI_DoAnimation_PressDown();
        Do_VisibleItemCountAndReposition(true);
        
        // Raises every child sprite and label by 10 depth so the dragged item draws above its
        // neighbours; OnDragEnd subtracts the same 10, so unpaired calls leave the depths shifted.
        UI2DSprite[] allSprites = this.transform.GetComponentsInChildren<UI2DSprite>();
        foreach (UI2DSprite sprites in allSprites) {
            sprites.depth = sprites.depth + 10;
        }

        UILabel[] allLabels = this.transform.GetComponentsInChildren<UILabel>();
        foreach (UILabel labels in allLabels) {
            labels.depth = labels.depth + 10;
        }
    }

    public void Do_VisibleItemCountAndReposition(bool value) {

        // Both branches tween the badge along a four-point Catmull-Rom path over 0.1 s. True moves
        // it from (-85,90) up to (-20,125) and scales x and y to 1.4; false runs back down to
        // (-80,50) and scales to 1.21.
        if (value) {
            Vector3[] path = new Vector3[4];
            path[0] = new Vector3(-85, 90, 0);
            path[1] = new Vector3(-65, 110, 0);
            path[2] = new Vector3(-50, 115, 0);
            path[3] = new Vector3(-20, 125, 0);
            HOTween.To(uiItemCountObject.transform, 0.1f, new TweenParms().
            Prop("localPosition", new PlugVector3Path(path, PathType.CatmullRom)).
            Ease(EaseType.Linear)).autoKillOnComplete = true;
			HOTween.To(uiItemCountObject.transform, 0.1f, new TweenParms().
				Prop("localScale", new Vector3(1.4f, 1.4f, 1.0f)).
				Ease(EaseType.Linear)).autoKillOnComplete = true;
        } else {
            Vector3[] path = new Vector3[4];
            path[0] = new Vector3(-20, 125, 0);
            path[1] = new Vector3(-50, 115, 0);
            path[2] = new Vector3(-65, 110, 0);
            path[3] = new Vector3(-80, 50, 0);
            HOTween.To(uiItemCountObject.transform, 0.1f, new TweenParms().
            Prop("localPosition", new PlugVector3Path(path, PathType.CatmullRom)).
            Ease(EaseType.Linear)).autoKillOnComplete = true;
            HOTween.To(uiItemCountObject.transform, 0.1f, new TweenParms().
                Prop("localScale", new Vector3(1.21f,1.21f,1.21f)).
                Ease(EaseType.Linear)).autoKillOnComplete = true;
        }
    }

    public void OnDrag(Vector2 delta) {
        // A locked item neither moves nor delivers; its info message is handled by the press
        // animations instead.
        if (!uiCMItemLock) {
            if(!onDrag){
                UI_DoAnimation_ArrowHide();
                onDrag = true;
            }

            // Converts the argument of the drag callback through the UI camera and places the item
            // there.
            GetWorldPosition = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);

            // Delivery runs on each drag event while the hovered object is a BuildingTypeField
            // with the same data ID as buildingType, not only on release.
            if(CameraHandler.get.hoveredObject != null){
                if(CameraHandler.get.hoveredObject.GetComponent<BuildingTypeField>() != null){
                    BuildingTypeField _bt = CameraHandler.get.hoveredObject.GetComponent<BuildingTypeField>();
                    if(_bt.data.ID == buildingType.data.ID){
                        // Silo items are added to the building and gather items remove from it;
                        // other types change nothing here.
                        if(inventoryData.Type == TypesData.TYPE_INVENTORY_SILO){
                            inventoryData.AnimalNotEnough = notEnough;
                            _bt.Inventory_Add(inventoryData);
                            UI_DoUpdate();

                        }else if(inventoryData.Type == TypesData.TYPE_INVENTORY_GATHER){
                            _bt.Inventory_Remove();
                            UI_DoUpdate();
                        }
                        // The menu closes only when the building reports InventoryAffected after
                        // the add or remove.
                        if(_bt.InventoryAffected){
                            HideContextMenu();
                        }
                    }
                }
            }
        }
    }

    public void HideContextMenu(){
        SetActiveContextItems(false);
        SetActiveBackgroundPanel(false);
    }

    public void SetActiveBackgroundPanel(bool active){
        // The three panels are looked up by name under the grandparent; FindChild gives null for a
        // missing name, so each one must exist or this throws.
        Transform _parent = transform.parent.parent;
        Transform _child = _parent.FindChild("ui_context_menu_drag_window");
        _child.gameObject.SetActive(active);
        Transform _pbuttons = _parent.FindChild("ui_context_menu_drag_buttons");
        _pbuttons.gameObject.SetActive(active);
        Transform _pselectors = _parent.FindChild("ui_context_menu_selectors");
        _pselectors.gameObject.SetActive(active);
    }

    public void SetActiveContextItems(bool active){
        Transform _parent = transform.parent;
        foreach(Transform child in _parent){
            // Skips this item so the dragged object stays visible while its siblings are hidden.
            if(child.gameObject != this.gameObject){
                child.gameObject.SetActive(active);
            }
        }
    }

    public void OnDragEnd() {
        // Hides the menu first when the background is not visible; it is hidden again
        // unconditionally below.
        if(!UICMField.get.ui_cm_background_visible){
            UICMField.get.UI_DoHide();
        }
        // Snaps back to the world position recorded by UI_DoInit.
        GetWorldPosition = this.uiCMItemSourcePosition;
        UI_Collider_Visible(true);
        UI_DoAnimation_PressUp();
        if(onDrag){
            UI_DoAnimation_ArrowVisible();
            onDrag = false;   
        }
        Do_VisibleItemCountAndReposition(false);
        // Sets the final scale immediately to the same 1.21 that the scale tween above targets.
        uiItemCountObject.transform.localScale = new Vector3(1.21f, 1.21f, 1.21f);
        UICMField.get.UI_DoHide();

        // Undoes the +10 depth lift from OnDragStart.
        UI2DSprite[] allSprites = this.transform.GetComponentsInChildren<UI2DSprite>();
        foreach (UI2DSprite sprites in allSprites) {
            sprites.depth = sprites.depth - 10;
        }

        UILabel[] allLabels = this.transform.GetComponentsInChildren<UILabel>();
        foreach (UILabel labels in allLabels) {
            labels.depth = labels.depth - 10;
        }
    }

    // GetterSetter
    public Vector3 GetWorldPosition {
        get { return this.transform.position; }
        set { this.transform.position = value; }
    }

    public Vector3 GetLocalPosition {
        get { return this.transform.localPosition; }
        set { this.transform.localPosition = value; }
    }
 
    // Animations
    public void UI_DoAnimation_PressDown() {
            // When locked, the item shows its info message instead of scaling, and PressUp hides
            // the message again.
            if (!pressAnimationUpIsTrue && !uiCMItemLock) {
                Vector3[] path = new Vector3[2];
                path[0] = new Vector3(1.35f, 1.35f, 1.35f);
                path[1] = new Vector3(1.25f, 1.25f, 1.25f);
                // The scale runs through 1.35 and then 1.25 with an overshooting EaseOutBack;
                // PressUp later brings it through 0.9 to 1.0.
                HOTween.To(transform, 0.1f, new TweenParms().
                Prop("localScale", new PlugVector3Path(path, PathType.CatmullRom)).
                Ease(EaseType.EaseOutBack));
                pressAnimationUpIsTrue = true;
            } else if(uiCMItemLock){
                uiItemInfoMessageObject.SetActive(true);
            }
    }

    public void UI_DoAnimation_PressUp() {
            // Trace: both flags start false, so the first PressUp always plays. After a PressDown
            // sets up to true, the next PressUp plays and clears up, so PressDown can play again.
            if (!pressAnimationDownIsTrue || pressAnimationUpIsTrue) {
                Vector3[] path = new Vector3[2];
                path[0] = new Vector3(0.9f, 0.9f, 0.9f);
                path[1] = new Vector3(1.0f, 1.0f, 1.0f);
                HOTween.To(transform, 0.1f, new TweenParms().
                Prop("localScale", new PlugVector3Path(path, PathType.CatmullRom)).
                Ease(EaseType.EaseOutBack));
                pressAnimationDownIsTrue = true;
                pressAnimationUpIsTrue = false;
            }
        if (uiCMItemLock) {
            uiItemInfoMessageObject.SetActive(false);
        }
    }

    public void UI_DoAnimation_ArrowVisible() {
        uiStoreItemArrowObject.SetActive(true);
    }

    public void UI_DoAnimation_ArrowHide() {
        uiStoreItemArrowObject.SetActive(false);
    }

    // UI Collider
    public void UI_Collider_Visible(bool colliderVisible) {
        transform.GetComponent<BoxCollider>().enabled = colliderVisible;
    }

    public void Do_VisibleInfoPanelBarn(bool value) {
        // Finds the panel by child name on first use and caches it in the field.
        if (uiStoreItemInfoPanelObject == null) {
            uiStoreItemInfoPanelObject = transform.FindChild("item_info_panel_barn").gameObject;
        }
        if (value) {

            GameObject _spriteParentObject = uiStoreItemInfoPanelObject.transform.FindChild("info_panel_sprite_parent").gameObject;
            uiStoreItemInfoPanelObject.SetActive(true);
            uiStoreItemInfoPanelObject.transform.FindChild("info_panel_label").GetOrAddComponent<UILabel>().text = inventoryData.Name;
            // Fills one slot per required item, using children item_info_i, item_info_label_has_i
            // and item_info_label_need_i, so the panel needs at least requireObject.Count slots.
            // Example: owning 2 of an item that needs 5 shows a red "2" followed by " / 5".
            for(int i = 0; i < inventoryData.requireObject.Count; i++){
                GameObject _itemInfoObject = _spriteParentObject.transform.FindChild("item_info_" + i.ToString()).gameObject;
                _itemInfoObject.SetActive(true);
                InventoryTypeData _itd = inventoryData.requireObject[i];
                UI2DSprite _icon = _itemInfoObject.transform.GetOrAddComponent<UI2DSprite>();
                // The icon is the first InventoryType of the required item's inventory entry,
                // fetched by name from ObjectPoolHandler and sized to 75.
                _icon.sprite2D = ObjectPoolHandler.get.GetSprite(InventoryHandler.get.data.GetInventoryDataByID(_itd.ID).InventoryType[0].objectName);
                SpriteSize.SetMiddle(_icon, 75);
                UILabel _hasLabel = _spriteParentObject.transform.FindChild("item_info_label_has_" + i.ToString()).GetOrAddComponent<UILabel>();
                _hasLabel.text = InventoryHandler.get.data.GetInventoryDataByID(_itd.ID).Count.ToString();
                _hasLabel.gameObject.SetActive(true);
                if(InventoryHandler.get.data.GetInventoryDataByID(_itd.ID).Count < _itd.Count){
                    _hasLabel.color = Color.red;
                }else{
                    _hasLabel.color = new Color(0.38431373f, 0.2901961f, 0.09411765f);
                }
                UILabel _needLabel = _spriteParentObject.transform.FindChild("item_info_label_need_" + i.ToString()).GetOrAddComponent<UILabel>();
                _needLabel.text = " / " + _itd.Count.ToString();
                _needLabel.gameObject.SetActive(true);
            }
            uiStoreItemInfoPanelObject.transform.FindChild("drag_item_count_label").GetOrAddComponent<UILabel>().text = inventoryData.Count.ToString();
            // The duration is held in seconds and formatted by TimeActionHandler.
            uiStoreItemInfoPanelObject.transform.FindChild("info_panel_time_label").GetOrAddComponent<UILabel>().text = TimeActionHandler.get.TimeToString(TimeSpan.FromSeconds(inventoryData.TimeAction.DurationInSeconds));
        } else {
            uiStoreItemInfoPanelObject.SetActive(false);
        }
    }
}
