/*
 * Runs a purchasable animal that is dragged onto a matching paddock, fed to produce an item on a
 * timer, and then collected into storage. A drag goes through OnDragStart, OnDrag and OnDragEnd. A
 * hold of 0.5 seconds lifts the animal off the grid. On release it is either bought through
 * Build_It or destroyed. Feeding goes Inventory_Add, then Inventory_Production, then
 * Inventory_Production_Complete, then Inventory_Remove; the flags HasAddInventory,
 * inventoryCompleted and movingLock gate each step. While idle in the paddock, the animal
 * alternates between tweened walks and eating. Walks take random cells from the paddock's shared
 * buildingChildsMovePositions list and give each cell back when the next walk starts. data must be
 * assigned before GI_Init, and buildingAnimalPaddock before buying, feeding or moving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingTypeAnimal : MonoBehaviour, BuildingType, CellObject
{
    #region Variables

    /// <summary>
    /// Inventory state whose visual was last loaded; GI_Inventory_UpdateState compares against it
    /// so the inventory object is rebuilt only when the state changes.
    /// </summary>
    public string inventoryLastState;

    public GameObject buildingObjectParent;

    public GameObject buildingInventoryObjectsParent;

    public GameObject buildingInventoryObject;

    /// <summary>
    /// Created by GI_Init_ViewTool, so GI_Object_Load must run before OnPress, OnDrag or any color
    /// or depth change.
    /// </summary>
    [NonSerialized] public ViewTool buildingObjectViewTool;

    /// <summary>
    /// Stays null until GI_Inventory_ObjectLoad runs, which is why GI_Object_SetColor checks it
    /// before use.
    /// </summary>
    [NonSerialized] public ViewTool buildingInventoryObjectViewTool;

    /// <summary>
    /// Cell under the animal when a drag starts, recorded in OnDragStart.
    /// </summary>
    [NonSerialized] public CellVector lastPlacedPosition;

    /// <summary>
    /// Real time at drag start; OnDrag measures its 0.1 and 0.5 second hold thresholds from this
    /// value.
    /// </summary>
    [NonSerialized] public float PressedTime;

    /// <summary>
    /// Set by Building_Place; Building_Up removes the object from the grid only when set, and
    /// Network_Building_Place picks a reposition request over a first placement from it.
    /// </summary>
    [NonSerialized] public bool Placed;

    /// <summary>
    /// True while the animal follows the pointer after the long hold; OnClick does nothing while
    /// set, and OnDragEnd only acts while set.
    /// </summary>
    [NonSerialized] public bool Moving;

    /// <summary>
    /// Reads and writes pass straight through to data, so data must be assigned first.
    /// </summary>
    public List<CellVector> Shape { get { return data.BuildingCellShape; } set { data.BuildingCellShape = value; } }

    public CellVector Position { get { return data.BuildingPosition; } set { data.BuildingPosition = value; } }

    public object BuildingTypeObject { get; set; }

    public BuildingData data { get; set; }

    public TimeAction buildingTimeAction { get; set; }

    public Dictionary<string, InventoryData> inventoryInProduction { get; set; }

    public Dictionary<string, InventoryData> inventoryInReady { get; set; }

    public InventoryData inventoryCurrent { get; set; }

    public GameObject buildingRoot { get; set; }

    public GameObject buildingObject { get; set; }

    /// <summary>
    /// Outcome of the last Inventory_Add or Inventory_Remove call: true when an item was actually
    /// fed or collected, false otherwise.
    /// </summary>
    public bool InventoryAffected { get; set; }

    /// <summary>
    /// Feeding guard: set when production starts and cleared on collection, so each animal holds at
    /// most one product at a time.
    /// </summary>
    public bool HasAddInventory;

    [NonSerialized] public Animator animator;

    [NonSerialized] public string animationLastState;

    /// <summary>
    /// Owning paddock, assigned in OnDragEnd and also in GetColorByPosition while hovering over a
    /// matching paddock; movement, feeding, depth and network calls all dereference it.
    /// </summary>
    [NonSerialized] public BuildingTypeAnimalPaddock buildingAnimalPaddock;

    [NonSerialized] public bool InventoryOnProduction;
    [NonSerialized] public int depthVector;

    /// <summary>
    /// Ready-to-collect flag; Inventory_Remove collects only while it is set.
    /// </summary>
    [NonSerialized] public bool inventoryCompleted;

    /// <summary>
    /// Timer of the current product; OnClick passes it to the progress bar.
    /// </summary>
    [NonSerialized]
    public TimeAction inventoryTimeAction;

    /// <summary>
    /// When set, all three drag callbacks return immediately.
    /// </summary>
    [NonSerialized] public bool onDragLock;
    /// <summary>
    /// Set while a product is ready so Building_Move returns early and the animal stays still until
    /// collection.
    /// </summary>
    [NonSerialized] public bool movingLock;

    [NonSerialized] public PolygonCollider2D polygonCollider;

    /// <summary>
    /// Percent of production time left when rubies were paid. For example, a timer at 0.3 complete
    /// gives 100 * (1 - 0.3) = 70. It is sent with the speed-up analytics event.
    /// </summary>
    private int remainedTime;

    #endregion

    #region Functions

    /// <summary>
    /// Animator parameter hashes are computed once per instance so the triggers below are set by
    /// integer rather than by string.
    /// </summary>
    private int hungry = Animator.StringToHash("hungry");
    private int idle = Animator.StringToHash("idle");
    private int complete = Animator.StringToHash("complete");
    private int eating = Animator.StringToHash("eating");
    private int eating_2 = Animator.StringToHash("eating_2");
    private int walk = Animator.StringToHash("walk");
    private int destroy = Animator.StringToHash("destroy");
    private int walkAndEat = Animator.StringToHash("walkAndEat");
    private int j_idle = Animator.StringToHash("j_idle");

    #region ORIGINAL_VALUES

    /// <summary>
    /// Ruby cost of the last paid speed-up, kept for the analytics call made when the server
    /// replies.
    /// </summary>
    private int rubyGA;

    #endregion

    public void Initialization()
    {
    }

    public void OnClick()
    {
        // Clicks during a drag are ignored; otherwise the click goes to the paddock, and the
        // progress bar for the current timer is shown.
        if (!Moving)
        {
            buildingAnimalPaddock.OnClick();
            UIInventoryProgressBar.get.UI_DoVisible_ByType(inventoryTimeAction, this);
        }
    }

    public void OnPress(bool pressed)
    {
        // Gray tint while held, white on release.
        if (pressed)
            GI_Object_SetColor(Color.gray);
        else
            GI_Object_SetColor(Color.white);
    }

    public void OnDragStart()
    {
        if (onDragLock)
            return;

        // OnDrag and OnDragEnd read the time and cell recorded here.
        PressedTime = RealTime.time;
        lastPlacedPosition = GetCellPosition;
    }

    public void OnDrag(Vector2 delta)
    {
        if (onDragLock)
            return;

        // Hold-to-move example with PressedTime = 10.0: an event at 10.2 shows the drag arrow;
        // from 10.5 on, Moving turns true, the arrow hides, the camera is told the drag came from
        // an object, and the animal is lifted off the grid. Later events only tint and reposition
        // it.
        if (!Moving)
        {
            if (PressedTime + 0.1f <= RealTime.time)
                UIBuildingDragArrow.get.UI_DoVisible_DragArrow(PressedTime);

            if (PressedTime + 0.5f <= RealTime.time)
            {
                Moving = true;
                UIBuildingDragArrow.get.UI_DoHide();
                CameraHandler.get.onDraggedFromObject = true;

                // A large depth draws the dragged animal above other map objects.
                buildingObjectViewTool.SetDepth(29000);

                Building_Up();
            }
        }
        else
        {
            // White over a matching paddock with room, red anywhere else; this call can also
            // assign buildingAnimalPaddock.
            GI_Object_SetColor(GetColorByPosition);
            // The delta argument is converted as a screen point, so it is treated as the pointer
            // position here.
            GetBuildingWorldPosition = CameraHandler.get.mainCamera.ScreenToWorldPoint(delta);
        }
    }

    public void OnDragEnd()
    {
        if (onDragLock)
            return;

        UIBuildingDragArrow.get.UI_DoHide();
        // On release over a paddock whose ID matches the first required building ID: buy if it has
        // room and funds suffice, offer the not-enough-gold dialog if it has room but funds are
        // short, and destroy the animal if it has no room. Over anything else the animal is
        // destroyed.
        if (Moving)
        {
            var cellObject = CellHandler.get.GetBuildingAtPosition(GetCellPosition);
            // Only the first entry of RequireBuildingID is compared.
            if (cellObject != null && cellObject.data != null &&
                cellObject.data.ID == this.data.RequireBuildingID[0])
            {
                // IF THIS ANIMAL CAN BE PLACED IN THIS PADDOCK - ZOO 1
                buildingAnimalPaddock =
                    (BuildingTypeAnimalPaddock) BuildingHandler.get.data.GetBuildingOnMapByUID(
                        CellHandler.get.GetBuildingAtPosition(GetCellPosition).data.UID);
                if (buildingAnimalPaddock.GetCanAddAnimal)
                {
                    if (Resource_Remove)
                        Build_It();
                    else
                    {
                        int gold = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
                        // The dialog gets the shortfall, for example price 500 with 320 held gives
                        // 180, and calls BuildOrDestroy with the player's choice.
                        UINotEnough.get.NotEnoughGold(gold - ResourceHandler.get.Gold, BuildOrDestroy);
                    }
                }
                else
                    Destroy(transform.gameObject);
            }
            else
            {
                Destroy(transform.gameObject);
            }

            // Runs after either outcome; Unity defers Destroy until after the current update, so
            // this assignment still executes.
            Moving = false;
        }
    }

    public void Build_It()
    {
        // Buying does not check funds here; callers check Resource_Remove first or go through the
        // not-enough-gold flow.
        int gold = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
        // A coin flies from 75 units above the animal to 70 below it, with both points mapped from
        // the main camera to the UI camera through screen space.
        UIAnimation.get.Move_SpriteAndLabel(
            "preview_icon_coin_gold",
            CameraHandler.get.uiCamera.ScreenToWorldPoint(
                CameraHandler.get.mainCamera.WorldToScreenPoint(transform.position + new Vector3(0, 75, 0))),
            CameraHandler.get.uiCamera.ScreenToWorldPoint(
                CameraHandler.get.mainCamera.WorldToScreenPoint(transform.position - new Vector3(0, 70, 0))),
            Holoville.HOTween.EaseType.Linear, gold);

        // The animal passes itself as both the child and the child object argument.
        buildingAnimalPaddock.Building_Child_Add(this, this);
        // Turns on the collider, creating it first if the root has none, so the bought animal can
        // be clicked.
        Building_Collision_Enable(true);
        ResourceHandler.get.data.RemoveGold(gold);

        var ruby = BuildingHandler.get.data.GetBuildingCurrentRubyPrice(data);
        ResourceHandler.get.data.RemoveRuby(ruby);

        Log.get.Set("AnimalObject -> UID -> [" + buildingAnimalPaddock.data.UID + "]");
        UIStore.get.UI_DoVisible();

        AudioHandler.get.AudioPlay("store_buy", transform.gameObject);

        // During fade or window tutorial steps, the store is closed again right after it is
        // reopened.
        if (TutorialHandler.get.currentTutorialData != null)
        {
            if (TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_FADE || TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_WINDOW)
            {
                UIStore.get.UI_DoHide();
            }
        }

        animator.SetTrigger(hungry);
        float timeOffsetForAnimation = UnityEngine.Random.Range(0.0f, 1.0f); // to avoid sync issue for the same animation for every animal
        // An empty state name replays the current state on layer 0 from a random normalized time.
        animator.Play(string.Empty, 0, timeOffsetForAnimation);
    }

    public void Inventory_Add(InventoryData _inventoryItem)
    {
        // Feeding only happens when no product is held.
        if (!HasAddInventory)
        {
            // The product is looked up by data.CreateID, not by the feed item, and its UID and
            // start time are overwritten before production starts.
            var item = InventoryHandler.get.data.GetInventoryDataByID(data.CreateID);
            // One unit of the given feed item is taken from the inventory; production starts only
            // if that succeeds.
            bool removeInventory = InventoryHandler.get.data.RemoveInventory(_inventoryItem, 1);
            if (removeInventory)
            {
                item.UID = Guid.NewGuid().ToString();
                item.TimeAction.StartTime = DateTime.Now;

                Inventory_Production(item);
                HasAddInventory = true;

                // The server reply only plays the feeding sound.
                BGClientHandler.get.AnimalFeed(data.UID, buildingAnimalPaddock.data.UID, data.ID,
                    Network_Inventory_Add_Complete);

                GameLogic.get.Update_Building_Inventory_Add(item.ID, item.UID);

                UIAnimation.get.MoveItemToObject(_inventoryItem.ID, transform);
                InventoryAffected = true;
            }
            else
            {
                // For items flagged AnimalNotEnough, a dialog asks for one unit and passes
                // Inventory_Add itself as the retry callback.
                if (_inventoryItem.AnimalNotEnough)
                {
                    var createInventory = new List<InventoryTypeData>();
                    var inventoryType = new InventoryTypeData();
                    inventoryType.Count = 1;
                    inventoryType.ID = _inventoryItem.ID;
                    createInventory.Add(inventoryType);
                    UINotEnoughInventory.get.UI_DoVisible_ByData(createInventory, Inventory_Add, _inventoryItem);
                }

                InventoryAffected = false;
            }
        }
    }

    public void Network_Inventory_Add_Complete(object networkResponseData)
    {
        AudioHandler.get.AudioPlay("animal_feed", transform.gameObject);
    }

    public void Inventory_Remove()
    {
        // Collection only happens once the product is ready; otherwise the flag is cleared and
        // nothing else changes.
        if (inventoryCompleted)
        {
            // One unit of the product is added to storage; if storage refuses it, a barn-full
            // message is shown instead.
            if (InventoryHandler.get.data.AddInventory(inventoryCurrent, 1))
            {
                GameLogic.get.Update_Building_Inventory_Remove(inventoryCurrent.ID, inventoryCurrent.UID);
                UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, inventoryCurrent.ExperienceData.AddedExperienceForBuy, transform.position);

                UIInventoryBar.get.DoVisible_ByType(TypesData.TYPE_INVENTORY_BARN);

                UIAnimation.get.MoveInventoryItem(inventoryCurrent.InventoryType[0].objectName,
                    transform.position,
                    UIAnimation.get.mInventoryIconParent.transform.position,
                    UIAnimation.get.mInventoryIconBarnScale);

                // Walking stops before the destroy trigger so no tween moves the animal during
                // that animation.
                Building_Move_Stop();
                animator.SetTrigger(destroy);

                BGClientHandler.get.AnimalCollect(data.UID, buildingAnimalPaddock.data.UID, data.ID,
                    Network_Inventory_Remove_Complete);

                // Clearing these lets the animal be fed again through Inventory_Add.
                inventoryCurrent = null;
                inventoryCompleted = false;
                HasAddInventory = false;
                InventoryAffected = true;
                // The early return keeps InventoryAffected true past the final assignment.
                return;
            }
            else
            {
                UINotEnough.get.BarnFull();
            }
        }

        InventoryAffected = false;
    }

    public void Network_Inventory_Remove_Complete(object networkResponseData)
    {
        var response = networkResponseData as BGCommand.BGCommandResponse;
        // The collect sound plays whatever the outcome. A successful reply records one unit of
        // CreateID for achievements; a failed one shows the connection-lost window.
        AudioHandler.get.AudioPlay("animal_collect", transform.gameObject);
        if (response.isDone)
        {
            AchievementHandler.get.Inventory(true, data.CreateID, 1);
        }
        else
        {
            UIConnectionLost.get.UI_DoVisible();
        }
    }

    public void Network_Inventory_Add(InventoryData inventoryItem)
    {
        // Restores production from existing item data without taking any inventory or contacting
        // the server, under the same one-product guard as Inventory_Add.
        if (!HasAddInventory)
        {
            Inventory_Production(inventoryItem);
            HasAddInventory = true;
        }
    }

    public void Network_Inventory_Add_Complete()
    {
    }

    public void Inventory_Production(InventoryData inventoryItem)
    {
        // A product already marked ready goes straight to the completion path without registering
        // a timer.
        if (inventoryItem.TimeAction.State == TypesData.STATE_READY)
        {
            movingLock = true;
            InventoryOnProduction = false;
            inventoryCompleted = true;
            inventoryCurrent = inventoryItem;
            Inventory_Production_Complete(inventoryCurrent);
        }
        else
        {
            movingLock = false;
            inventoryCompleted = false;
            InventoryOnProduction = true;
            inventoryCurrent = inventoryItem;
            // The timer is built from the item's own duration and start time rather than the
            // current time.
            TimeAction localBuildingTimeAction = new TimeAction("BUILD",
                inventoryItem.TimeAction.DurationInSeconds,
                inventoryItem.TimeAction.StartTime);

            inventoryTimeAction = localBuildingTimeAction;
            // Called once directly, then registered with TimeActionHandler under the item's UID
            // with the completion and update callbacks.
            Inventory_Production_Update(localBuildingTimeAction);

            TimeActionHandler.get.TimeAction_Add(inventoryItem.UID, localBuildingTimeAction, inventoryItem, Inventory_Production_Complete, Inventory_Production_Update);

            if (inventoryItem.ID == "7061")
            {
                // EGG
                BGNotificationPooler.get.AddNotification(BGNotificationPooler.NotificationEvent.GATHER_EGG, localBuildingTimeAction);
            }
            else if (inventoryItem.ID == "7007")
            {
                // COW
                BGNotificationPooler.get.AddNotification(BGNotificationPooler.NotificationEvent.GATHER_COW, localBuildingTimeAction);
            }
            else if (inventoryItem.ID == "7094")
            {
                // GOAT
                BGNotificationPooler.get.AddNotification(BGNotificationPooler.NotificationEvent.GATHER_GOAT, localBuildingTimeAction);
            }
            else if (inventoryItem.ID == "7062")
            {
                // COW MEET
                BGNotificationPooler.get.AddNotification(BGNotificationPooler.NotificationEvent.MEET_COMPLETED, localBuildingTimeAction);
            }
            else if (inventoryItem.ID == "7063")
            {
                // MAMMOTH
                BGNotificationPooler.get.AddNotification(BGNotificationPooler.NotificationEvent.GATHER_MAMMONTH, localBuildingTimeAction);
            }
        }

        // Runs on both branches. In the ready branch movingLock is already set, so if this call
        // picks a walk, Building_Move returns early and the toggle still flips.
        Building_State_Handle();
    }

    public void Inventory_Production_Update(object returnObject)
    {
    }

    public void Inventory_Production_Complete(object returnObject)
    {
        // Reached from TimeActionHandler or directly for an item that was already ready. It locks
        // movement, kills any walk tween and plays the complete animation from a random point.
        InventoryOnProduction = false;
        inventoryCompleted = true;
        movingLock = true;
        Building_Move_Stop();
        animator.SetTrigger(complete);
        float timeOffsetForAnimation = UnityEngine.Random.Range(0.0f, 1.0f); // to avoid sync issue for the same animation for every animal
        animator.Play(string.Empty, 0, timeOffsetForAnimation);
    }

    public void Inventory_SpeedUp(int speedUpCost)
    {
        // Nothing happens without a current product.
        if (inventoryCurrent != null)
        {
            // TUTORIAL
            if (TutorialHandler.get.currentTutorialData != null &&
                TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY &&
                TutorialHandler.get.currentTutorialData.TargetID[1]
                    .Equals(inventoryCurrent.ID))
            {
                BGClientHandler.get.TutorialAnimalProductSpeedUp(data.UID, buildingAnimalPaddock.data.UID,
                    Network_Inventory_Tut_SpeedUp_Complete);

                TimeActionHandler.get.SpeedUp(inventoryCurrent.UID);
                // NORMAL WAY
            }
            else if (ResourceHandler.get.data.RubyCheckPrice(speedUpCost))
            {
                rubyGA = speedUpCost;
                BGClientHandler.get.AnimalProductSpeedUp(data.UID, buildingAnimalPaddock.data.UID,
                    Network_Inventory_SpeedUp_Complete);

                // Rubies are deducted locally before the server replies.
                ResourceHandler.get.data.RemoveRuby(speedUpCost);
                // The remaining percent is read before SpeedUp changes the timer.
                remainedTime =
                    (int) (100 * (1 - TimeActionHandler.get.GetTimeActionByUID(inventoryCurrent.UID).PercentageComplete));
                TimeActionHandler.get.SpeedUp(inventoryCurrent.UID);
            }
            else
            {
                UIInAppPurchase.get.UI_DoOpenRuby();
            }
        }
    }


    public void Network_Inventory_SpeedUp_Complete(object networkResponseData)
    {
        var response = networkResponseData as BGCommand.BGCommandResponse;
        // Analytics are sent only on a successful reply.
        if (response.isDone)
        {
            BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_CONSUME_RUBY",
                "EVENT_SPEEDUP_ANIMAL_STRING", GameLogic.get.FloatToPercentRange(remainedTime),
                "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());

            BGGoogleAnalytics.Instance.SpeedUp("Animal", LevelHandler.get.Level, rubyGA);

            // A stored "Purchase" key adds first-buy-after-purchase events; deleting the key
            // afterwards reports that only once.
            if (PlayerPrefs.HasKey("Purchase"))
            {
                BGUnityAnalytics.Instance.SubmitFirstBuyEvent("CATEGORY_IAB",
                    "EVENT_IAB_FIRST_BUY_AFTER_PURCHASE",
                    "EVENT_SPEEDUP_ANIMAL_STRING", "PARAMETER_FIRST_BUY",
                    data.Name);
                BGGoogleAnalytics.Instance.FBAfterPurchase("Speedup-Animal", LevelHandler.get.Level, rubyGA);

                PlayerPrefs.DeleteKey("Purchase");
            }
        }
    }

    public void Network_Inventory_Tut_SpeedUp_Complete(object networkResponseData)
    {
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
        // Lifts the animal off the grid before a drag; an animal that was never placed has nothing
        // to remove.
        if (Placed)
            CellHandler.get.RemoveObject(this);
    }

    public void Building_Place()
    {
        // Registers the animal at its current cell and marks it placed.
        CellHandler.get.AddObjectAtPosition(this, GetCellPosition);
        Placed = true;
    }

    public void Network_Building_Place()
    {
        // An animal that is already placed sends a reposition request; otherwise a first-placement
        // request is sent, both at the current cell.
        if (Placed)
            BGClientHandler.get.BuildingRepositionOnMap(data.UID, data.ID, GetCellPosition,
                Network_Building_Place_Complete);
        else
            BGClientHandler.get.BuildingPositionOnMap(data.UID, data.ID, GetCellPosition,
                Network_Building_Place_Complete);
    }

    public void Network_Building_Place_Complete(object networkResponseData)
    {
    }

    public void Building_Build()
    {
    }


    public void Building_SetCollision()
    {
        // Builds a polygon collider on the root from the stored collision vectors and keeps a
        // reference to it.
        polygonCollider = GOM.CreatePolygonCollider(buildingRoot,
            GOM.SerializableVectorToVector(data.BuildingCollisionVectors));
    }

    public void Building_GetCollision()
    {
    }

    public void Building_Collision_Enabled(bool isEnabled)
    {
        // Uses the cached reference, so Building_SetCollision must have run first.
        polygonCollider.enabled = isEnabled;
    }

    public void Building_Collision_Enable(bool enableValue)
    {
        // Looks the collider up on the root and creates one through Building_SetCollision when
        // none exists.
        if (buildingRoot.GetComponent<PolygonCollider2D>() != null)
        {
            buildingRoot.GetComponent<PolygonCollider2D>().enabled = enableValue;
        }
        else
        {
            Building_SetCollision();
            buildingRoot.GetComponent<PolygonCollider2D>().enabled = enableValue;
        }
    }

    public void Building_SnapToGrid(Vector3 targetPosition)
    {
        // A round trip from world position to cell and back snaps the point to its cell's
        // position, which is then applied as a local position.
        var cellPosition = CellHandler.get.WorldPositionToCellVector(targetPosition);
        var realPosition = CellHandler.get.CellVectorToWorldPosition(cellPosition);
        GetBuildingLocalPosition = realPosition;
    }

    public void Building_ResetPosition()
    {
        Building_SetPosition(Position);
    }

    public void Building_SetPosition(CellVector cellPosition)
    {
        GetBuildingWorldPosition = CellHandler.get.CellVectorToWorldPosition(cellPosition);
    }

    public bool Resource_Remove
    {
        get
        {
            // Only checks affordability of both the gold and ruby prices; the actual deductions
            // happen in Build_It.
            var isCompleteGold = false;
            var gold = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
            var ruby = BuildingHandler.get.data.GetBuildingCurrentRubyPrice(data);
            Log.get.Set("BuildingGoldPrice -> " + gold);

            isCompleteGold = ResourceHandler.get.data.GoldCheckPrice(gold) &&
                             ResourceHandler.get.data.RubyCheckPrice(ruby);
            return isCompleteGold;
        }
    }

    public void BuildOrDestroy(bool destroy)
    {
        // Callback of the not-enough-gold dialog: true destroys the animal, false completes the
        // purchase.
        if (destroy)
        {
            GI_Destroy();
        }
        else
        {
            Build_It();
        }
    }

    public void ChangeIdle()
    {
        animator.SetTrigger(j_idle);
    }

    #endregion

    #region Global_METHODS

    public void GI_Init(bool onBuilt = false)
    {
        // Expects data to be set already. The root and object both start as this GameObject, and
        // two child parents are created for the model and the inventory visual.
        buildingRoot = transform.gameObject;
        inventoryInProduction = new Dictionary<string, InventoryData>();

        // Placeholder until the first walk records a real cell.
        buildingMoveLastCellPosition = new CellVector(-10000, 0);
        buildingObject = transform.gameObject;
        buildingObjectParent = GOM.CreateObjectLocal(transform.gameObject, Vector3.zero, Vector3.one,
            GameObjectHandler.get.buildingObjectParent);
        buildingInventoryObjectsParent = GOM.CreateObjectLocal(transform.gameObject, Vector3.zero, Vector3.one,
            GameObjectHandler.get.buildingObjectInventoryParent);

        // Loading replaces buildingObject with the pooled model instance, so the Animator below is
        // read from that model.
        GI_Object_Load(data.BuildingType);
        animator = buildingObject.GetComponent<Animator>();
        
        // Only this specific building ID, and only when freshly built, gets the idle trigger here.
        if (data.ID == "3004" && onBuilt)
        {
            animator.SetTrigger(idle);
        }
    }

    public void GI_Object_Load(GameObjectType objectType)
    {
        // The model comes from the pool under buildingObjectParent; it then gets a ViewTool and is
        // registered with AnimationHandler.
        buildingObject = GOM.InstantiatePoolObjectWorld(buildingObjectParent, objectType.Vector, objectType.ScaleVector,
            objectType.objectName);
        GI_Init_ViewTool();
        GI_Animation_Init();
    }

    public void GI_Init_ViewTool()
    {
        buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
        buildingObjectViewTool.Initialization(false);
    }

    public void GI_Object_SetDepth()
    {
        // Depth is set by the paddock across all its children rather than by the animal alone.
        buildingAnimalPaddock.Building_Child_Handle();
    }

    public void GI_Object_SetColor(Color buildingColor)
    {
        buildingObjectViewTool.SetColor(buildingColor);

        if (buildingInventoryObjectViewTool != null)
            buildingInventoryObjectViewTool.SetColor(buildingColor);
    }

    public void GI_Destroy()
    {
        Destroy(transform.gameObject);
    }

    public void GI_Inventory_UpdateState(InventoryData inventoryItem, string inventoryState)
    {
        // Rebuilds the inventory visual only when the state changes, using the first InventoryType
        // entry whose state equals the requested one.
        if (inventoryState != inventoryLastState)
        {
            var localInventoryType =
                inventoryItem
                    .InventoryType
                    .Where(b => b.state == inventoryState)
                    .ToArray();

            GI_Inventory_ObjectLoad(localInventoryType[0]);
            inventoryLastState = inventoryState;
        }
    }

    public void GI_Inventory_ObjectLoad(GameObjectType objectType)
    {
        // Each old child of the inventory parent is destroyed, and each one also triggers
        // GI_Animation_Remove on buildingObject.
        foreach (Transform child in buildingInventoryObjectsParent.transform)
        {
            Destroy(child.gameObject);
            GI_Animation_Remove();
        }

        buildingInventoryObject =
            GOM.InstantiatePoolObjectLocal(buildingInventoryObjectsParent, objectType.Vector, Vector3.one,
                objectType.objectName);
        buildingInventoryObjectViewTool = buildingInventoryObject.AddComponent<ViewTool>();
        // The inventory object is drawn 4 depth units above the animal's last depth.
        buildingInventoryObjectViewTool.SetDepthValue = buildingObjectViewTool.lastSettedCommonDepth + 4;
    }

    /// <summary>
    /// Recomputed from the root's world position on every read.
    /// </summary>
    public CellVector GetCellPosition { get { return CellHandler.get.WorldPositionToCellVector(GetBuildingWorldPosition); } }

    public Vector3 GetWorldPosition { get { return CellHandler.get.CellVectorToWorldPosition(GetCellPosition); } }

    public Vector3 GetBuildingWorldPosition
    {
        get { return buildingRoot.transform.position; }
        // Writes go through GOM.ZeroYValue with -1 before reaching the transform; the
        // local-position setter below does the same.
        set { buildingRoot.transform.position = GOM.ZeroYValue(value, -1); }
    }

    public Vector3 GetBuildingLocalPosition
    {
        get { return buildingRoot.transform.localPosition; }
        set { buildingRoot.transform.localPosition = GOM.ZeroYValue(value, -1); }
    }

    /// <summary>
    /// Depth is the grid's base value minus the snapped z, for example 1000 - 250 = 750.
    /// </summary>
    public int GetDepthByPosition { get { return CellHandler.get.cellDepthMinusValue - (int)GetWorldPosition.z; } }

    public Color GetColorByPosition
    {
        get
        {
            var colorBuildingPrimary = new Color();

            var cellObject = CellHandler.get.GetBuildingAtPosition(GetCellPosition);
            // Same paddock test as OnDragEnd. A match assigns buildingAnimalPaddock even when that
            // paddock is full.
            if (cellObject != null && cellObject.data != null &&
                cellObject.data.ID == this.data.RequireBuildingID[0])
            {
                // IF THIS ANIMAL CAN BE PLACED IN THIS PADDOCK - ZOO 1
                buildingAnimalPaddock =
                    (BuildingTypeAnimalPaddock) BuildingHandler.get.data.GetBuildingOnMapByUID(
                        CellHandler.get.GetBuildingAtPosition(GetCellPosition).data.UID);

                if (buildingAnimalPaddock.GetCanAddAnimal)
                    colorBuildingPrimary = Color.white;
                else
                    colorBuildingPrimary = Color.red;
            }
            else
            {
                colorBuildingPrimary = Color.red;
            }

            return colorBuildingPrimary;
        }
    }

    #endregion

    #region Global_ANIMATION

    // MOVE
    public CellVector buildingMoveCurrentCellPosition;
    public Vector3 buildingMoveCurrentVectorPosition;
    /// <summary>
    /// Cell the animal last walked to; it goes back into the paddock pool when the next walk
    /// starts.
    /// </summary>
    public CellVector buildingMoveLastCellPosition;
    public Vector3 buildingMoveLastVectorPosition;
    public string buildingMoveAnimationID;
    public bool buildingMoveStarted;
    /// <summary>
    /// Walk or stand toggle: false means the next call walks, true means it stands.
    /// </summary>
    public bool buildingMoveOrStandQueue;

    public void Building_State_Handle()
    {
        // A finished walk tween calls back here, so each walk is followed by a stand;
        // Building_Stand schedules no further call itself.
        if (!buildingMoveOrStandQueue)
        {
            Building_Move();
            buildingMoveOrStandQueue = true;
        }
        else
        {
            Building_Stand();
            buildingMoveOrStandQueue = false;
        }
    }

    public void Building_Move()
    {
        // Skipped while a product is ready or once the root is gone.
        if (movingLock || buildingRoot == null)
            return;

        // lock the position offset for animals
        if (!buildingMoveStarted)
        {
            buildingMoveLastVectorPosition = buildingRoot.transform.localPosition;
            buildingMoveLastCellPosition = CellHandler.get.WorldPositionToCellVector(GetBuildingLocalPosition);
            buildingMoveStarted = true;
        }
        // add previous position to buildingChildsMovePositions
        else
        {
            buildingAnimalPaddock.buildingChildsMovePositions.Add(buildingMoveLastCellPosition);
        }

        // Any running walk tween is killed so only one moves the root at a time.
        GOM.HTIDKill(buildingMoveAnimationID);

        animator.SetTrigger(GOM.RandomInt(new[] {walkAndEat, walk}));
        // The target cell is taken out of the shared pool, so animals in the same paddock do not
        // pick the same cell at once.
        var randomNextPosition = GOM.RandomPositionAndRemove(buildingAnimalPaddock.buildingChildsMovePositions);
        var buildingNextPosition =
            GOM.ZeroYValue(CellHandler.get.CellVectorToWorldPosition(randomNextPosition), -1);
        // The speed is 50 units per second; for example, 200 units of distance takes 4 seconds.
        var time = Vector3.Distance(buildingNextPosition, buildingMoveLastVectorPosition) / 50;

        // Moving left mirrors the root; moving right or straight keeps normal scale.
        if (buildingMoveLastVectorPosition.x > buildingNextPosition.x)
            GI_Building_Invert(false);
        else
            GI_Building_Invert(true);

        // A fresh random ID lets Building_Move_Stop and the next walk kill this tween by ID.
        buildingMoveAnimationID = GOM.RandomString();
        Holoville.HOTween.HOTween.To(buildingRoot.transform, time,
            new Holoville.HOTween.TweenParms()
                .Prop("localPosition", buildingNextPosition)
                .Id(buildingMoveAnimationID)
                .OnComplete(Building_Move_OnComplete)
                .Ease(Holoville.HOTween.EaseType.Linear)
                .OnUpdate(Building_Move_OnUpdate));

        // Stored as the last position so the next walk starts its distance and facing from here
        // and returns this cell to the pool.
        buildingMoveLastCellPosition = randomNextPosition;
        buildingMoveLastVectorPosition = buildingNextPosition;

        GI_Object_SetDepth();
    }

    public void GI_Building_Invert(bool doInvert)
    {
        if (buildingRoot == null)
            return;

        // false mirrors the root on x; data.Invert records true when mirrored.
        if (!doInvert)
        {
            buildingRoot.transform.localScale = new Vector3(-1f, 1f, 1f);
            data.Invert = true;
        }
        else
        {
            buildingRoot.transform.localScale = new Vector3(1f, 1f, 1f);
            data.Invert = false;
        }
    }

    public void Building_Move_OnUpdate()
    {
        // The depth is recomputed on every tween step as the animal's position changes.
        GI_Object_SetDepth();
    }

    public void Building_Move_OnComplete()
    {
        Building_State_Handle();
    }

    public void Building_Move_Stop()
    {
        // Kills only the walk tween; the occupied cell and the animator state stay as they are.
        GOM.HTIDKill(buildingMoveAnimationID);
    }

    // IDLE
    public void Building_Stand()
    {
        // Stops walking and plays one of the two eating triggers, chosen at random.
        GOM.HTIDKill(buildingMoveAnimationID);
        animator.SetTrigger(GOM.RandomInt(new[] {eating, eating_2}));
    }


    // STROKE
    public void GI_Building_Stroke_Visible()
    {
        // The stroke highlight uses the same gray and white tints as OnPress.
        GI_Object_SetColor(Color.gray);
    }

    public void GI_Building_Stroke_Hide()
    {
        GI_Object_SetColor(Color.white);
    }

    // ANIMATION
    public void GI_Animation_Init()
    {
        // Registers the model with AnimationHandler; GI_Animation_Remove undoes this.
        AnimationHandler.get.Add(buildingObject);
    }

    public void GI_Animation_Remove()
    {
        AnimationHandler.get.Remove(buildingObject);
    }

    public void GI_Animation_Play(string animationName)
    {
        // Plays the named animation on the model from time 0.
        AnimationHandler.get.Play(buildingObject, animationName, 0f);
    }

    public void GI_Animation_Play_And_ReturnMethod(string animationName, Action returnMethod)
    {
        // AnimationHandler receives the callback to run when the animation ends.
        AnimationHandler.get.Play(buildingObject, animationName, returnMethod);
    }

    public void GI_Animation_Play_And_ReturnAnimation(string animationName, string returnAnimation)
    {
        AnimationHandler.get.Play(buildingObject, animationName, returnAnimation);
    }

    public void GI_Animation_Stop(string animationName)
    {
        AnimationHandler.get.Stop(buildingObject, animationName);
    }

    public void Building_Common()
    {
    }

    #endregion
}
