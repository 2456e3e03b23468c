/*
 * Controls a draggable item that is delivered to one specific obstacle building. OnDragStart turns
 * off the collider and pops out the count badge. OnDrag follows the pointer, and when the hovered
 * object's BuildingTypeObstacle is targetBuilding itself, it sends inventoryData through
 * Network_Inventory_Add, ends the drag, hides the obstacle menu and refreshes the count label.
 * OnDragEnd restores the collider, hides the building's stroke and returns the item to
 * sourcePosition.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using System;

public class UICMDADObstacle : MonoBehaviour {
    // Source Position
    public InventoryData inventoryData;
    /// <summary>
    /// A delivery counts only when the hovered component is this exact instance, not merely one of
    /// the same type.
    /// </summary>
    public BuildingTypeObstacle targetBuilding;
    /// <summary>
    /// UI_DoInit does not set this, so whatever assigns it decides where OnDragEnd returns the
    /// item.
    /// </summary>
    public Vector3 sourcePosition;

    //Visible
    public bool uiCMItemLock;

    //could be private
    public UILabel uiItemCountLabel;
    public Transform inventoryCountObject;
    public GameObject uiStoreItemInfoPanelObject;

	public void UI_DoInit() {
	}
	
	public void UI_DoUpdate(){
        // The count is re-read from InventoryHandler by ID on each call.
        uiItemCountLabel.text = InventoryHandler.get.data.GetInventoryDataByID(inventoryData.ID).Count.ToString();
	}

    public void OnClick() {
    }

    public void OnPress(bool pressed) {
    }

    public void OnDragStart() {
        UI_Collider_Visible(false);
        Do_VisibleItemCountAndReposition(true);
    }

    public void OnDrag(Vector2 delta) {
        // No lock check here, so the item follows every drag event.
        GetWorldPosition = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);
        if(CameraHandler.get.hoveredObject != null){
            if(CameraHandler.get.hoveredObject.GetComponent<BuildingTypeObstacle>() != null){
                // The match is by reference to targetBuilding, whereas UICMDADField compares data
                // IDs.
                if(CameraHandler.get.hoveredObject.GetComponent<BuildingTypeObstacle>() == targetBuilding){
                    targetBuilding.Network_Inventory_Add(inventoryData);
                    // Calling OnDragEnd directly snaps the item back and restores the collider in
                    // the same event as the delivery.
                    OnDragEnd();
                    UICMObstacle.get.UI_DoHide();
                    UI_DoUpdate();
                }
            }
        }
    }

    public void OnDragEnd() {
        UI_Collider_Visible(true);
        // Needs targetBuilding to be assigned; the stroke is hidden on every drag end, whether or
        // not anything was delivered.
        targetBuilding.GI_Building_Stroke_Hide();
        GetWorldPosition = this.sourcePosition;
        Do_VisibleItemCountAndReposition(false);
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

    public void Do_VisibleItemCountAndReposition(bool value) {

        // Same badge paths as UICMDADField, but the reverse branch scales back to 1.0 rather than
        // 1.21.
        if (value) {
            Vector3[] path = new Vector3[4];
            path[0] = new Vector3(-85, 90, 0);
            path[1] = new Vector3(-65, 110, 0);
            path[2] = new Vector3(-50, 115, 0);
            path[3] = new Vector3(-20, 125, 0);
            HOTween.To(inventoryCountObject, 0.1f, new TweenParms().
            Prop("localPosition", new PlugVector3Path(path, PathType.CatmullRom)).
            Ease(EaseType.Linear)).autoKillOnComplete = true;
            HOTween.To(inventoryCountObject, 0.1f, new TweenParms().
                Prop("localScale", new Vector3(1.4f, 1.4f, 1.0f)).
                Ease(EaseType.Linear)).autoKillOnComplete = true;
        } else {
            Vector3[] path = new Vector3[4];
            path[0] = new Vector3(-20, 125, 0);
            path[1] = new Vector3(-50, 115, 0);
            path[2] = new Vector3(-65, 110, 0);
            path[3] = new Vector3(-80, 50, 0);
            HOTween.To(inventoryCountObject, 0.1f, new TweenParms().
            Prop("localPosition", new PlugVector3Path(path, PathType.CatmullRom)).
            Ease(EaseType.Linear)).autoKillOnComplete = true;
			HOTween.To(inventoryCountObject, 0.1f, new TweenParms().
				Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).
				Ease(EaseType.Linear)).autoKillOnComplete = true;
        }
    }

    public void Do_VisibleInfoPanelBarn(bool value) {
        // Found by child name on first use and cached.
        if (uiStoreItemInfoPanelObject == null) {
            uiStoreItemInfoPanelObject = transform.FindChild("item_info_panel_barn").gameObject;
        }
        if (value) {

            GameObject _spriteParentObject = uiStoreItemInfoPanelObject.transform.FindChild("info_panel_sprite_parent").gameObject;
            uiStoreItemInfoPanelObject.SetActive(true);
            uiStoreItemInfoPanelObject.transform.FindChild("info_panel_label").GetOrAddComponent<UILabel>().text = inventoryData.Name;
                // One slot per requirement; the owned count turns red when it is below the
                // required count, so owning 1 of 3 shows a red "1" with " / 3".
                for(int i = 0; i < inventoryData.requireObject.Count; i++){
                    GameObject _itemInfoObject = _spriteParentObject.transform.FindChild("item_info_" + i.ToString()).gameObject;
                    _itemInfoObject.SetActive(true);
                    InventoryTypeData _itd = inventoryData.requireObject[i];
                    UI2DSprite _icon = _itemInfoObject.transform.GetOrAddComponent<UI2DSprite>();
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
            uiStoreItemInfoPanelObject.transform.FindChild("info_panel_time_label").GetOrAddComponent<UILabel>().text = TimeActionHandler.get.TimeToString(TimeSpan.FromSeconds(inventoryData.TimeAction.DurationInSeconds));
        } else {
            uiStoreItemInfoPanelObject.SetActive(false);
        }
    }

    // UI Collider
    public void UI_Collider_Visible(bool colliderVisible) {
        // Needs a BoxCollider on this object, since GetComponent gives null otherwise.
        transform.GetComponent<BoxCollider>().enabled = colliderVisible;
    }
}
