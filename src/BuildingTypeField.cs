/*
 * Runs a farm field on the cell grid that can be dragged into place and grows one crop at a time.
 * A drag moves through OnDragStart, OnDrag and OnDragEnd. Holding long enough lifts the field off
 * the grid and snaps it cell by cell. Dropping it either places it, buys it, or sends it back or
 * destroys it. A crop runs Inventory_Add, then Inventory_Production with its timer callbacks, then
 * Inventory_Remove and the server callback that finishes the harvest. HasAddInventory,
 * inventoryCompleted, buildingState and inventoryCurrent track that cycle, and two static fields
 * shared by all fields pick which field may seed or gather. GI_Init must run after data is
 * assigned, because nearly every member reads it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class BuildingTypeField : MonoBehaviour, BuildingType, CellObject
{
	/// <summary>
	/// Growth stage ("1" to "4") whose object is currently loaded. GI_Inventory_UpdateState
	/// compares against it so a stage is loaded only once. GI_UpdateCollider enables the crop
	/// collider only while it is "4".
	/// </summary>
	public string inventoryLastState;
	public GameObject buildingObjectParent;
	public GameObject buildingInventoryObjectsParent;
	public GameObject buildingInventoryObject;
	public ViewTool buildingObjectViewTool;
	public ViewTool buildingInventoryObjectViewTool;
	/// <summary>
	/// Cell the field stood on when the drag began; OnDragEnd puts an already placed field back
	/// here after an invalid drop.
	/// </summary>
	public CellVector lastPlacedPosition;
	/// <summary>
	/// RealTime value at drag start, compared with the 0.1 s and 0.5 s hold thresholds in OnDrag.
	/// </summary>
	public float PressedTime;
	/// <summary>
	/// True once Building_Place has registered the field with CellHandler. It picks reposition or
	/// first placement on the server, and return or destroy on an invalid drop.
	/// </summary>
	public bool Placed;
	/// <summary>
	/// Set when a hold passes 0.5 s and cleared in OnDragEnd; while true, OnClick does nothing and
	/// OnDrag follows the pointer.
	/// </summary>
	public bool Moving;
	/// <summary>
	/// True while a crop is planted, whether still growing or ready to gather.
	/// </summary>
	public bool HasAddInventory;
	public Animator animator;
	public string animationLastState;
	
	/// <summary>
	/// Set by Inventory_Production_Complete, cleared when planting and after the harvest callback;
	/// OnClick uses it to choose the gathering menu.
	/// </summary>
	public bool inventoryCompleted;
	/// <summary>
	/// Timer of the growing crop, passed to the progress bar; set to null once the crop completes.
	/// </summary>
	public TimeAction inventoryTimeAction;
	public string buildingState;
	/// <summary>
	/// Last tint applied by GI_Object_SetColor; Inventory_Add reapplies it to the field.
	/// </summary>
	private Color color = Color.white;
	public PolygonCollider2D polygonCollider;
	/// <summary>
	/// Previous and current drag cells, compared so the invert menu is repositioned only when the
	/// cell actually changes.
	/// </summary>
	public CellVector positionLast;
	public CellVector positionCurrent;
	public GameObject strokeObject;
	/// <summary>
	/// Static, so shared by every field. OnClick stores the field whose menu was opened, and
	/// Inventory_Add or Inventory_Remove works only on that field or when the value is null. Each
	/// is reset to null after a success, so later fields can then be seeded or gathered.
	/// </summary>
	public static BuildingTypeField _firstToSeed;
	public static BuildingTypeField _firstToGather;
	
	public GameObjectType inventoryObjectTypeCurrent;
	public InventoryData inventoryCollected;	
	/// <summary>
	/// Extra collider built from data.ColliderPath the first time a crop reaches stage "4", and
	/// disabled at harvest. It stays null until then.
	/// </summary>
	public PolygonCollider2D _additionalObjectCollider;
	
	/// <summary>
	/// Filled in Inventory_SpeedUp and read only by Network_Inventory_SpeedUp_Complete for the
	/// analytics events.
	/// </summary>
	private int remainedTime;
	private string currentName;
	private int rubyGA;
	/// <summary>
	/// Hash of the "destroy" trigger, fired on the crop Animator at harvest.
	/// </summary>
	private int destroy = Animator.StringToHash ("destroy");
	/// <summary>
	/// Animator of the stage "4" crop object, fetched in GI_Inventory_UpdateState; Inventory_Remove
	/// needs it already set.
	/// </summary>
	private Animator anim;
	
	/// <summary>
	/// Shape and Position read and write through data, so both need data assigned.
	/// </summary>
	public List<CellVector> Shape {
		get { return data.BuildingCellShape; }
        set { data.BuildingCellShape = value; }
	}
	
    public CellVector Position {
    	get { return data.BuildingPosition; }
        set { data.BuildingPosition = value; }
    }
	 
    public object BuildingTypeObject { get; set; }

    public BuildingData data { get; set; }

    public TimeAction buildingTimeAction { get; set; }

    public Dictionary<string, InventoryData> inventoryInProduction { get; set; }

    public Dictionary<string, InventoryData> inventoryInReady { get; set; }
 
    public InventoryData inventoryCurrent { get; set; }

    public GameObject buildingRoot { get; set; }
    
    public GameObject buildingObject { get; set; }
	
    public void Initialization()
    {
    }
    
	public void OnDoubleClick()
	{
		// A fresh ID is stored on CameraHandler and attached to the tween below, so this zoom can
		// be addressed by that ID.
		CameraHandler.get.cameraAnimationMoveID = Guid.NewGuid().ToString();
		
		// Zooms the camera to zoomMin over 0.5 s; on every tween step UpdateCameraPosition
		// re-centres the view on the field.
		HOTween.To
		(
			CameraHandler.get.mainCamera, 
			0.5f,
			new TweenParms().Prop("orthographicSize", CameraHandler.get.zoomMin)
			.Ease(EaseType.Linear)
			.Id(CameraHandler.get.cameraAnimationMoveID)
			.OnUpdate (UpdateCameraPosition)
		);
	}
	
	/// <summary>
	/// Centres on the world point of the field's cell rather than its raw transform, so the camera
	/// follows the snapped position.
	/// </summary>
	public void UpdateCameraPosition()
	{
		CameraHandler.get.UpdateCameraPosition
		(
			CellHandler.get.CellVectorToWorldPosition(GetCellPosition), 
			UICMField.get.panel
		);
	}
	
    public bool InventoryAffected { get; set; }
	
	/// <summary>
	/// Cases: an empty field opens the field menu and becomes the seeding field, a ready field
	/// opens it and becomes the gathering field, and a growing field shows the progress bar with
	/// its timer.
	/// </summary>
	public void OnClick()
	{
		if (Moving == true)
		{
			return;
		}
		
		if (HasAddInventory == false)
		{
			UICMField.get.UI_DoVisible_ByType(this);
			
			if(_firstToSeed != this)
			{
				_firstToSeed = this;
			}
		}
		else if(inventoryCompleted == true)
		{
			UICMField.get.UI_DoVisible_ByType(this);
			
			if(_firstToGather != this)
			{
				_firstToGather = this;
			}
		}
		else
		{
			UIInventoryProgressBar.get.UI_DoVisible_ByType(inventoryTimeAction, this);
		}
	}
	
	

	/// <summary>
	/// Tints the field gray while held and white on release.
	/// </summary>
	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			GI_Object_SetColor(Color.gray);
		}
		else
		{
			GI_Object_SetColor(Color.white);	
		}
	}
	
	/// <summary>
	/// Marks the hold start and the cell to return to if the drop turns out invalid.
	/// </summary>
	public void OnDragStart()
	{
		PressedTime = RealTime.time;
		lastPlacedPosition = GetCellPosition;
	}
	
	public void OnDrag(Vector2 delta)
	{
		// Before lifting, only elapsed hold time matters. For example, a drag event 0.2 s after
		// the start shows the arrow only, and one at 0.5 s or later lifts the field.
		if (Moving == false)
		{
			if (PressedTime + 0.1f <= RealTime.time)
			{
				UIBuildingDragArrow.get.UI_DoVisible_DragArrow(PressedTime);
			}
			
			if (PressedTime + 0.5f <= RealTime.time)
			{
				// Lift sequence: show the map shadow, open the invert menu for a placed field,
				// then draw at depth 29000 above other objects.
				CellHandler.get.mapShadowParent.SetActive(true);
	            
				if (Placed == true)
				{
					UICMInvertField.get.UI_DoVisible_Invert(this);
				}
				
	            Moving = true;
	            UIBuildingDragArrow.get.UI_DoHide();
	            CameraHandler.get.onDraggedFromObject = true;
	            GI_Object_SetDepth(29000);
	            // Takes the field off the grid, so its own cells do not block the placement check
	            // in later drag events.
	            Building_Up();
	            SetColor_Blink_Start();
			} 
		}
        else
        {
            CellHandler.get.mapShadowParent.SetActive(true);
            
            // Red when the current cell cannot take the shape, blinking when it can.
            if (CellHandler.get.CanObjectBePlacedAtPosition(data.BuildingCellShape, GetCellPosition) == false)
            {
                SetColor_Blink_Stop();
               	GI_Object_SetColor(Color.red);
            }
            else
            {
				SetColor_Blink_Start();
            }
            
            // The received vector is converted as a screen point, then snapped to the grid cell
            // beneath it.
            Building_SnapToGrid(CameraHandler.get.mainCamera.ScreenToWorldPoint(delta));
            positionCurrent = GetCellPosition;
            
            if(positionLast != positionCurrent)
            {
				UICMInvertField.get.UI_SetPosition();
				positionLast = positionCurrent;
            }

            TutorialHandler.get.Tutorial_Arrow_Update();
        }
	}

	/// <summary>
	/// Drops that never lifted only hide the shadow and arrow. After a lift, a valid cell re-places
	/// a placed field, or buys a new one if gold suffices, or else opens the not-enough-gold
	/// dialog. An invalid cell returns a placed field to lastPlacedPosition and destroys a new one.
	/// </summary>
	public void OnDragEnd()
	{
		
		CellHandler.get.mapShadowParent.SetActive(false);
        UIBuildingDragArrow.get.UI_DoHide();
        
        if (Moving == true)
        {
            if (CellHandler.get.CanObjectBePlacedAtPosition(data.BuildingCellShape, GetCellPosition))
            {
                if (Placed == true)
                {
                    // Sent before Building_Place. Placed is already true here, so the server gets
                    // a reposition.
                    Network_Building_Place();
                    Building_Place();
					GI_Object_SetDepth();
                }
                else if(Resource_Remove == true)
                {
	                Build_It();
                }
                else
                {
	                // The dialog gets the shortfall, for example a price of 150 against 100 gold
	                // gives 50. BuildOrDestroy receives the player's choice.
	                int buildingGoldPrice = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
					UINotEnough.get.NotEnoughGold(buildingGoldPrice - ResourceHandler.get.Gold, BuildOrDestroy);
                }
            }
            else
            {
                if (Placed == true)
                {
                    Building_SetPosition(lastPlacedPosition);
                    Building_Place();
                    UICMInvertField.get.UI_SetPosition();
                }
                else
                {
                    GI_Destroy();
                }
            }
            
            Moving = false;
            SetColor_Blink_Stop();
            GI_Object_SetColor(Color.white);
            TutorialHandler.get.Tutorial_Arrow_Update();
        }
	}
	
	
	/// <summary>
	/// Registers the field in map data, then sends the position while Placed is still false, so the
	/// first-placement command is chosen. Only after that does Building_Place set Placed. Gold is
	/// taken afterwards at the current price.
	/// </summary>
	public void Build_It()
	{
        BuildingHandler.get.data.Building_OnMap_Add(this);
        Network_Building_Place();
        Building_Place();
        GI_Object_SetDepth();
        
		int currentGoldPrice = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
		
		ResourceHandler.get.data.RemoveGold(currentGoldPrice);
		
		AudioHandler.get.AudioPlay("store_buy", this.gameObject);
		
		// Reopens the store after a purchase, except during fade or window tutorial steps, when it
		// is hidden again.
		UIStore.get.UI_DoVisible();
		
		//Tutorial
		if (TutorialHandler.get.currentTutorialData != null)
		{
			if (TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_FADE || 
			    TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_WINDOW)
			{
				UIStore.get.UI_DoHide ();
			}
		}
	}
	
	/// <summary>
	/// Works only on an empty field that is the seeding field or when none is chosen. Success
	/// spends the required items, starts growth, and returns with InventoryAffected true. Every
	/// other path falls through and sets it false.
	/// </summary>
	public void Inventory_Add(InventoryData _inventoryItem)
	{

		if(HasAddInventory == false)
		{
			GI_Object_SetColor(color);
			if(_firstToSeed == this || _firstToSeed == null)
			{
				InventoryData inventoryByType = InventoryHandler.get.data.GetData(_inventoryItem);
				List<InventoryTypeData> needItems = inventoryByType.requireObject;
				bool canSpend = true;
				
				// First pass only checks every requirement, so nothing is removed unless all of
				// them are available.
				for (int i = 0; i < needItems.Count; i++)
		        {
					if(InventoryHandler.get.data.RemoveInventoryCheck (needItems[i].ID , needItems[i].Count)==false)
					{
						canSpend = false;
					}	
		        }
						
				if(canSpend )
				{
					// Second pass removes each required item count; the result of RemoveInventory
					// is not acted on.
					for (int i = 0; i < needItems.Count; i++)
			        {
						InventoryData fullItem = InventoryHandler.get.data.GetInventoryDataByID(needItems[i].ID);
						
						if(InventoryHandler.get.data.RemoveInventory(fullItem , needItems[i].Count) == false)
						{
						}
			        }
					
					InventoryData inventoryItem = inventoryByType;
					
					// A new UID keys this crop's timer and server calls, and the start time of now
					// means growth begins immediately.
					inventoryItem.UID = Guid.NewGuid().ToString ();
					inventoryItem.TimeAction.StartTime = DateTime.Now;
					
					
			        Inventory_Production(inventoryItem);
			        HasAddInventory = true;
					inventoryCompleted = false;
		
			        UIAnimation.get.MoveItemToObject(inventoryItem.ID, transform);
					BGClientHandler.get.FieldCulturePlant(inventoryItem.UID, data.UID, inventoryItem.ID, Network_Inventory_Add_Complete);
					GameLogic.get.Update_Building_Inventory_Add(inventoryItem.ID,inventoryItem.UID,1);
					// Random.Range with ints excludes the upper bound, so this picks sound variant
					// 1, 2 or 3.
					int soundRand = UnityEngine.Random.Range(1,4);
					AudioHandler.get.AudioPlay("crops_seeding", soundRand.ToString() , gameObject );
					// Clears the seeding field so the next Inventory_Add call can seed any field.
					_firstToSeed = null;
			        InventoryAffected = true;
			        return;
				}
				else
				{
					// If the item's AnimalNotEnough flag is set, the missing-items dialog can
					// retry this same call with the same item.
					if(_inventoryItem.AnimalNotEnough == true)
					{
						UINotEnoughInventory.get.UI_DoVisible_ByData(needItems, Inventory_Add, _inventoryItem);
					}
				}
			}
		}

		InventoryAffected = false;
	}
	
	public void Network_Inventory_Add_Complete(object networkResponseData)
	{
	}
	
	
	/// <summary>
	/// Runs only when the crop is ready, one is planted, and this is the gathering field or none is
	/// chosen.
	/// </summary>
	public void Inventory_Remove ()
	{
		if(buildingState != TypesData.STATE_READY)  return;
			
		if(HasAddInventory == true)
		{
			if(_firstToGather == this || _firstToGather == null)
			{
				// Adds 2 of the crop to the silo; false means it could not be added, and the
				// silo-full window is shown.
				if(InventoryHandler.get.data.AddInventory(inventoryCurrent,2) == true)
				{
					inventoryCollected = inventoryCurrent;
	
					UICMField.get.UI_DoHide_Background();
					GI_Building_Stroke_Hide();
					BGClientHandler.get.FieldCultureCollect(inventoryCollected.UID, data.UID, inventoryCollected.ID, Network_Inventory_Remove_Complete);
					
					HasAddInventory = false;	
					// Plays the harvest animation. The crop object itself is destroyed later in
					// Inventory_Remove_Complete.
					anim.SetTrigger (destroy);
		
					int soundRand = UnityEngine.Random.Range(1,4);
					AudioHandler.get.AudioPlay("crops_gather", soundRand.ToString() , gameObject );
					
					GI_UpdateCollider(true);
					inventoryCurrent = null;
					_firstToGather = null;
					InventoryAffected = true;
					// Uses inventoryCollected because inventoryCurrent was cleared above; the
					// server callback reads the same copy.
					GameLogic.get.Update_Building_Inventory_Remove(inventoryCollected.ID,inventoryCollected.UID,2);
					return;
				}
				else
				{
					UINotEnough.get.SiloFull();
				} 
			}
		}

		InventoryAffected = false;
	}

	/// <summary>
	/// On success finishes the harvest. Response data other than the empty string and the one fixed
	/// code goes to the silo special-gift handling. On failure the connection-lost window opens and
	/// the field state is not finished.
	/// </summary>
	public void Network_Inventory_Remove_Complete(object networkResponseData)
	{
		BGCommand.BGCommandResponse BGcommandResponse = (BGCommand.BGCommandResponse) networkResponseData;
		if (BGcommandResponse.isDone)
		{
			Inventory_Remove_Complete();
			if (!BGcommandResponse.data.Equals("1000001") && !BGcommandResponse.data.Equals(string.Empty))
			{
				InventoryHandler.get.data.SpecialGiftHandle(transform, TypesData.TYPE_INVENTORY_SILO, BGcommandResponse.data);
			}
		}
		else
		{
			UIConnectionLost.get.UI_DoVisible();
		}
	}
	
	/// <summary>
	/// Returns the field to the built state, grants the crop's XP, and flies 2 icons to the
	/// inventory bar. The silo icon scales once they arrive.
	/// </summary>
	public void Inventory_Remove_Complete()
	{
		buildingState = TypesData.STATE_BUILT;
		
		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, inventoryCollected.ExperienceData.AddedExperienceForBuy, transform.position, false);
		
		UIInventoryBar.get.DoVisible_ByType(TypesData.TYPE_INVENTORY_SILO);
		
		UIAnimation.get.MoveInventoryItem (
			inventoryCollected.InventoryType[0].objectName,
			transform.position,
			UIAnimation.get.mInventoryIconParent.transform.position, 
			Inventory_Remove_AfterEffect, 2);
		
        Destroy(buildingInventoryObject);
        inventoryCompleted = false;
	}
	
	void Inventory_Remove_AfterEffect()
	{
		UIAnimation.get.mInventoryIconSiloScale();
	}
	
	/// <summary>
	/// Restores a crop reported by the server without spending items or sending commands; it is
	/// ignored if a crop is already planted.
	/// </summary>
	public void Network_Inventory_Add(InventoryData inventoryItem)
	{
        if (HasAddInventory == false)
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
    	inventoryCurrent = inventoryItem;
    	
        // A crop that is already ready skips the timer and completes at once.
        if (inventoryItem.TimeAction.State == TypesData.STATE_READY)
        {
            Inventory_Production_Complete(inventoryItem);
        }
        else
        {
            buildingState = TypesData.STATE_IN_PROGRESS;
            
            // The timer keeps the crop's original start time, so a restored crop counts time that
            // has already passed.
            TimeAction timeAction = new TimeAction("BUILD", inventoryItem.TimeAction.DurationInSeconds, inventoryItem.TimeAction.StartTime, "");
            inventoryTimeAction = timeAction;
            // Called once directly so the correct stage shows before the first timer tick.
            Inventory_Production_Update(timeAction);
            
            // TimeActionHandler calls back Update while growing and Complete at the end, both
            // keyed by the crop UID.
            TimeActionHandler.get.TimeAction_Add(inventoryItem.UID, timeAction, inventoryItem, Inventory_Production_Complete, Inventory_Production_Update);
            BGNotificationPooler.get.AddNotification(BGNotificationPooler.NotificationEvent.GATHER_PLANT, timeAction);
        }
    }

    /// <summary>
    /// Maps progress to a stage: below 0.3 gives "1", below 0.6 gives "2", below 1 gives "3", and 1
    /// or more gives "4". For example 0.45 gives "2". Negative progress matches no branch.
    /// </summary>
    public void Inventory_Production_Update(object returnObject)
    {
        TimeAction timeAction = returnObject as TimeAction;
        
        if (timeAction.PercentageComplete >= 0.0f && timeAction.PercentageComplete < 0.3f)
        {
	        GI_Inventory_UpdateState(inventoryCurrent, "1");
        }
        else if (timeAction.PercentageComplete >= 0.3f && timeAction.PercentageComplete < 0.6f)
        {
	        GI_Inventory_UpdateState(inventoryCurrent, "2");
        }
        else if (timeAction.PercentageComplete >= 0.6f && timeAction.PercentageComplete < 1f)
        {
	        GI_Inventory_UpdateState(inventoryCurrent, "3");
        }
        else if (timeAction.PercentageComplete >= 1f)
        {
	        GI_Inventory_UpdateState(inventoryCurrent, "4");
        }
    }

    /// <summary>
    /// The crop's type list must contain a state "4" entry, or indexing the empty array throws.
    /// </summary>
    public void Inventory_Production_Complete(object returnObject)
    {
        buildingState = TypesData.STATE_READY;
        
        inventoryCompleted = true;
        inventoryTimeAction = null;
        GI_Inventory_UpdateState(inventoryCurrent, "4");
        
        // A random start point within the idle animation keeps neighbouring fields from moving in
        // step.
        float randomIdleValue = UnityEngine.Random.Range(0f, 1f);
        AnimationHandler.get.Play
        (
	        buildingInventoryObject, 
	        inventoryCurrent.InventoryType.Where
	        (
		        gameObjectType => gameObjectType.state == "4"
	        ).ToArray()[0].idle, 
	        randomIdleValue
        );
    }
    
	/// <summary>
	/// Does nothing without a crop; if rubies do not cover the cost, it opens the ruby purchase
	/// window instead.
	/// </summary>
	public void Inventory_SpeedUp (int speedUpCost)
	{	
		if (inventoryCurrent != null)
		{
			if (ResourceHandler.get.data.RubyCheckPrice(speedUpCost) == true)
			{
				UIInventoryProgressBar.get.UI_DoHide ();
				// The ruby is deducted locally before the server reply arrives. A failed response
				// shows the connection window, whose retry loads the farm again from the server.
				ResourceHandler.get.data.RemoveRuby (speedUpCost);
				// Stores how much growth was still left, for analytics only, in percent. For
				// example, 35 percent complete (0.35) gives 65 remaining.
				remainedTime = (int)(100.0f * (1f - TimeActionHandler.get.GetTimeActionByUID(inventoryCurrent.UID).PercentageComplete));
                // The crop name and cost are saved here because the network callback does not
                // receive them.
                currentName = inventoryCurrent.Name;
				TimeActionHandler.get.SpeedUp (inventoryCurrent.UID);
                rubyGA = speedUpCost;
				BGClientHandler.get.FieldCultureSpeedUp (inventoryCurrent.UID, data.UID, Network_Inventory_SpeedUp_Complete);
			}
			else {
				UIInAppPurchase.get.UI_DoOpenRuby();
			}
		}
	}
	
    /// <summary>
    /// On success it only sends analytics; a failure opens the connection-lost window.
    /// </summary>
    public void Network_Inventory_SpeedUp_Complete(object networkResponseData)
    {
        BGCommand.BGCommandResponse BGcommandResponse = networkResponseData as BGCommand.BGCommandResponse;
        
        if (BGcommandResponse.isDone == true)
        {
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_CONSUME_RUBY", "EVENT_SPEEDUP_CROP_STRING",
                                                  GameLogic.get.FloatToPercentRange(remainedTime),
                                                  "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
            
            BGGoogleAnalytics.Instance.SpeedUp("Crop", LevelHandler.get.Level, rubyGA);
            
            // The "Purchase" preference key marks a recent in-app purchase. Deleting it means the
            // first-buy event is sent once per purchase.
            if (PlayerPrefs.HasKey("Purchase"))
            {
                BGUnityAnalytics.Instance.SubmitFirstBuyEvent("CATEGORY_IAB", "EVENT_IAB_FIRST_BUY_AFTER_PURCHASE",
                                                              "EVENT_SPEEDUP_CROP_STRING",
                                                              "PARAMETER_FIRST_BUY", currentName);
            
                BGGoogleAnalytics.Instance.FBAfterPurchase("Speedup-Crop", LevelHandler.get.Level, rubyGA);
                PlayerPrefs.DeleteKey("Purchase");
            }
        }
        else
        {
            UIConnectionLost.get.UI_DoVisible();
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
	
	/// <summary>
	/// Only a placed field occupies grid cells, so a new field has nothing to remove.
	/// </summary>
	public void Building_Up()
	{
		if (Placed == true)
		{
			CellHandler.get.RemoveObject(this);
		}
	}
	
	public void Building_Place()
	{
		CellHandler.get.AddObjectAtPosition(this, GetCellPosition);
		Placed = true;
	}
	
	/// <summary>
	/// Placed decides between a reposition command and a first-placement command.
	/// </summary>
	public void Network_Building_Place()
	{
		if (Placed == true)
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
	{}
	
	/// <summary>
	/// Builds the field's collider on the root from the stored collision vectors.
	/// </summary>
	public void Building_SetCollision()
	{
        polygonCollider = GOM.CreatePolygonCollider(buildingRoot, GOM.SerializableVectorToVector(data.BuildingCollisionVectors));
	}
	
	public void Building_GetCollision()
	{}

	/// <summary>
	/// The crop collider may still be null before any crop reaches stage "4".
	/// </summary>
	public void Building_Collision_Enabled(bool isEnabled)
	{
		if(_additionalObjectCollider != null) _additionalObjectCollider.enabled = isEnabled;
        polygonCollider.enabled = isEnabled;
	}
	
	/// <summary>
	/// Converts to a cell and back, so the field lands on that cell's world point. This sets the
	/// local position, unlike Building_SetPosition.
	/// </summary>
	public void Building_SnapToGrid(Vector3 targetPosition)
	{
		CellVector cellPosition = CellHandler.get.WorldPositionToCellVector(targetPosition);
        GetBuildingLocalPosition = CellHandler.get.CellVectorToWorldPosition(cellPosition);
	}
	
	public void Building_ResetPosition()
	{
        Building_SetPosition(Position);
	}
	
    /// <summary>
    /// Depth is recomputed because it depends on the new position.
    /// </summary>
    public void Building_SetPosition(CellVector cellPosition)
    {
        GetBuildingWorldPosition = CellHandler.get.CellVectorToWorldPosition(cellPosition);
        GI_Object_SetDepth();
    }
    
    /// <summary>
    /// Only checks whether gold covers the current price and logs that price; no gold is deducted
    /// here.
    /// </summary>
    public bool Resource_Remove
    {
	    get
	    {
		    bool result = false;
		   
		    int buildingGoldPrice = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
		   	Log.get.Set("BuildingGoldPrice -> " + buildingGoldPrice);
		    
		    result = ResourceHandler.get.data.GoldCheckPrice(buildingGoldPrice);
		   
		    return result;
	    }
    }
    
    /// <summary>
    /// Callback of the not-enough-gold dialog: true destroys the unbought field, false buys it with
    /// Build_It.
    /// </summary>
    public void BuildOrDestroy(bool destroy)
    {
	    if(destroy)
		 {
			GI_Destroy();
		 }
		 else
		 {
			Build_It();
		 }
    }

	/// <summary>
	/// Order matters. GI_Object_Load creates the ViewTool that Building_ResetPosition needs for its
	/// depth call, and all steps read data.
	/// </summary>
	public void GI_Init()
    {
        buildingRoot = this.transform.gameObject;
        
        inventoryInProduction = new Dictionary<string, InventoryData>();
        inventoryInReady = new Dictionary<string, InventoryData>();
        
		buildingObject = this.transform.gameObject;
        buildingObjectParent = GOM.CreateObjectLocal(this.transform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);
        buildingInventoryObjectsParent = GOM.CreateObjectLocal(this.transform.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectInventoryParent);
        
        GI_Object_Load(data.BuildingType);
        Building_SetCollision();
        Building_ResetPosition();
        buildingState = TypesData.STATE_BUILT;
    }

    /// <summary>
    /// Spawns the pooled building object under its parent and attaches the ViewTool used by every
    /// colour and depth call.
    /// </summary>
    public void GI_Object_Load(GameObjectType objectType)
    {
        buildingObject = GOM.InstantiatePoolObjectWorld
        (
	        buildingObjectParent, 
	        objectType.Vector, 
	        objectType.ScaleVector, 
	        objectType.objectName
        );
        
        GI_Init_ViewTool();
    }
    
    public void GI_Init_ViewTool()
    {
	    buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
    }
    
    /// <summary>
    /// Depth is cellDepthMinusValue minus the snapped z. For example 10000 and z 40 give 9960, so
    /// objects further back draw lower. The crop object sits 3 above.
    /// </summary>
    public void GI_Object_SetDepth()
    {
        int result = CellHandler.get.cellDepthMinusValue - (int) GetWorldPosition.z;
        buildingObjectViewTool.SetDepth(result);
        
        if (buildingInventoryObjectViewTool != null)
        {
            buildingInventoryObjectViewTool.SetDepth(result + 3);
        }
    }
    
    /// <summary>
    /// Fixed depth, used while dragging at 29000; the crop object sits 2 above.
    /// </summary>
    public void GI_Object_SetDepth(int targetDepth)
    {
        buildingObjectViewTool.SetDepth(targetDepth);
        if (buildingInventoryObjectViewTool != null) buildingInventoryObjectViewTool.SetDepth(targetDepth + 2);
    }
    
    /// <summary>
    /// Remembers the tint and applies it to the building, and to the crop when one is loaded.
    /// </summary>
    public void GI_Object_SetColor(Color buildingColor)
    {
		color = buildingColor;
		buildingObjectViewTool.SetColor(buildingColor);
		
		if (buildingInventoryObjectViewTool != null) 
		{
			buildingInventoryObjectViewTool.SetColor(buildingColor);
		}
    }
    
    public void SetColor_Blink_Start()
    {
	    buildingObjectViewTool.SetColor_Blink_Start();
        if (buildingInventoryObjectViewTool != null) buildingInventoryObjectViewTool.SetColor_Blink_Start();
    }
    
    public void SetColor_Blink_Stop()
    {
	    buildingObjectViewTool.SetColor_Blink_Stop();
       if (buildingInventoryObjectViewTool != null) buildingInventoryObjectViewTool.SetColor_Blink_Stop();
    }
    
    public void GI_Destroy()
    {
		Destroy(this.transform.gameObject);	
    }
	
	/// <summary>
	/// Repeating the current stage does nothing. A new stage replaces the crop object. Stage "4"
	/// also registers it for animation and starts its Animator at a random point. The crop collider
	/// is then refreshed.
	/// </summary>
	public void GI_Inventory_UpdateState(InventoryData inventoryItem, string inventoryState)
	{
		if (inventoryState != inventoryLastState)
		{
			GameObjectType inventoryObjectType = inventoryItem.InventoryType.Where
	        (
		        gameObjectType => gameObjectType.state == inventoryState
	        ).ToArray()[0];
	        
	        GI_Inventory_ObjectLoad(inventoryObjectType);
	        
			inventoryLastState = inventoryState;
			
			if (inventoryState == "4")
			{
				GI_Animation_Init();
				float randomIdleValue = UnityEngine.Random.Range(0f, 1f);
				anim = buildingInventoryObject.GetComponent<Animator>();
	        	anim.Play(string.Empty, 0, randomIdleValue);
			}
			
			GI_UpdateCollider();
		}
	}
	
	/// <summary>
	/// With clear true the collider is disabled and must already exist. Otherwise it is enabled
	/// only at stage "4", built from ColliderPath on first use and reused after that.
	/// </summary>
	public void GI_UpdateCollider(bool clear = false)
	{
		if (clear == true)
		{
			_additionalObjectCollider.enabled = false;
			return;
		}
		
		if (inventoryLastState == "4")
		{
			if (_additionalObjectCollider == null)
			{
				_additionalObjectCollider = gameObject.AddComponent<PolygonCollider2D>();
				
				Vector2[] v = new Vector2[data.ColliderPath.Count];
				for(int i = 0; i < v.Length; i++)
				{
					v[i] = new Vector2
					(
						data.ColliderPath[i].x, 
						data.ColliderPath[i].y
					);
				}
				
				_additionalObjectCollider.SetPath(0, v); // set the array of vectors to the points of the polygon collider
				_additionalObjectCollider.enabled = true;
			}
			else
			{
				_additionalObjectCollider.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Destroys every earlier crop child so only one stage object exists, then places the new one 4
	/// above the building's last common depth.
	/// </summary>
	public void GI_Inventory_ObjectLoad(GameObjectType objectType)
	{
		foreach(Transform inventoryItem in buildingInventoryObjectsParent.transform)
		{
			Destroy(inventoryItem.gameObject);
		}
		
		buildingInventoryObject = GOM.InstantiatePoolObjectLocal
        (
	        buildingInventoryObjectsParent, 
	        objectType.Vector, 
	        Vector3.one, 
	        objectType.objectName
        );
        
        buildingInventoryObjectViewTool = buildingInventoryObject.AddComponent<ViewTool>();
        buildingInventoryObjectViewTool.SetDepthValue = buildingObjectViewTool.lastSettedCommonDepth + 4;
        
        inventoryObjectTypeCurrent = objectType;
	}
    
    /// <summary>
    /// Sets a bool on the building's Animator and remembers which parameter was set last.
    /// </summary>
    public void Anim_Play(string animationStateName, bool animationValue)
    {
        animator = buildingObject.GetComponent<Animator>();
        
        animator.SetBool(animationStateName, animationValue);
        
        animationLastState = animationStateName;
    }
    
    
	/// <summary>
	/// Derived from the root's world position, so it follows the field during a drag.
	/// </summary>
	public CellVector GetCellPosition
    {
        get { return CellHandler.get.WorldPositionToCellVector(GetBuildingWorldPosition); }
    }
    
	/// <summary>
	/// World point of the current cell, which is the snapped version of the raw position.
	/// </summary>
	public Vector3 GetWorldPosition
    {
        get { return CellHandler.get.CellVectorToWorldPosition(GetCellPosition); }
    }

    /// <summary>
    /// Both setters pass assigned values through GOM.ZeroY before moving the root.
    /// </summary>
    public Vector3 GetBuildingWorldPosition
    {
        get { return buildingRoot.transform.position; }
        set{ buildingRoot.transform.position = GOM.ZeroY(value); }
    }

    public Vector3 GetBuildingLocalPosition
    {
        get { return buildingRoot.transform.localPosition; }
        set{ buildingRoot.transform.localPosition = GOM.ZeroY(value); }
    }
    
    public int GetDepthByPosition
    {
        get { return CellHandler.get.cellDepthMinusValue - (int) GetWorldPosition.z; }
    }
    
    public Color GetColorByPosition
    {
        // Checks the stored data Position, not the cell under the field during a drag.
        get { return (CellHandler.get.CanObjectBePlacedAtPosition(this.data.BuildingCellShape, this.Position)) ? Color.white : Color.red; }
    }
    
	public void Building_Common()
	{}

	void BG_Callback(System.Object obj)
	{
	}
	
	/// <summary>
	/// Builds the new root scale from the building object's scale. For example (1,1,1) with Invert
	/// false gives (-1,1,1) and sets the flag. It then sends the numeric command with the building
	/// UID; the reply is ignored.
	/// </summary>
	public void GI_Do_Invert()
	{
		Vector3 scale = buildingObject.transform.localScale;
		
		if( data.Invert == false)
		{
			buildingRoot.transform.localScale = new Vector3( scale.x * -1,scale.y,scale.z);
			data.Invert = true;
		}
		else
		{
			buildingRoot.transform.localScale = new Vector3( scale.x , scale.y , scale.z );
			data.Invert = false;
		}
		
		BGClientHandler.get.SetCommand( UserHandler.get.data.GetLogin, 10010008, data.UID , "", "", 0,0); 
		BGClientHandler.get.SendCommand(BG_Callback);
	}
	
	/// <summary>
	/// Applies the stored Invert flag without sending anything.
	/// </summary>
	public void GI_Check_Invert()
	{
		Vector3 scale = buildingObject.transform.localScale;
		
		if( data.Invert == false)
		{
			buildingRoot.transform.localScale = new Vector3( scale.x , scale.y , scale.z );
		}
		else
		{
			buildingRoot.transform.localScale = new Vector3( scale.x * -1 , scale.y , scale.z);
		}
	}

    /// <summary>
    /// The stroke is shown only as a gray tint and hidden by restoring white.
    /// </summary>
    public void GI_Building_Stroke_Visible() 
    {
        GI_Object_SetColor(Color.gray);
    }
    
    public void GI_Building_Stroke_Hide()
    {
	    GI_Object_SetColor(Color.white);
    }
	
	public void GI_Animation_Init()
	{
		AnimationHandler.get.Add(buildingInventoryObject);
	}
	
	public void GI_Animation_Remove()
	{
		AnimationHandler.get.Remove(buildingInventoryObject);
	}
	
    /// <summary>
    /// After the animation the crop fades over 0.05 and is then destroyed.
    /// </summary>
    public void GI_Animation_Play(string animationName)
    {
		AnimationHandler.get.Play(buildingInventoryObject, animationName, DestroyAnimationComplete);
    }
    
    public void GI_Animation_Play_And_ReturnMethod(string animationName, Action returnMethod)
    {
	    // An empty name returns at once, so returnMethod is never called.
	    if (string.IsNullOrEmpty(animationName) == true) return;
		AnimationHandler.get.Play(buildingInventoryObject, animationName, returnMethod);
    }
	
	public void DestroyAnimationComplete()
	{
		buildingInventoryObjectViewTool.SetColorDisappear(0.05f, DestroyDisappearComplete);
	}
	
	public void DestroyDisappearComplete()
	{
		Destroy(buildingInventoryObject);
	}
}
