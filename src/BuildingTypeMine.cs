/*
 * Runs one mine building on the map, which implements BuildingType. Its four-value STATE picks
 * which named child sprites of the building object are shown. Collecting is a round trip.
 * Inventory_Add spends one item from the player's stock and asks the server to mine.
 * CollectMineCallback puts each returned item into two parallel collections, inventoryInReady and
 * inventoryInReadyObjects, and draws a sprite for it. Clicking while BUILT with items calls
 * Inventory_Remove, which takes the first sprite's item, queues its ID and waits for
 * Network_Inventory_Remove_Complete. GI_Init must run first: it creates the building object whose
 * ViewTool Initialization and Update_Building rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class BuildingTypeMine : MonoBehaviour, BuildingType
{
    /// <summary>
    /// Last state passed to GI_Inventory_UpdateState, so a repeated call with the same state does
    /// nothing.
    /// </summary>
    public string inventoryLastState;

    public GameObject buildingObjectParent;
    public GameObject buildingInventoryObjectsParent;
    public GameObject buildingInventoryObject;
    public ViewTool buildingObjectViewTool;
    public ViewTool buildingInventoryObjectViewTool;

    /// <summary>
    /// Holds the glow most recently made by GI_Inventory_ObjectLoad; each new ready item overwrites
    /// it.
    /// </summary>
    public GameObject inventoryReadyGlowObject;

    public CellVector lastPlacedPosition;

    public float PressedTime;

    public bool Placed;
    public bool Moving;

    #region "Game Inventory Handler"
    public bool HasAddInventory;

    public Animator animator;

    public string animationLastState;
    #endregion

    public PolygonCollider2D polygonCollider;

    public CellVector positionLast;
    public CellVector positionCurrent;

    #region Variables

    public string buildingPrefabName = "go_special_building_mine";

    /// <summary>
    /// Indexed by (int)mineState, so row order must match the STATE enum: STILL_NOT_BUILT,
    /// IN_PROGRESS, BUILT, GIFT. Each row lists the children of buildingPrefab shown in that state.
    /// A name may appear in more than one row, as the complete sprite does in BUILT and GIFT.
    /// </summary>
    public string[][] objectsToActivate = new string[][]{
        (new string[] { }),
        (new string[] { "go_special_building_mine_unfinished (2)" }),
        (new string[] { "go_special_building_mine_complete" , "go_special_building_mine_kruk_part1", "go_special_building_mine_kruk_part2" , "go_special_building_mine_bant_lantaern"}),
        (new string[] { "go_special_building_mine_complete" , "go_special_building_mine_bant" , "go_special_building_mine_bant_part1", "go_special_building_mine_bant_part2"})
		};

    private Vector3[][] positions = new Vector3[][]{
        (new Vector3[] { new Vector3(-90f,20f,0f)}),
        (new Vector3[] { new Vector3(-124f, 15f, 0f), new Vector3(-95f, 22f,0f) }),
        (new Vector3[] { new Vector3(-137f, 2f, 0f), new Vector3(-110f, 10f,0f) , new Vector3(-80f, 20f,0f)}),
        (new Vector3[] { new Vector3(-137f, 2f, 0f), new Vector3(-110f, 10f,0f) , new Vector3(-80f, 20f,0f), new Vector3(-60f, 25f,0f)})
    };

    #endregion

    /// <summary>
    /// IDs of collected items whose server reply is still pending, in send order. Each reply
    /// removes the head, so it pairs replies with requests only while they arrive in the order they
    /// were sent.
    /// </summary>
    private List<string> collectQueue = new List<string>();

    #region Interfaces

    #region Properties

    /// <summary>
    /// Reads and writes go straight through to data, so data must be set before either property is
    /// used.
    /// </summary>
    public List<CellVector> Shape
    {
        get
        {
            return data.BuildingCellShape;
        }
        set
        {
            data.BuildingCellShape = value;
        }
    }

    public CellVector Position
    {
        get
        {
            return data.BuildingPosition;
        }
        set
        {
            data.BuildingPosition = value;
        }
    }



    public object BuildingTypeObject { get; set; }
    public BuildingData data { get; set; }
    public TimeAction buildingTimeAction { get; set; }
    public Dictionary<string, InventoryData> inventoryInProduction { get; set; }
    public Dictionary<string, InventoryData> inventoryInReady { get; set; }
    public List<GameObject> inventoryInReadyObjects { get; set; }

    public InventoryData inventoryCurrent { get; set; }

    public GameObject buildingRoot { get; set; }
    public GameObject buildingObject { get; set; }

    #endregion

    #region Variables

    public enum STATE { STILL_NOT_BUILT, IN_PROGRESS, BUILT, GIFT }
    public GameObject buildingPrefab;

    public GameObject uiMineBuildWindow;
#endregion

    /// <summary>
    /// Builds the table of server state strings, points buildingPrefab at the object whose ViewTool
    /// GI_Init_ViewTool created, and redraws. Then it replaces both ready collections with empty
    /// ones, dropping anything they held.
    /// </summary>
    public void Initialization()
    {
        stateMathString = new Dictionary<string, BuildingTypeMine.STATE>();
        stateMathString.Add("STILL_NOT_BUILT", STATE.STILL_NOT_BUILT);
        stateMathString.Add("BUILT", STATE.BUILT);
        stateMathString.Add("IN_PROGRESS", STATE.IN_PROGRESS);
        // The server string READY maps to GIFT; there is no READY member in STATE.
        stateMathString.Add("READY", STATE.GIFT);

        // Must come before Update_Building, which searches this object for the state sprites.
        buildingPrefab = buildingObjectViewTool.gameObject;

        Update_Building();

        inventoryInReady = new Dictionary<string, InventoryData>();
        inventoryInReadyObjects = new List<GameObject>();
    }

    #region Interface's Methods

    #region Inputs

    /// <summary>
    /// Tints the building gray while held and white on release.
    /// </summary>
    public void OnPress(bool pressed)
    {
        if (pressed)
            GI_Object_SetColor(Color.gray);
        else
            GI_Object_SetColor(Color.white);
    }
    /// <summary>
    /// Filled by Initialization; SetState uses null here to tell that setup has not run yet.
    /// </summary>
    public Dictionary<string, STATE> stateMathString;
    public STATE mineState;
    /// <summary>
    /// An unknown string leaves mineState unchanged but still redraws.
    /// </summary>
    public void SetState(string state)
    {
        if (stateMathString == null)
        {
            Initialization();
        }
        if (stateMathString.ContainsKey(state))
        {
            this.mineState = stateMathString[state];
        }
        Update_Building();
    }
#endregion

    #region Inventory

    /// <summary>
    /// Looks up the player's stock entry for the item's ID. If the count is above zero, it removes
    /// one, animates the item into the building and asks the server to mine, with
    /// CollectMineCallback as the reply. Otherwise it opens the not-enough window for one of that
    /// ID, passing this method and the same item so the window can retry.
    /// </summary>
    public void Inventory_Add(InventoryData _inventoryItem)
    {
        var datas = InventoryHandler.get.data.GetInventoryDataByID(_inventoryItem.ID);
        List<InventoryTypeData> datasRequired = datas.requireObject;
        List<InventoryTypeData> missingItems = new List<InventoryTypeData>();
        InventoryTypeData missingItem = new InventoryTypeData();
        missingItem.ID = _inventoryItem.ID;
        missingItem.Count = 1;
        missingItems.Add(missingItem);
        bool hasStock = false;
        if (datas.Count > 0)
            hasStock = true;
        if (hasStock)
        {
            InventoryHandler.get.data.RemoveInventory(datas, 1);

            UIAnimation.get.MoveItemToObject(datas.ID, transform);

            BGClientHandler.get.CollectMine(datas.ID, CollectMineCallback);
        }
        else
        {
            UINotEnoughInventory.get.UI_DoVisible_ByData(missingItems, Inventory_Add, _inventoryItem);
        }
    }

    /// <summary>
    /// The response carries two parallel lists: the n-th entry of id_type is an item ID and the
    /// n-th entry of id_obj is the UID for that item. Each pair becomes one ready item.
    /// </summary>
    void CollectMineCallback(object obj)
    {
        BGMine.BGMineResponse MiningResponse = (BGMine.BGMineResponse)obj;
        for(int n = 0; n < MiningResponse.id_type.Count ; n++)
        {
            string ID = MiningResponse.id_type[n];
            
            var inventoryItem = InventoryHandler.get.data.GetInventoryDataByID(ID);
            // update uid
            inventoryItem.UID = MiningResponse.id_obj[n];
            // update state
            Inventory_Production(inventoryItem);

            //update  buildingData 
            GameLogic.get.Update_Building_Inventory_Add(inventoryItem.ID, inventoryItem.UID, 1);

            // Hiding and showing again makes an open production window redraw with the new item.
            if (UICMProductionBuilding.get.visible)
            {
                UICMProductionBuilding.get.UI_DoHide();
                UICMProductionBuilding.get.UI_DoVisible();
            }
            AudioHandler.get.AudioPlay("building_production_working", data.Name, gameObject);
            HasAddInventory = true;

            // Dictionary.Add throws if this UID is already ready. The sprite loaded next is named
            // by the same UID, which Inventory_Remove relies on to find the item.
            inventoryInReady.Add(inventoryItem.UID, inventoryItem);

            GI_Inventory_ObjectLoad(inventoryItem);
        }

        // Runs once after the loop. HasAddInventory is true by then if any item came back, so the
        // mine switches to BUILT.
        ChangeState();
    }

    /// <summary>
    /// Moves each remaining item into the slot, scale and sortingOrder that GI_Inventory_ObjectLoad
    /// gives its place in the list, and keeps each glow one below its item. This runs after every
    /// collect, so the next item, whose slot comes from the count, lands on a free slot.
    /// </summary>
    public void ChildItemsReposition()
    {
        // These slots match the three branches in GI_Inventory_ObjectLoad. For i = 4: xPosition =
        // 1 and i % 3 = 1, giving local position (30, 25). The scale is 0.9 × 0.55 = 0.495 and
        // sortingOrder is 31000 − 10 = 30990, which is what GI_Inventory_ObjectLoad gives a fifth
        // item.
        float[] slotX = { 0, 20, -20 }, slotY = { 0, 5, 6 };
        // Counts the dictionary but indexes the list. This relies on every add and remove touching
        // both collections together.
        for (int i = 0; i < inventoryInReady.Count; i++)
        {
            GameObject obj = inventoryInReadyObjects[i];
            int xPosition = i / 3;
            obj.transform.localPosition = new Vector3(slotX[i % 3] + xPosition * 10, slotY[i % 3] + xPosition * 20, 0);
            obj.transform.localScale = new Vector3(Mathf.Pow(0.9f, xPosition) * 0.55f, Mathf.Pow(0.9f, xPosition) * 0.55f, 0.55f);
            SpriteRenderer itemSprite = obj.GetComponent<SpriteRenderer>();
            itemSprite.sortingOrder = 31000 - ((i + 1) * 2);
            SpriteRenderer glowSprite = obj.transform.FindChild("glow").GetComponent<SpriteRenderer>();
            glowSprite.sortingOrder = itemSprite.sortingOrder - 1;
        }
    }

    /// <summary>
    /// Collects one ready item: the one whose GameObject is first in the list (each object is named
    /// after its item's UID).
    /// </summary>
    public void Inventory_Remove()
    {
        // With nothing ready this does nothing.
        if (inventoryInReady.Count > 0)
        {
            InventoryData inventoryRemoved = inventoryInReady[inventoryInReadyObjects[0].name];
            int quantity = 1;

            // A false return means the barn has no room. The item then stays ready and nothing is
            // sent.
            if (InventoryHandler.get.data.AddInventory(inventoryRemoved, quantity) == true)
            {
                // Queued before the request so the reply handler can find this ID at the head of
                // the queue.
                collectQueue.Add(inventoryRemoved.ID);

                //update building data
                GameLogic.get.Update_Building_Inventory_Remove(inventoryRemoved.ID, inventoryRemoved.UID, 1);

                BGClientHandler.get.ProductionBuildingCollectProd(inventoryRemoved.UID, this.data.UID, inventoryRemoved.ID, Network_Inventory_Remove_Complete);

                GameObject obj = inventoryInReadyObjects.ToArray()[0];
                SpriteRenderer itemSprite = obj.GetComponent<SpriteRenderer>();

                int sortingOrder = itemSprite.sortingOrder - 1;
                UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, inventoryRemoved.ExperienceData.AddedExperienceForBuy, transform.position);
                UIInventoryBar.get.DoVisible_ByType(TypesData.TYPE_INVENTORY_BARN);
                UIAnimation.get.MoveInventoryItem(inventoryRemoved.InventoryType[0].objectName,
                                                  obj.transform.position,
                                                  UIAnimation.get.mInventoryIconParent.transform.position,
                                                  UIAnimation.get.mInventoryIconBarnScale,
                                                  quantity);


                // The dictionary entry, the list entry and the sprite are all removed together,
                // keeping the two collections the same length.
                inventoryInReady.Remove(inventoryRemoved.UID);
                inventoryInReadyObjects.Remove(obj);
                Destroy(obj);

                // HasAddInventory must be updated before ChangeState, which picks BUILT or GIFT
                // from it.
                HasAddInventory = inventoryInReady.Count > 0;

                ChildItemsReposition();
                ChangeState();
                // Moves the shake onto the new first item, if one is left.
                GI_Inventory_Shake();
            }
            else
            {
                UINotEnough.get.BarnFull();
            }
        }
    }
    #endregion

    #region Building

    /// <summary>
    /// Only in IN_PROGRESS does it stamp the start time as now, build a BUILD time action for the
    /// stored duration and register it with TimeActionHandler under the building's UID.
    /// Building_Construction_Ready and Update_Building are passed as its callbacks. In every state
    /// it redraws.
    /// </summary>
    public void Building_Construction()
    {
        if (mineState == STATE.IN_PROGRESS)
        {
            data.TimeAction.StartTime = System.DateTime.Now;

            // If building is in progress
            mineState = STATE.IN_PROGRESS;

            // Making buildingTimeAction to track its time
            TimeAction newTimeAction = new TimeAction("BUILD", data.TimeAction.DurationInSeconds, data.TimeAction.StartTime);

            buildingTimeAction = newTimeAction;

            TimeActionHandler.get.TimeAction_Add(data.UID, newTimeAction, null, Building_Construction_Ready, Update_Building, TypesData.TIME_ACTION_TYPE_BUILDING);
        }
           Update_Building();
    }

    /// <summary>
    /// Construction end: the mine moves to GIFT, redraws and awards a fixed XP amount at the
    /// building's position.
    /// </summary>
    public void Building_Construction_Ready(object returnObject)
    {
        mineState = STATE.GIFT;
        Update_Building();
        UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, 28, transform.position);
    }

    // Update states buildigns states 
    public void Update_Building(object returnObject = null)
    {

        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            if (i != (int)mineState)
            {
                foreach (string objName in objectsToActivate[i])
                {
                    GameObject child = GOM.FindChild(buildingPrefab, objName);
                    SpriteRenderer spR = child.GetComponent<SpriteRenderer>();
                    child.SetActive(false);
                    spR.enabled = false;
                }
            }
        }

        foreach (string str in objectsToActivate[(int)mineState])
        {
            GameObject child = GOM.FindChild(buildingPrefab, str);
            SpriteRenderer spR = child.GetComponent<SpriteRenderer>();
            child.SetActive(true);
            spR.enabled = true;
        }
    }

    /// <summary>
    /// With items ready the mine becomes BUILT. With none ready and mineState already GIFT, READY
    /// maps back to GIFT, so the state stays the same. In every other case the state is unchanged.
    /// </summary>
    public void ChangeState()
    {
        if (HasAddInventory)
        {
            SetState("BUILT");
		} 
		else if (!HasAddInventory && mineState == STATE.GIFT)
			SetState("READY");
        Update_Building();
    }

    #endregion

    #region Game Building
    /// <summary>
    /// Plays the click animation first. Below the required level it shows the unlock message only.
    /// Otherwise the action depends on the state: GIFT checks the map with the server,
    /// STILL_NOT_BUILT opens the build window, IN_PROGRESS shows the progress bar, and BUILT either
    /// collects an item or opens the mine menu.
    /// </summary>
    public void OnClick()
    {
        GI_Animation_Play(data.BuildingType.click);
        if (LevelHandler.get.Level < data.RequireLevel)
        {
            UIPopupMessage.get.UI_DoVisible(string.Format("Unlocks at level {0}", data.RequireLevel));
        }
        else
        {
            if (mineState == STATE.GIFT)
            {
                BGClientHandler.get.CheckOnMap("Mine", CheckMineCallback);
            }
            else if (mineState == STATE.STILL_NOT_BUILT)
            {
                UIMine.get.specialName = data.Name;
                // The first resource entry's value is shown as the build cost.
                UIMine.get.buildingCost = data.Resource[0].Value;
                UIMine.get.UI_DoVisible();
            }
            else if (mineState == STATE.IN_PROGRESS)
            {
                UIBuildingProgressBar.get.UI_DoVisible_ByType(buildingTimeAction, this);
            }
            else if (mineState == STATE.BUILT && HasAddInventory)
            {
                Inventory_Remove();
            }
            else if (mineState == STATE.BUILT && !HasAddInventory)
            {
                UICMMine.get.UI_DoVisible_SpecialBuilding(this);
            }
        }
    }

    /// <summary>
    /// Whatever the server returns, the mine becomes BUILT and redraws.
    /// </summary>
    void CheckMineCallback(object obj) 
    {
        mineState = STATE.BUILT;
        Update_Building();
    }

    #endregion

    #region Network_Building_Mine

    /// <summary>
    /// Restores a ready item without a server call or a state change. It marks items as ready,
    /// stores the item by UID and draws its sprite.
    /// </summary>
    public void Network_Inventory_Add(InventoryData inventoryItem)
    {
        HasAddInventory = true;
        inventoryInReady.Add(inventoryItem.UID, inventoryItem);
        GI_Inventory_ObjectLoad(inventoryItem);
    }

    public void Network_Inventory_Add_Complete(object returnObject)
    {
    }

    public void Network_Inventory_Add_Complete()
    {
    }
    public void Inventory_Production(InventoryData inventoryItem)
    {
    }

    public void Inventory_Production_Update(object returnObject)
    {
    }

    public void Inventory_Production_Complete(object returnObject)
    {
    }

    public void Inventory_SpeedUp(int speedUpCost)
    {
    }


    #endregion

    #region Network_SpecialBuilding_Mine

    public void Network_Building_Child_Add(BuildingType buildingTypeChild, object buildingChildObject)
    {
    }

    public void Network_Building_Child_Remove()
    {
    }

    int rubyGA;
    int remainedTime;
	/// <summary>
	/// If the player has enough rubies, it spends them and first records the percentage still left.
	/// For example, 25% complete gives remainedTime = 100 × (1 − 0.25) = 75. It then finishes the
	/// time action and tells the server. The remaining time and the cost are kept in fields for the
	/// analytics in the reply. Without enough rubies it opens the ruby purchase window.
	/// </summary>
	public void Building_SpeedUp(int speedUpCost)
	{
		if (ResourceHandler.get.data.RubyCheckPrice (speedUpCost)) {

			ResourceHandler.get.data.RemoveRuby (speedUpCost);

			remainedTime = (int)(100 * (1 - TimeActionHandler.get.GetTimeActionByUID (data.UID).PercentageComplete));

			TimeActionHandler.get.SpeedUp (data.UID);

			rubyGA = speedUpCost;

			BGClientHandler.get.BuildingSpeedUp (data.UID, Network_Building_SpeedUp_Complete);
		} else {
		
			UIInAppPurchase.get.UI_DoOpenRuby ();
		}
	}

    public void Network_Building_SpeedUp_Complete(object networkResponseData)
    {
		// The state becomes GIFT whether or not isDone is true. Only the analytics depend on
		// isDone; a refused speed-up shows the connection window, whose retry loads the farm again.
		BGCommand.BGCommandResponse commandResponse = networkResponseData as BGCommand.BGCommandResponse;
		if (commandResponse.isDone) {

			BGUnityAnalytics.Instance.SubmitEvent ("CATEGORY_CONSUME_RUBY", "EVENT_SPEEDUP_BUILDING_STRING", GameLogic.get.FloatToPercentRange(remainedTime), "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.SpeedUp("Building",LevelHandler.get.Level, rubyGA);
			if (PlayerPrefs.HasKey ("Purchase")) {
				BGUnityAnalytics.Instance.SubmitFirstBuyEvent ("CATEGORY_IAB", "EVENT_IAB_FIRST_BUY_AFTER_PURCHASE", "EVENT_SPEEDUP_BUILDING_STRING","PARAMETER_FIRST_BUY", data.Name);
				BGGoogleAnalytics.Instance.FBAfterPurchase("Speedup-Building",LevelHandler.get.Level, rubyGA);
				PlayerPrefs.DeleteKey ("Purchase");
			}
		} else {
			UIConnectionLost.get.UI_DoVisible ();
		}

        // Build Done
        mineState = STATE.GIFT;
        Update_Building();
    }

    public void Building_Up()
    {
    }

    #endregion

    #region Network_Building_Mine


    public void Building_Place()
    {
    }

    /// <summary>
    /// Sends the current cell as a move for a building already placed, and as a first placement
    /// otherwise. The reply goes to Network_Building_Place_Complete.
    /// </summary>
    public void Network_Building_Place()
    {
        if (Placed)
        {
            BGClientHandler.get.BuildingRepositionOnMap(data.UID, data.ID, GetCellPosition, Network_Building_Place_Complete);
        }
        else
        {
            BGClientHandler.get.BuildingPositionOnMap(data.UID, data.ID, GetCellPosition, Network_Building_Place_Complete);
        }
    }

    public void Network_Building_Place_Complete(object networkResponseData)
    {

    }

    public void Building_Build()
    {
    }
    #endregion

    /// <summary>
    /// Each reply takes the head of collectQueue; only a successful one counts it for achievements.
    /// </summary>
    public void Network_Inventory_Remove_Complete(object networkResponseData)
    {
        BGCommand.BGCommandResponse commandResponse = networkResponseData as BGCommand.BGCommandResponse;
        if (commandResponse.isDone)
        {
            AchievementHandler.get.Inventory(true, collectQueue[0], 1);
        }
		else
		{
			UIConnectionLost.get.UI_DoVisible();
		}
		// The head is removed on failure as well, so the next reply still matches the next queued
		// ID.
		collectQueue.RemoveAt (0);
    }

    #endregion


    #region old methods

    #region Collision

    /// <summary>
    /// Builds a polygon collider on buildingRoot from the stored collision points, so buildingRoot
    /// must be set first.
    /// </summary>
    public void Building_SetCollision()
    {
        polygonCollider = GOM.CreatePolygonCollider(buildingRoot, GOM.SerializableVectorToVector(data.BuildingCollisionVectors));
    }

    public void Building_GetCollision()
    {
    }

    public void Building_Collision_Enabled(bool isEnabled)
    {
        // Needs Building_SetCollision to have run, or polygonCollider is null.
        polygonCollider.enabled = isEnabled;
    }
    #endregion

    #region Transform
    /// <summary>
    /// Converts the target to a cell and back to a world position, so the building moves in whole
    /// cells. It sets the local position but does not update depth.
    /// </summary>
    public void Building_SnapToGrid(Vector3 targetPosition)
    {
        CellVector newCellPosition = CellHandler.get.WorldPositionToCellVector(targetPosition);
        GetBuildingLocalPosition = CellHandler.get.CellVectorToWorldPosition(newCellPosition, Shape);
    }

    /// <summary>
    /// Moves the building back to the cell saved in data.
    /// </summary>
    public void Building_ResetPosition()
    {
        Building_SetPosition(Position);
    }

    public void Building_SetPosition(CellVector cellPosition)
    {
        // After moving, the depth is recomputed because it is taken from the snapped world z.
        GetBuildingWorldPosition = CellHandler.get.CellVectorToWorldPosition(cellPosition, data.BuildingCellShape);
        GI_Object_SetDepth();
    }

    #endregion

    public void Resource_Remove()
    {
    }

    #endregion

    #region Graphic Interface

    public void GI_Building_Stroke_Visible()
    {
        GI_Object_SetColor(Color.gray);
    }

    public void GI_Building_Stroke_Hide()
    {
        GI_Object_SetColor(Color.white);
    }

    /// <summary>
    /// Order matters. buildingRoot must be set before collision and position. GI_Object_Load
    /// creates the ViewTool that Initialization reads. A stored in-progress build is registered
    /// again with its saved start time, so the timer counts from that time.
    /// </summary>
    public void GI_Init()
    {

        this.buildingRoot = transform.gameObject;
        inventoryInProduction = new Dictionary<string, InventoryData>();

        buildingObjectParent = GOM.CreateObjectLocal(this.transform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);
        buildingInventoryObjectsParent = GOM.CreateObjectLocal(this.transform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectInventoryParent);
        GI_Object_Load(data.BuildingType);
        Building_SetCollision();
        Building_ResetPosition();
        TimeAction newTimeAction = new TimeAction("BUILD", data.TimeAction.DurationInSeconds, data.TimeAction.StartTime);

        buildingTimeAction = newTimeAction;
        if (data.TimeAction.State == TypesData.STATE_IN_PROGRESS)
        {
            TimeActionHandler.get.TimeAction_Add(data.UID, newTimeAction, null, Building_Construction_Ready, Update_Building, TypesData.TIME_ACTION_TYPE_BUILDING);
        }
        Initialization();
    }

    public GameObjectType currentGameObjectType;
	/// <summary>
	/// Any previous building object loses its animation and is destroyed before the new one is
	/// made. A zero ScaleVector falls back to Vector3.one.
	/// </summary>
	public void GI_Object_Load(GameObjectType objectType)
	{
		if (buildingObject != null)
		{
			GI_Animation_Remove();
			Destroy(buildingObject);
		}
		
		currentGameObjectType = objectType;
		
		buildingObject = GOM.InstantiatePoolObjectWorld(buildingObjectParent, objectType.Vector, ( objectType.ScaleVector != Vector3.zero ? objectType.ScaleVector : Vector3.one ), objectType.objectName);
		
		GI_Init_ViewTool();
		GI_Object_SetDepth();
		
		GI_Animation_Init();
	}
	
    public void GI_Init_ViewTool()
    {
        // Adds the ViewTool to the freshly made object, so each load gets its own.
        buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
    }
	
    #region Depth
    #region Other Depth
    /// <summary>
    /// The inventory ViewTool, when present, is drawn one order above the building.
    /// </summary>
    public void GI_Object_SetDepth()
    {
        var order = GetDepthByPosition;
        buildingObjectViewTool.SetDepth(order);
		
        if ( buildingInventoryObjectViewTool != null )
        {
            buildingInventoryObjectViewTool.SetDepth( order + 1);
        }
    }
    #endregion

    #region Alpha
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
    #endregion

    #endregion

    #region Destroy
    public void GI_Destroy()
    {
        Destroy(transform.gameObject);
    }
    #endregion

    #region Game Inventory Handler

    /// <summary>
    /// Takes the first inventory type whose state matches. ToArray()[0] throws if none matches, and
    /// inventoryLastState is then left unchanged.
    /// </summary>
    public void GI_Inventory_UpdateState(InventoryData inventoryItem, string inventoryState)
    {
        if (inventoryState != inventoryLastState)
        {
            GameObjectType inventoryCurrentType = inventoryItem.InventoryType.Where(b => b.state == inventoryState).ToArray()[0];
            inventoryLastState = inventoryState;
        }
    }

    /// <summary>
    /// Stops any pending pause step by name before starting a shake on the first ready item.
    /// </summary>
    void GI_Inventory_Shake()
    {

        StopCoroutine("GI_Inventory_ShakeStepCouroutine");
        if (inventoryInReadyObjects.Count > 0)
        {
            GameObject inventoryGameObject = inventoryInReadyObjects[0];
            GI_Inventory_ShakeEffect(inventoryGameObject);
        }
    }

    volatile Tweener shakeTweener = null;

    /// <summary>
    /// Kills the previous tween so only one item shakes at a time. The new tween moves the item 30
    /// units up and back forever, after a random start delay of 2 to 6 seconds. Each finished step
    /// calls GI_Inventory_ShakeEffect_StepComplete.
    /// </summary>
    public void GI_Inventory_ShakeEffect(GameObject inventoryGameObject)
    {
        if (shakeTweener != null)
            shakeTweener.Kill();

        Vector3 posY = inventoryGameObject.transform.position + new Vector3(0, 30, 0);
        float randomDelayTime = UnityEngine.Random.Range(2f, 6f);
        float randomShakeSpeed = UnityEngine.Random.Range(2f, 4f);

        shakeTweener = HOTween.To(inventoryGameObject.transform, .3f, new TweenParms()
                                                                                .Prop("position", posY)
                                                                                .Loops(-1, LoopType.YoyoInverse)
                                                                                .Ease(EaseType.EaseInSine)
                                                                                .Delay(randomDelayTime)
                                                                                .OnStepComplete(GI_Inventory_ShakeEffect_StepComplete)
                                );
    }

    void GI_Inventory_ShakeEffect_StepComplete()
    {
        StartCoroutine("GI_Inventory_ShakeStepCouroutine");
    }

    /// <summary>
    /// After a forward step, the tween pauses for 3 to 6 seconds and resumes with EaseInSine if it
    /// still has a target. After a return step, it switches to a bounce ease for the next step.
    /// </summary>
    IEnumerator GI_Inventory_ShakeStepCouroutine()
    {
        if (shakeTweener != null && shakeTweener.target != null)
        {
            if (!shakeTweener.isLoopingBack)
            {
                shakeTweener.Pause();

                yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f));

                if (!shakeTweener.isEmpty)
                {
                    shakeTweener.easeType = EaseType.EaseInSine;
                    shakeTweener.Play();
                }
            }
            else if (shakeTweener != null && shakeTweener.target != null)
            {
                shakeTweener.easeType = EaseType.EaseOutBounce;
            }
        }
    }

    /// <summary>
    /// Picks a slot from the new item's place in the list. Items 1, 2 and 3 go to x = 0, 20 and
    /// −20. Every further group of three moves 10 right and 20 up and shrinks by 0.9. For example,
    /// the fourth item has childCount 4 and xPosition 1, giving position (10, 20), scale 0.495 and
    /// sortingOrder 31000 − 8 = 30992. Each later item gets a lower order, so earlier items draw on
    /// top.
    /// </summary>
    public void GI_Inventory_ObjectLoad(InventoryData inventoryItem)
    {
        int childCount = inventoryInReadyObjects.Count + 1;

        Vector3 position;

        int xPosition = (childCount - 1) / 3;

        if (childCount % 3 == 1)
        {
            position = new Vector3(0 + (xPosition * 10), xPosition * 20, 0);
        }
        else if (childCount % 3 == 2)
        {
            position = new Vector3(20 + (xPosition * 10), 5 + xPosition * 20, 0);
        }
        else
        {
            position = new Vector3(-20 + (xPosition * 10), 6 + xPosition * 20, 0);
        }

        // The pooled object is set up and then copied with Instantiate, so the copy carries the
        // sprite, material and order.
        GameObject itemGameObject = ObjectPoolHandler.get.GetPrefab("emptySpriteObject");
        SpriteRenderer itemSpriteRenderer = itemGameObject.transform.GetOrAddComponent<SpriteRenderer>();
        itemSpriteRenderer.sprite = ObjectPoolHandler.get.GetSprite(inventoryItem.InventoryType[0].objectName);
        itemSpriteRenderer.sharedMaterial = GOM.MaterialBySpriteName(itemSpriteRenderer.sprite);
        itemSpriteRenderer.sortingOrder = 31000-(childCount*2);
        GameObject go = Instantiate(itemGameObject);
        // Named by UID so Inventory_Remove can look the item up from its sprite.
        go.name = inventoryItem.UID;
        go.transform.parent = buildingInventoryObjectsParent.transform;
        //The current local scale of this transform relative to its parent
        go.transform.localScale = new Vector3(Mathf.Pow(0.9f, xPosition) * 0.55f, Mathf.Pow(0.9f, xPosition) * 0.55f, 0.55f);
        //The current local position of this transform relative to its parent.
        go.transform.localPosition = position;

        GameObject childItemGameObject = ObjectPoolHandler.get.GetPrefab("emptyGlowObject");
        SpriteRenderer childItemSpriteRenderer = childItemGameObject.transform.GetOrAddComponent<SpriteRenderer>();
        childItemSpriteRenderer.sprite = ObjectPoolHandler.get.GetSprite("vfx_icon_item_glow");
        Material sharedMaterial = (Material)Resources.Load("Sprites/Atlases/atlas_others/atlas_others_mat", typeof(Material));
        childItemSpriteRenderer.sharedMaterial = sharedMaterial;
        childItemSpriteRenderer.sortingOrder = itemSpriteRenderer.sortingOrder - 1;

        // Tweening the glow toward this fully transparent copy of its color, with endless yoyo
        // loops, makes it fade out and back in.
        Color colorGlow = childItemSpriteRenderer.color;
        colorGlow.a = 0;


        inventoryReadyGlowObject = Instantiate(childItemGameObject);
        inventoryReadyGlowObject.transform.parent = go.transform;
        inventoryReadyGlowObject.transform.localScale = new Vector3(1.25f,1.25f, 1f);
        inventoryReadyGlowObject.transform.localPosition = new Vector3(0, 0, 0);

        childItemSpriteRenderer = inventoryReadyGlowObject.transform.GetOrAddComponent<SpriteRenderer>();
        HOTween.To(childItemSpriteRenderer, 1, new TweenParms().Prop("color", colorGlow)
                                                                    .Loops(-1, LoopType.Yoyo)
                                                                    );

        inventoryReadyGlowObject.transform.parent = go.transform;
        inventoryReadyGlowObject.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
        inventoryReadyGlowObject.transform.localPosition = new Vector3(0, 0, 0);
        SpriteRenderer glowSprite = inventoryReadyGlowObject.GetComponent<SpriteRenderer>();
        glowSprite.sortingOrder = itemSpriteRenderer.sortingOrder-1;

        inventoryInReadyObjects.Add(go);
        // Starts a shake only when no tween is running, so a new item does not steal the shake
        // from the current first item.
        if (shakeTweener == null || shakeTweener.isEmpty)
        {
            GI_Inventory_Shake();
        }
    }

    #endregion

    #region Animation

    public void GI_Animation_Init()
    {
        AnimationHandler.get.Add(buildingObject);
    }

    public void GI_Animation_Remove()
    {
        AnimationHandler.get.Remove(buildingObject);
    }

    public void GI_Animation_Play(string animationName)
    {
        // A null or empty name means the building type has no such animation, so nothing is
        // played.
        if (string.IsNullOrEmpty(animationName))
            return;

        Log.get.Set(animationName);
        AnimationHandler.get.Play(buildingObject, animationName, 0f);
    }

    public void GI_Animation_Play_And_ReturnMethod(string animationName, Action returnMethod)
    {
        if (string.IsNullOrEmpty(animationName))
            return;

        AnimationHandler.get.Play(buildingObject, animationName, returnMethod);
    }

    public void GI_Animation_Play_And_ReturnAnimation(string animationName, string returnAnimation)
    {
        if (string.IsNullOrEmpty(animationName))
            return;

        AnimationHandler.get.Play(buildingObject, animationName, returnAnimation);
    }

    public void GI_Animation_Stop(string animationName)
    {
        if (string.IsNullOrEmpty(animationName))
            return;

        AnimationHandler.get.Stop(buildingObject, animationName);
    }

    #endregion

    #region Keyboard & Mouse
    public void OnDragStart()
    {
    }

    public void OnDrag(Vector2 delta)
    {
    }

    public void OnDragEnd()
    {
    }

    #endregion

    #endregion

    #endregion


    /// <summary>
    /// Reads the root's world position and converts it to the cell it lies in.
    /// </summary>
    public CellVector GetCellPosition
    {
        get
        {
            return CellHandler.get.WorldPositionToCellVector(GetBuildingWorldPosition);
        }
    }

    public Vector3 GetWorldPosition
    {
        get
        {
            return CellHandler.get.CellVectorToWorldPosition(GetCellPosition, data.BuildingCellShape);
        }
    }

    public Vector3 GetBuildingWorldPosition
    {
        get
        {
            return this.buildingRoot.transform.position;
        }
        set
        {
            buildingRoot.transform.position = GOM.ZeroY(value);
        }
    }

    public Vector3 GetBuildingLocalPosition
    {
        get
        {
            return this.buildingRoot.transform.localPosition;
        }
        set
        {
            buildingRoot.transform.localPosition = GOM.ZeroY(value);
        }
    }

    public int GetDepthByPosition
    {
        get
        {
            // A larger world z gives a lower order, so buildings further back draw underneath.
            return CellHandler.get.cellDepthMinusValue-(int)GetWorldPosition.z;
        }
    }

    public Color GetColorByPosition
    {
        get
        {
            // Red marks a position where the shape cannot be placed.
            return CellHandler.get.CanObjectBePlacedAtPosition(data.BuildingCellShape, Position) ? Color.white : Color.red;
        }
    }

    public void Building_Common() { }
    #region Pivot

    #endregion

    #region Invert
    public void GI_Do_Invert()
    {
        // Sends the invert command for this building's UID through the generic command channel;
        // the reply goes to BG_Callback.
        BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10010008, this.data.UID, string.Empty, string.Empty, 0, 0);
        BGClientHandler.get.SendCommand(BG_Callback);
    }

    /// <summary>
    /// With Invert set, it negates whatever x scale the object has now, so each such call flips it
    /// again.
    /// </summary>
    public void GI_Check_Invert()
    {
        Vector3 localScale = buildingObject.transform.localScale;
        if (data.Invert == false)
        {
            buildingObject.transform.localScale = new Vector3(localScale.x, localScale.y, localScale.z);
        }
        else
        {
            buildingObject.transform.localScale = new Vector3(localScale.x * -1, localScale.y, localScale.z);
        }
    }
    private void BG_Callback(System.Object obj)
    {

    }
    #endregion
}
