/*
 * Drives a decoration on a cell grid: it loads the sprite and collider, lets the player drag it in
 * from the store or around the map, and settles each drop by placing it, moving it back, charging
 * gold and rubies, or destroying it. Dragging runs through OnDragStart, OnDrag and OnDragEnd.
 * OnDrag lifts a placed decor out of the grid once the hold passes half a second, and OnDragEnd
 * either re-adds it or discards it. Network_Building_Place must run before Building_Place, because
 * it branches on Placed and sets restore, which Build_It then reads to skip charging. Inverting
 * mirrors the object, rewrites the second shape cell for a few named decors and shifts offsets for
 * others. Only one inventory item is produced at a time, and its sprite steps through four states
 * as its timer advances.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The grid cell is read live from the root transform through GetCellPosition, while Position is
/// the value stored in data; Building_ResetPosition snaps back to that stored value.
/// </summary>
public class BuildingTypeDecor : MonoBehaviour, BuildingType, CellObject
{
    public List<CellVector> Shape
    {
        get { return data.BuildingCellShape; }
        set { data.BuildingCellShape = value; }
    }

    public CellVector Position
    {
        get { return data.BuildingPosition; }
        set { data.BuildingPosition = value; }
    }

    public object BuildingTypeObject
    {
        get;
        set;
    }

    public BuildingData data { get; set; }

    public TimeAction buildingTimeAction { get; set; }

    /// <summary>
    /// Last production state shown, from "1" to "4"; GI_Inventory_UpdateState compares against it
    /// so the sprite is reloaded only when the state changes.
    /// </summary>
    public string inventoryLastState;

    public Dictionary<string, InventoryData> inventoryInProduction { get; set; }
    public Dictionary<string, InventoryData> inventoryInReady { get; set; }

    public InventoryData inventoryCurrent { get; set; }

    public GameObject buildingRoot { get; set; }
    public GameObject buildingObjectParent;
    public GameObject buildingInventoryObjectsParent;
    public GameObject buildingObject { get; set; }
    public GameObject buildingInventoryObject;
    public ViewTool buildingObjectViewTool;
    public ViewTool buildingInventoryObjectViewTool;

    /// <summary>
    /// Cell captured at drag start; a placed decor dropped on a blocked cell returns here.
    /// </summary>
    public CellVector lastPlacedPosition;
    /// <summary>
    /// RealTime stamp of the drag start, which OnDrag uses to time the arrow hint and the switch to
    /// moving.
    /// </summary>
    public float PressedTime;

    /// <summary>
    /// Placed means the decor holds cells in the grid. Moving is set once a drag has lasted half a
    /// second and is cleared when the drag ends.
    /// </summary>
    public bool Placed = false;
    public bool Moving = false;
    /// <summary>
    /// Allows at most one inventory item at a time; it is set when production starts and cleared
    /// when Inventory_Remove hands the item back.
    /// </summary>
    public bool HasAddInventory = false;

    public Animator animator;
    public string animationLastState;

    /// <summary>
    /// Cells compared in OnDrag so the decor menu is repositioned only when the drag crosses into a
    /// new cell.
    /// </summary>
    public CellVector positionLast;
    public CellVector positionCurrent;
    public PolygonCollider2D polygonCollider;

    /// <summary>
    /// Set by Network_Building_Place when the decor comes back from the deleted-decor list;
    /// Build_It reads it to skip charging gold and rubies.
    /// </summary>
    private bool restore;

    /// <summary>
    /// Gold prices of new placements still waiting for a server reply, oldest first; each
    /// successful reply takes the front entry. With prices 100 then 250 queued, the first reply
    /// reports 100.
    /// </summary>
    private List<int> goldQueue = new List<int>();

    public void Initialization()
    {
        
    }

    public void OnDoubleClick()
    {
        // A fresh ID is stored on CameraHandler and attached to the tween below, so each double
        // click gets its own tagged zoom.
        CameraHandler.get.cameraAnimationMoveID = Guid.NewGuid().ToString();

        // Zooms the camera to zoomMin over half a second; on each tween step UpdateCameraPosition
        // recenters on this decor's cell, so the view follows the object while it zooms.
        HOTween.To(CameraHandler.get.mainCamera, 0.5f, new TweenParms().Prop("orthographicSize", CameraHandler.get.zoomMin).Ease(EaseType.Linear).Id(CameraHandler.get.cameraAnimationMoveID).
            OnUpdate(new TweenDelegate.TweenCallback(UpdateCameraPosition)));
    }

    public void UpdateCameraPosition()
    {
        CameraHandler.get.UpdateCameraPosition(CellHandler.get.CellVectorToWorldPosition(GetCellPosition), UICMDecor.get.panel);
    }

    public void OnClick()
    {
        AudioHandler.get.AudioPlay("building_decor_click", data.Name, gameObject);
    }

    public void OnPress(bool pressed)
    {
        // Gray tint while held and white on release; the inventory sprite is tinted too when one
        // exists.
        if (pressed)
        {
            GI_Object_SetColor(Color.gray);
        }
        else
        {
            GI_Object_SetColor(Color.white);
        }
    }

    public void OnDragStart()
    {
        PressedTime = RealTime.time;
        lastPlacedPosition = GetCellPosition;
    }

    public void OnDrag(Vector2 delta)
    {
        if (!Moving)
        {
            // Timing from the press: after 0.1 s the arrow hint shows, and after 0.5 s the drag
            // becomes a move. If the press was at 10.0, a drag event at 10.3 only shows the arrow,
            // while one at 10.6 also starts moving.
            if ((PressedTime + 0.1f) <= RealTime.time)
            {
                // Show Drag Arrow UI
                UIBuildingDragArrow.get.UI_DoVisible_DragArrow(PressedTime);
            }

            if ((PressedTime + 0.5f) <= RealTime.time)
            {
                CellHandler.get.mapShadowParent.SetActive(true);

                Moving = true;

                // Only decors already on the map get the decor menu; the invert button is shown
                // only when the mirrored footprint fits at the current cell.
                if (Placed)
                {
                    UICMDecor.get.UI_DoVisible_Decor(this);
                    if (canInvert())
                    {
                        UICMDecor.get.UI_Invert_DoVisible_Animation();
                    }
                    else
                    {
                        UICMDecor.get.UI_Invert_DoHide_Animation();
                    }
                }

                UIBuildingDragArrow.get.UI_DoHide();
                CameraHandler.get.onDraggedFromObject = true;
                // Container Up
                buildingObjectViewTool.SetDepth(29000);
                // Raises the carried decor and its inventory sprite (29000 plus 2) to a fixed
                // depth while moving; the parameterless overload restores the position-based depth
                // on drop.
                GI_Object_SetDepth(29000);
                // Building Up
                Building_Up();
                SetColor_Blink_Start();
            }
        }
        else
        {
            // Moving Tool
            CellHandler.get.mapShadowParent.SetActive(true);

            // A steady red tint marks a blocked cell; otherwise the blink resumes.
            if (!CellHandler.get.CanObjectBePlacedAtPosition(data.BuildingCellShape, GetCellPosition))
            {
                SetColor_Blink_Stop();
                GI_Object_SetColor(Color.red);
            }
            else
            {
                SetColor_Blink_Start();
            }

            // Snaps to whole cells: the point is turned into a cell and then back into that cell's
            // world position for Shape.
            Building_SnapToGrid(CameraHandler.get.mainCamera.ScreenToWorldPoint(delta));

            positionCurrent = GetCellPosition;

            // Runs only when the drag enters a new cell, so the menu and invert button update once
            // per cell rather than on every event.
            if(positionLast != positionCurrent && Placed)
            {
                UICMDecor.get.UI_SetPosition();
                positionLast = GetCellPosition;

                if (canInvert())
                {
                    UICMDecor.get.UI_Invert_DoVisible_Animation();
                }
                else
                {
                    UICMDecor.get.UI_Invert_DoHide_Animation();
                }
            }
        }
    }

    public void OnDragEnd()
    {
        UIBuildingDragArrow.get.UI_DoHide();

        // The grid shadow is hidden on every drag end, even a short one that never started moving.
        CellHandler.get.mapShadowParent.SetActive(false);

        if (Moving)
        {
            if (CellHandler.get.CanObjectBePlacedAtPosition(data.BuildingCellShape, GetCellPosition))
            {
                // Network_Building_Place is called before Building_Place because it branches on
                // Placed; here Placed is true, so it sends a reposition.
                if (Placed)
                {
                    Network_Building_Place();
                    Building_Place();
                    GI_Object_SetDepth();
                }
                else
                {
                    // A new decor from the store is built if the player can pay both prices, or
                    // for free if a copy with this ID was returned to the store earlier.
                    if ((Resource_Remove) || (BuildingHandler.get.data.DeletedDecorBuildingCountByID(data.ID) > 0))
                    {
                        Build_It();
                    }
                    else
                    {
                        // The shortfall shown is the price minus current gold: a price of 500 with
                        // 320 gold asks for 180. BuildOrDestroy then builds or discards, depending
                        // on the dialog's result.
                        int need_gold = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);

                        if (need_gold != 0)
                        {
                            UINotEnough.get.NotEnoughGold((need_gold - ResourceHandler.get.Gold), BuildOrDestroy);
                        }
                        else
                        {
                            // With a zero gold price, the ruby shop opens instead and the unplaced
                            // decor is discarded.
                            UIInAppPurchase.get.UI_DoOpenRuby();
                            UICMDecor.get.UI_DoHide_Animation();
                            GI_Destroy();
                        }
                    }
                }
            }
            else
            {
                // A blocked drop puts a placed decor back on its starting cell and discards a new
                // one.
                if (Placed)
                {
                    Building_SetPosition(lastPlacedPosition);
                    Building_Place();
                    UICMDecor.get.UI_SetPosition();
                }
                else
                {
                    UICMDecor.get.UI_DoHide_Animation();
                    GI_Destroy();
                }
            }

            Moving = false;

            // Remove Blink
            SetColor_Blink_Stop();
            GI_Object_SetColor(Color.white);
        }
    }

    public bool canInvert()
    {
        // For these two-cell decors, the check tests the footprint the decor would have after
        // inverting. While inverted, the current second cell is (0,1), so (1,0) is tested, and the
        // other way round.
        if (data.Name.Equals("Wheelbarrow") || data.Name.Equals("Bones") || data.Name.Equals("Log Pile") || data.Name.Equals("Hammock"))
        {
            List<CellVector> cellVectors = new List<CellVector>();
            if (data.Invert)
            {
                CellVector cellVector_one = new CellVector(0, 0);
                CellVector cellVector_two = new CellVector(1, 0);
                cellVectors.Add(cellVector_one);
                cellVectors.Add(cellVector_two);

                if (CellHandler.get.CanObjectBePlacedAtPosition(cellVectors, GetCellPosition))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                CellVector cellVector_one = new CellVector(0, 0);
                CellVector cellVector_two = new CellVector(0, 1);
                cellVectors.Add(cellVector_one);
                cellVectors.Add(cellVector_two);

                if (CellHandler.get.CanObjectBePlacedAtPosition(cellVectors, GetCellPosition))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        else if (data.Name.Equals("Bench"))
        {
            // Bench is oriented the opposite way: when inverted it holds (1,0), so (0,1) is
            // tested.
            List<CellVector> cellVectors = new List<CellVector>();
            if (data.Invert)
            {
                CellVector cellVector_one = new CellVector(0, 0);
                CellVector cellVector_two = new CellVector(0, 1);
                cellVectors.Add(cellVector_one);
                cellVectors.Add(cellVector_two);

                if (CellHandler.get.CanObjectBePlacedAtPosition(cellVectors, GetCellPosition))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                CellVector cellVector_one = new CellVector(0, 0);
                CellVector cellVector_two = new CellVector(1, 0);
                cellVectors.Add(cellVector_one);
                cellVectors.Add(cellVector_two);

                if (CellHandler.get.CanObjectBePlacedAtPosition(cellVectors, GetCellPosition))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // Any other name allows inverting with no grid check.
        return true;
    }

    public void Build_It()
    {
        // The decor is registered on the map first. Network_Building_Place then sees Placed as
        // false and either restores a returned copy or sends a new placement.
        BuildingHandler.get.data.Building_OnMap_Add(this);

        Network_Building_Place();
        Building_Place();
        GI_Object_SetDepth();

        // restore was set just above in Network_Building_Place when a returned copy was used, so
        // such a copy costs nothing and gives no XP.
        if (!restore)
        {
            // gold buy
            int price = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
            ResourceHandler.get.data.RemoveGold(price);
            int priceRuby = BuildingHandler.get.data.GetBuildingCurrentRubyPrice(data);
            ResourceHandler.get.data.RemoveRuby(priceRuby);

            UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, data.ExperienceData.AddedExperienceForBuy, transform.position, false);
            AudioHandler.get.AudioPlay("store_buy", gameObject);
        }

        // Reopens the store after a purchase, except during a tutorial step shown as a fade or a
        // window, where the store is hidden again at once.
        UIStore.get.UI_DoVisible();

        if (TutorialHandler.get.currentTutorialData != null)
        {
            if ((TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_FADE) || (TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_WINDOW))
            {
                UIStore.get.UI_DoHide();
            }
        }
    }

    public void Inventory_Add(InventoryData inventoryItem)
    {
        if (HasAddInventory)
        {
            return;
        }

        // Every required input is checked; one failing entry is enough to refuse, but the loop
        // still checks the rest.
        List<InventoryTypeData> needInventoryTypeDatas = inventoryItem.requireObject;
        bool okay = true;
        for (int i = 0; i < needInventoryTypeDatas.Count; i++)
        {
            if (!InventoryHandler.get.data.RemoveInventoryCheck(needInventoryTypeDatas[i].ID, needInventoryTypeDatas[i].Count))
            {
                okay = false;
            }
        }
        // One unit of the item is taken only once the required inputs are known to be there.
        if (okay && InventoryHandler.get.data.RemoveInventory(inventoryItem, 1))
        {
            // Gives the item a new UID and start time, so its timer runs from now and it can be
            // found by UID in the production dictionary and in TimeActionHandler.
            inventoryItem.UID = Guid.NewGuid().ToString();
            inventoryItem.TimeAction.StartTime = DateTime.Now;
            inventoryInProduction.Add(inventoryItem.UID, inventoryItem);
            Inventory_Production(inventoryItem);
            HasAddInventory = true;
        }
    }

    public void Inventory_Remove()
    {
        if (!HasAddInventory)
        {
            return;
        }

        // Only when the inventory accepts the item are the item, inventoryCurrent and the flag
        // cleared, which lets Inventory_Add start a new one.
        if (InventoryHandler.get.data.AddInventory(inventoryCurrent, 2))
        {
            inventoryInReady.Remove(inventoryCurrent.UID);
            inventoryCurrent = null;
            HasAddInventory = false;
        }

    }

    /// <summary>
    /// Restores an item already known to the server: its UID and start time are kept and no
    /// inventory is taken, so the timer resumes from the saved start.
    /// </summary>
    public void Network_Inventory_Add(InventoryData inventoryItem)
    {
        if (HasAddInventory)
        {
            return;
        }

        inventoryInProduction.Add(inventoryItem.UID, inventoryItem);
        Inventory_Production(inventoryItem);
        HasAddInventory = true;
    }

    public void Network_Inventory_Add_Complete()
    {

    }

    public void Inventory_Production(InventoryData inventoryItem)
    {
        inventoryCurrent = inventoryItem;
        // A new TimeAction is built from the item's duration and start time, so progress is
        // measured from the original start rather than from this call.
        TimeAction timeAction = new TimeAction("BUILD", inventoryItem.TimeAction.DurationInSeconds, inventoryItem.TimeAction.StartTime, string.Empty);

        // Called once before registering, so the sprite matching the current progress appears
        // without waiting for the first timer tick.
        Inventory_Production_Update(timeAction);

        TimeActionHandler.get.TimeAction_Add(inventoryItem.UID, timeAction, inventoryItem, Inventory_Production_Complete, Inventory_Production_Update);
    }

    public void Inventory_Production_Update(object returnObject)
    {
        TimeAction timeAction = returnObject as TimeAction;

        // Progress bands pick the sprite state: below 0.3 is "1", below 0.6 is "2", below 0.99 is
        // "3", and 0.99 or more is "4". At 0.45 the state is "2"; a negative value matches no
        // band.
        if ((timeAction.PercentageComplete >= 0) && (timeAction.PercentageComplete < 0.3))
        {
            GI_Inventory_UpdateState(inventoryCurrent, "1");
        }
        else if ((timeAction.PercentageComplete >= 0.3) && (timeAction.PercentageComplete < 0.6))
        {
            GI_Inventory_UpdateState(inventoryCurrent, "2");
        }
        else if ((timeAction.PercentageComplete >= 0.6) && (timeAction.PercentageComplete < 0.99))
        {
            GI_Inventory_UpdateState(inventoryCurrent, "3");
        }
        else if (timeAction.PercentageComplete >= 0.99)
        {
            GI_Inventory_UpdateState(inventoryCurrent, "4");
        }
    }

    public void Inventory_Production_Complete(object returnObject)
    {
    }

    public void Inventory_SpeedUp(int speedUpCost)
    {
        if ((inventoryInProduction.Count <= 0) || (inventoryCurrent == null))
        {
            return;
        }
    }

    public void Network_Building_Child_Add(BuildingType buildingTypeChild, object buildingObject)
    {

    }

    public void Network_Building_Child_Remove()
    {

    }

    public void Building_SpeedUp(int speedUpCost)
    {

    }

    public void Building_Up()
    {
        if (Placed)
        {
            CellHandler.get.RemoveObject(this);
        }
    }

    /// <summary>
    /// Adds the decor to the grid at the live cell and sets Placed, even on an object that was not
    /// placed before.
    /// </summary>
    public void Building_Place()
    {
        CellHandler.get.AddObjectAtPosition(this, GetCellPosition);
        Placed = true;
    }

    public void Network_Building_Place()
    {
        if (Placed)
        {
            BGClientHandler.get.BuildingRepositionOnMap(data.UID, data.ID, GetCellPosition, Network_Building_Place_Complete);
        }
        else
        {
            // A returned copy of this ID is restored with the cell coordinates, one entry is taken
            // off the deleted list, and restore is set for Build_It.
            if(BuildingHandler.get.data.DeletedDecorBuildingCountByID(data.ID) > 0)
            {
                BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10010010, data.UID, string.Empty, string.Empty, GetCellPosition.x, GetCellPosition.y);
                BGClientHandler.get.SendCommand(BG_Callback);

                BuildingHandler.get.data.DeletedDecorBuildingRemove(data.ID);

                restore = true;
            }
            else
            {
                // The price is queued before sending, so Network_Add_Building_Place_Complete can
                // pair each reply with its placement in send order.
                goldQueue.Add(BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data));
                BGClientHandler.get.BuildingPositionOnMapDecor(data.UID, data.ID, GetCellPosition, Network_Add_Building_Place_Complete);
            }
        }
    }

    public void Network_Add_Building_Place_Complete(object networkResponseData)
    {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
        // On failure the connection-lost window opens and the queued price stays in the queue.
        if (response.isDone)
        {
            AchievementHandler.get.Decor(goldQueue[0]);
            goldQueue.RemoveAt(0);
        }
        else
        {
            UIConnectionLost.get.UI_DoVisible();
        }
    }

    public void Network_Building_Place_Complete(object networkResponseData)
    {
    }

    public void Building_Build()
    {
    }

    public void Building_SetCollision()
    {
        // Collider points come from data and are attached to the root, so the collider moves with
        // the whole decor.
        polygonCollider = GOM.CreatePolygonCollider(buildingRoot, GOM.SerializableVectorToVector(data.BuildingCollisionVectors));
    }

    public void Building_GetCollision()
    {

    }

    public void Building_Collision_Enabled(bool isEnabled)
    {
        polygonCollider.enabled = isEnabled;
    }

    public void Building_SnapToGrid(Vector3 targetPosition)
    {
        CellVector targetCell = CellHandler.get.WorldPositionToCellVector(targetPosition);

        // Sets the local position from the snapped cell. StartCoroutine runs the coroutine up to
        // its yield, so the same position is applied again within this call.
        GetBuildingLocalPosition = CellHandler.get.CellVectorToWorldPosition(targetCell, Shape);

        StartCoroutine(Building_SnapToGrid_Coroutine(targetPosition));
    }

    IEnumerator Building_SnapToGrid_Coroutine(Vector3 targetPosition)
    {
        CellVector targetCell = CellHandler.get.WorldPositionToCellVector(targetPosition);

        GetBuildingLocalPosition = CellHandler.get.CellVectorToWorldPosition(targetCell, Shape);

        yield return null;
    }

    public void Building_ResetPosition()
    {
        // Returns the decor to the position stored in data, not the live cell.
        Building_SetPosition(Position);
    }

    public void Building_SetPosition(CellVector cellPosition)
    {
        // Depth is recomputed after moving, since it is derived from the world position.
        GetBuildingWorldPosition = CellHandler.get.CellVectorToWorldPosition(cellPosition, Shape);
        GI_Object_SetDepth();
    }

    public bool Resource_Remove
    {
        get
        {
            // Only checks both prices against the balances and logs the gold price; Build_It does
            // the actual removal.
            bool resourcesEnough = false;

            int need_gold = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
            int need_ruby = BuildingHandler.get.data.GetBuildingCurrentRubyPrice(data);

            Log.get.Set("BuildingGoldPrice -> " + need_gold);

            resourcesEnough = ResourceHandler.get.data.GoldCheckPrice(need_gold) && ResourceHandler.get.data.RubyCheckPrice(need_ruby);

            return resourcesEnough;
        }
    }

    public void BuildOrDestroy(bool destroy)
    {
        // Callback for the not-enough-gold dialog: true discards the unplaced decor, false builds
        // it.
        if (destroy)
        {
            GI_Destroy();
        }
        else
        {
            Build_It();
        }
    }

    #region GameObjectInstance

    public void GI_Init()
    {
        // The root and buildingObject both start as this object; GI_Object_Load later replaces
        // buildingObject with the loaded sprite.
        buildingRoot = transform.gameObject;

        inventoryInProduction = new Dictionary<string, InventoryData>();
        inventoryInReady = new Dictionary<string, InventoryData>();

        buildingObject = transform.gameObject;

        // Both parents are created before GI_Object_Load, which clears and fills
        // buildingObjectParent.
        buildingObjectParent = GOM.CreateObjectLocal(transform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);
        buildingInventoryObjectsParent = GOM.CreateObjectLocal(transform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectInventoryParent);

        GI_Object_Load(data.BuildingType);

        // Order matters: the collider needs buildingRoot, and Building_ResetPosition sets depth
        // through the ViewTool that GI_Object_Load adds.
        Building_SetCollision();

        Building_ResetPosition();
    }

    public void GI_Object_Load(GameObjectType objectType)
    {
        // Removes any sprite loaded earlier before a new one is instantiated, so only one sprite
        // sits under the parent.
        foreach (Transform childTransform in buildingObjectParent.transform)
        {
            Destroy(childTransform.gameObject);
        }

        buildingObject = GOM.InstantiatePoolObjectWorld(buildingObjectParent, objectType.Vector, Vector3.one, objectType.objectName);

        GI_Init_ViewTool();
    }

    public void GI_Init_ViewTool()
    {
        // Every depth, color and blink call goes through this ViewTool, so it must exist before
        // any of them runs.
        buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
    }

    public void GI_Object_SetDepth()
    {
        // Depth falls as world z rises: a z of 12.8 is cast to 12, giving cellDepthMinusValue
        // minus 12. The inventory sprite sits one above.
        int depthValue = GetDepthByPosition;

        buildingObjectViewTool.SetDepth(depthValue);

        if (buildingInventoryObjectViewTool != null)
        {
            buildingInventoryObjectViewTool.SetDepth(depthValue + 1);
        }
    }

    public void GI_Object_SetDepth(int targetDepth)
    {
        // With an explicit depth, the inventory sprite sits two above instead of one.
        buildingObjectViewTool.SetDepth(targetDepth);

        if (buildingInventoryObjectViewTool != null)
        {
            buildingInventoryObjectViewTool.SetDepth(targetDepth + 2);
        }
    }

    public void GI_Object_SetColor(Color buildingColor)
    {
        buildingObjectViewTool.SetColor(buildingColor);

        if (buildingInventoryObjectViewTool != null)
        {
            buildingInventoryObjectViewTool.SetColor(buildingColor);
        }
    }

    public void SetColor_Blink_Start()
    {
        buildingObjectViewTool.SetColor_Blink_Start();

        if (buildingInventoryObjectViewTool != null)
        {
            buildingInventoryObjectViewTool.SetColor_Blink_Start();
        }
    }

    public void SetColor_Blink_Stop()
    {
        buildingObjectViewTool.SetColor_Blink_Stop();

        if (buildingInventoryObjectViewTool != null)
        {
            buildingInventoryObjectViewTool.SetColor_Blink_Stop();
        }
    }

    public void GI_Destroy()
    {
        Destroy(transform.gameObject);
    }

    public void GI_Inventory_UpdateState(InventoryData inventoryItem, string inventoryState)
    {
        if (inventoryState != inventoryLastState)
        {
            // Takes the first type whose state matches, so the item needs an entry for each state
            // from "1" to "4"; with no match, indexing the empty array throws.
            GameObjectType gameObjectType = inventoryItem.InventoryType.Where(b => b.state == inventoryState).ToArray()[0];
            GI_Inventory_ObjectLoad(gameObjectType);
            inventoryLastState = inventoryState;
        }
    }

    public void GI_Inventory_ObjectLoad(GameObjectType objectType)
    {
        buildingInventoryObject = GOM.InstantiatePoolObjectLocal(buildingInventoryObjectsParent, objectType.Vector, Vector3.one, objectType.objectName);
        buildingInventoryObjectViewTool = buildingInventoryObject.AddComponent<ViewTool>();
    }

    public void Anim_Play(string animationStateName, bool animationValue)
    {
        // The Animator is fetched from the current sprite on every call, since GI_Object_Load may
        // have replaced buildingObject.
        animator = buildingObject.GetComponent<Animator>();
        animator.SetBool(animationStateName, animationValue);
        animationLastState = animationStateName;
    }

    #endregion GameObjectInstance

    public CellVector GetCellPosition
    {
        // Read live from the root transform, so it follows a drag immediately.
        get { return CellHandler.get.WorldPositionToCellVector(GetBuildingWorldPosition); }
    }

    public Vector3 GetWorldPosition
    {
        // Snapped world position: the live position is turned into a cell and back, using Shape.
        get { return CellHandler.get.CellVectorToWorldPosition(GetCellPosition, Shape); }
    }

    public Vector3 GetBuildingWorldPosition
    {
        get { return buildingRoot.transform.position; }
        set { buildingRoot.transform.position = GOM.ZeroY(value); }
    }

    public Vector3 GetBuildingLocalPosition
    {
        get { return buildingRoot.transform.localPosition; }
        set { buildingRoot.transform.localPosition = GOM.ZeroY(value); }
    }

    public int GetDepthByPosition
    {
        get
        {
            return CellHandler.get.cellDepthMinusValue - (int)GetWorldPosition.z;
        }
    }

    public Color GetColorByPosition
    {
        get
        {
            // Uses Position from data rather than the live cell.
            return CellHandler.get.CanObjectBePlacedAtPosition(data.BuildingCellShape, Position) ? Color.white : Color.red;
        }
    }

    // COMMON -------------------------------------------------------------------

    public void Building_Common()
    {

    }

    private void BG_Callback(object obj)
    {
    }

    public void GI_Do_Invert()
    {
        // Mirrors the decor with a half turn about its own Y axis and flips the flag. Cells and
        // offsets are updated after the flip because both read the new value, and then the change
        // is sent to the server.
        buildingRoot.transform.Rotate(0, 180, 0, Space.Self);
        data.Invert = !data.Invert;

        normalizeCells();

        normalizeOffset();

        BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10010008, data.UID, string.Empty, string.Empty, 0, 0);
        BGClientHandler.get.SendCommand(BG_Callback);
    }

    public void GI_Check_Invert()
    {
        // Applies a saved inversion on load without toggling the flag or telling the server.
        if (data.Invert)
        {
            buildingRoot.transform.Rotate(0, 180, 0, Space.Self);
            normalizeCells();
            normalizeOffset();
        }
    }

    public void ReturnToStore()
    {
        // Recording the decor as deleted lets a later placement from the store restore it for free
        // through Network_Building_Place.
        BuildingHandler.get.data.DeletedDecorBuilding_Add(data);
        Building_Up();

        BuildingHandler.get.BuildingsOnMap.Remove(data.UID);
        BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10010003, data.UID, string.Empty, string.Empty, 0, 0);
        BGClientHandler.get.SendCommand(BG_Callback);

        // Flies the decor's store sprite from its map position to the store button before the
        // object is destroyed.
        UIAnimation.get.MoveDecorItem(data.UiType.sprite_name, GetWorldPosition, UIStore.get.ui_store_button_open.transform.position, null, 1, false);

        GI_Destroy(); 
    }

    public void normalizeCells()
    {
        // Only the second shape cell changes, so the shape needs at least two entries. The decor
        // leaves the grid before the change and is added back with the new shape.
        if (data.Name.Equals("Wheelbarrow") || data.Name.Equals("Bones") || data.Name.Equals("Log Pile") || data.Name.Equals("Hammock"))
        {
            if (data.Invert)
            {
                Building_Up();

                CellVector shapeVector = data.BuildingCellShape[1];
                shapeVector.x = 0;
                shapeVector.y = 1;
                data.BuildingCellShape[1] = shapeVector;

                Building_Place();
            }
            else
            {
                Building_Up();

                CellVector shapeVector = data.BuildingCellShape[1];
                shapeVector.x = 1;
                shapeVector.y = 0;
                data.BuildingCellShape[1] = shapeVector;

                Building_Place();
            }
        }
        else if (data.Name.Equals("Bench"))
        {
            if (data.Invert)
            {
                Building_Up();

                CellVector shapeVector = data.BuildingCellShape[1];
                shapeVector.x = 1;
                shapeVector.y = 0;
                data.BuildingCellShape[1] = shapeVector;

                Building_Place();
            }
            else
            {
                Building_Up();

                CellVector shapeVector = data.BuildingCellShape[1];
                shapeVector.x = 0;
                shapeVector.y = 1;
                data.BuildingCellShape[1] = shapeVector;

                Building_Place();
            }
        }
    }

    public void normalizeOffset()
    {
        // The sprite's x offset flips sign with inversion while y stays the same, and the collider
        // is shifted 140 to the left when inverted; other names keep their offsets.
        if (data.Name.Equals("Barrel") || data.Name.Equals("Golden Barrel"))
        {
            if (data.Invert)
            {
                buildingObject.transform.localPosition = new Vector3(-70, 75, 0);

                polygonCollider.offset = new Vector2(-140f, 0f);
            }
            else
            {
                buildingObject.transform.localPosition = new Vector3(70, 75, 0);

                polygonCollider.offset = new Vector2(0f, 0f);
            }
        }
        else if (data.Name.Equals("Bird Feeder"))
        {
            if (data.Invert)
            {
                buildingObject.transform.localPosition = new Vector3(-70, 97, 0);

                polygonCollider.offset = new Vector2(-140f, 0f);
            }
            else
            {
                buildingObject.transform.localPosition = new Vector3(70, 97, 0);

                polygonCollider.offset = new Vector2(0f, 0f);
            }
        }
    }
}
