/*
 * Drives one production building on the cell map: it is placed by dragging, built on a timer,
 * given goods to produce and then emptied of finished goods by clicks. GI_Init must run first,
 * because the drag, click and inventory methods expect the lists, the dictionary, the child
 * holders and the view tool it sets up. A product moves from inventoriesInProduction, where only
 * the item in inventoryCurrent has a running TimeActionHandler timer, into inventoryInReady, and
 * each ready item gets a stacked sprite named by its UID. Server requests go through
 * BGClientHandler with callbacks, and collectQueue and rubyGAL hold values in send order so each
 * reply uses the oldest one. Building_State reads and writes data.TimeAction.State, which
 * construction, OnClick and the ready and complete callbacks move from in-progress to ready to
 * built.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using BGCommand;
using Holoville.HOTween;

/// <summary>
/// Building type production.
/// </summary>
public class BuildingTypeProductionBuilding : MonoBehaviour, BuildingType, CellObject
{
	/// <summary>
	/// Items queued for production, including the one whose timer is running. Inventory_Add keeps
	/// its size at most data.SlotsCount, and Inventory_Production_Complete removes the finished
	/// item and starts the one now at index 0.
	/// </summary>
	public List<InventoryData> inventoriesInProduction;

	public Dictionary<string, InventoryData> inventoryInProduction { get; set; }

	/// <summary>
	/// Finished goods waiting to be collected, keyed by item UID. The keys match the names of the
	/// sprite objects in inventoryInReadyObjects, so Inventory_Remove can go from the front sprite
	/// to its data. Dictionary.Add throws if the same UID is added twice.
	/// </summary>
	public Dictionary<string, InventoryData> inventoryInReady { get; set; }

	/// <summary>
	/// The item whose production timer is running, or null when idle. While it is set,
	/// Inventory_Production and Inventory_ProductionOnInit return without starting another item.
	/// </summary>
	public InventoryData inventoryCurrent { get; set; }

	/// <summary>
	/// Last state given to GI_Inventory_UpdateState.
	/// </summary>
	public string inventoryLastState;

	/// <summary>
	/// Set by the first click on a building whose construction is ready, so further clicks do not
	/// replay the done animation, the map check and the particle.
	/// </summary>
	private bool readyAnimationPlayed = false;

	/// <summary>
	/// Outcome of the last collect in Inventory_Remove: true if storage took the item, false if
	/// storage was full. OnClick reads it right after the call to decide whether to open the
	/// production menu.
	/// </summary>
	public bool inventoryRemoved;

	public GameObject buildingRoot { get; set; }

	/// <summary>
	/// Child holder for the building sprite, created in GI_Init. GI_Object_Load puts each new
	/// building object under it.
	/// </summary>
	public GameObject buildingObjectParent;
	/// <summary>
	/// Child holder for the ready-goods sprites, created in GI_Init.
	/// </summary>
	public GameObject buildingInventoryObjectsParent;

	/// <summary>
	/// The visible building object. GI_Object_Load destroys it and makes a new one each time the
	/// look changes (under construction, ready, built).
	/// </summary>
	public GameObject buildingObject { get; set; } //bina

	public GameObject buildingInventoryObject;
	/// <summary>
	/// Sprites of ready goods in stack order. Index 0 is collected next and is the item that
	/// carries the glow and the shake.
	/// </summary>
	public List<GameObject> inventoryInReadyObjects;

	#region ST Inventory
	
	/// <summary>
	/// Percent of the current product's time still left when a paid speed-up was sent, 0 to 100.
	/// Network_Inventory_SpeedUp_Complete reports it.
	/// </summary>
	private int remainedTime;
	/// <summary>
	/// Ruby costs of paid product speed-ups in send order. Network_Inventory_SpeedUp_Complete and
	/// Network_Inventory_Add_Slot_Complete read index 0 on a successful reply and then remove it.
	/// </summary>
	public List<int> rubyGAL = new List<int>();
	
	#endregion

	#region ST_Name
	
	/// <summary>
	/// Name of the product last sped up with rubies, sent with the first-buy analytics event.
	/// </summary>
	private string currentName;
	
	#endregion

	#region ST_ROI
	
	/// <summary>
	/// Ruby cost of the last paid construction speed-up. It is a single value, so a second speed-up
	/// sent before the first reply arrives overwrites it.
	/// </summary>
	private int rubyGA;
	/// <summary>
	/// Percent of construction time still left when the last paid construction speed-up was sent.
	/// </summary>
	private int remainedBuildingTime;
	
	#endregion
	
	#region Building
	
	/// <summary>
	/// ViewTool that GI_Init_ViewTool adds to buildingObject. Depth, tint and blinking changes all
	/// go through it.
	/// </summary>
	public ViewTool buildingObjectViewTool;

	/// <summary>
	/// Optional second ViewTool. The depth and color helpers only touch it when it is not null, and
	/// they give it a depth one above the building.
	/// </summary>
	public ViewTool buildingInventoryObjectViewTool;

	#endregion

	/// <summary>
	/// GameObjectType last loaded by GI_Object_Load. Its animation names (click, work, done, idle)
	/// are the ones the click and production code plays.
	/// </summary>
	public GameObjectType currentGameObjectType;

	#region Placement

	/// <summary>
	/// Cell position taken when a drag starts. A failed drop of an already placed building moves it
	/// back to this cell.
	/// </summary>
	public CellVector lastPlacedPosition;
	/// <summary>
	/// RealTime.time at drag start. OnDrag measures how long the press has been held from this
	/// value.
	/// </summary>
	public float PressedTime;
	/// <summary>
	/// Collider built from data.BuildingCollisionVectors by Building_SetCollision.
	/// Building_Collision_Enabled needs it to exist.
	/// </summary>
	public PolygonCollider2D polygonCollider;
	/// <summary>
	/// True once Building_Place has put the building in the cell grid. It marks a drop as a move
	/// rather than a purchase, picks the reposition request over the first-placement request, and
	/// lets Building_Up free the cells.
	/// </summary>
	public bool Placed = false;
	/// <summary>
	/// True once construction has reached the ready or built look. OnClick uses it to choose
	/// between the construction branch and the production branch.
	/// </summary>
	public bool Builded = false;
	/// <summary>
	/// Set after a press has been dragged for 0.5 s and cleared in OnDragEnd. While it is set,
	/// clicks are ignored and OnDrag moves the building.
	/// </summary>
	public bool Moving = false;
	/// <summary>
	/// True while a construction or production timer runs. It chooses the click animation and the
	/// click sound.
	/// </summary>
	public bool Worked = false;
	public bool HasAddInventory = false;

	/// <summary>
	/// Glow sprite, created with the first ready item and then moved to whichever item is at the
	/// front of the stack. NonSerialized keeps Unity from saving it with the component.
	/// </summary>
	[System.NonSerialized] public GameObject inventoryReadyGlowObject;

	public GameObject strokeObject;

	#endregion

	public object BuildingTypeObject { get; set; }

	/// <summary>
	/// Saved building record. Shape, Position, Building_State and the slot count all read and write
	/// through it.
	/// </summary>
	public BuildingData data { get; set; }

	/// <summary>
	/// Construction timer made by Building_Construction. OnClick hands it to the progress bar while
	/// the building is not yet built.
	/// </summary>
	public TimeAction buildingTimeAction { get; set; }

	#region ST Collect Queue
	
	/// <summary>
	/// IDs of collected items whose server reply has not come back yet, in send order.
	/// Network_Inventory_Remove_Complete takes index 0 on every reply, so it relies on replies
	/// arriving in the order the requests were sent.
	/// </summary>
	private List<string> collectQueue = new List<string>();
	
	#endregion

	/// <summary>
	/// Cell offsets the building covers, stored in data. For one building, canInvert and
	/// normalizeCells work on entries 4 and 5.
	/// </summary>
	public List<CellVector> Shape
	{
		get { return data.BuildingCellShape; }
		set { data.BuildingCellShape = value; }
	}

	/// <summary>
	/// Saved cell position. Building_ResetPosition moves the object here, while the live cell
	/// during a drag comes from GetCellPosition, which reads the transform.
	/// </summary>
	public CellVector Position
	{
		get { return data.BuildingPosition; }
		set { data.BuildingPosition = value; }
	}

	/// <summary>
	/// Cell seen on the previous drag step, so the invert menu only moves when the building enters
	/// a new cell.
	/// </summary>
	public CellVector positionLast;

	public CellVector positionCurrent;

	/// <summary>
	/// Shape entry picked in GI_Init. It is added to the current cell to aim the camera in
	/// UpdateCameraPosition.
	/// </summary>
	public CellVector topCell;

	#region Public Methods

	public void Initialization ()
	{
	}

	#region Animations

	/// <summary>
	/// Zooms the main camera to zoomMin over 0.5 s at a linear rate. Each tween update calls
	/// UpdateCameraPosition, so the view keeps the building in frame while it zooms. A new GUID is
	/// stored on the camera handler as this tween's id.
	/// </summary>
	public void OnDoubleClick ()
	{
		CameraHandler.get.cameraAnimationMoveID = System.Guid.NewGuid ().ToString ();

		HOTween.To (CameraHandler.get.mainCamera, 0.5f, new TweenParms ()
		          .Prop ("orthographicSize", CameraHandler.get.zoomMin)
		          .Ease (EaseType.Linear)
		          .Id (CameraHandler.get.cameraAnimationMoveID)
		          .OnUpdate (UpdateCameraPosition)
		          );
	}

	public void UpdateCameraPosition ()
	{
		// Aims the camera at the building's cell plus the topCell offset, converted to world
		// space, and passes the production menu panel.
		CameraHandler.get.UpdateCameraPosition (CellHandler.get.CellVectorToWorldPosition (GetCellPosition + topCell), UICMProductionBuilding.get.panel);
	}
	
	/// <summary>
	/// OnMouseUpAsButton
	/// </summary>
	public void OnClick ()
	{
		// Clicks during a move do nothing. A built building either finishes construction (ready
		// state, once) or acts as a producer (built state). An unbuilt building plays its click
		// animation and shows the progress bar.
		if (!Moving)
		{
			if (Builded)
			{
				if ((Building_State == TypesData.STATE_READY) && (!readyAnimationPlayed))
				{
					// The done animation calls Building_Construction_Complete when it returns.
					// CheckOnMap asks the server to confirm the building, and its reply adds the
					// XP in Building_Construction_Builded_Complete.
					GI_Animation_Play_And_ReturnMethod (currentGameObjectType.done, Building_Construction_Complete);
					
					BGClientHandler.get.CheckOnMap (data.UID, Building_Construction_Builded_Complete);
					
					GameObject go_success = new GameObject ();
					
					if (go_success != null)
					{
						Destroy (go_success);
					}
				
					// Gather particle placed under this building at local position (120, -75) and
					// destroyed after 2 s.
					go_success = GameObject.Instantiate (ObjectPoolHandler.get.GetPrefab ("animation_particle_gather_products"));
					go_success.transform.parent = transform;
					go_success.transform.localScale = new Vector3 (1, 1, 1);
					go_success.transform.localPosition = new Vector3 (120, -75, 0);
					
					GameObjectHandler.get.DestroyAfterTime (go_success, 2f);
					
					AudioHandler.get.AudioPlay ("construction_done", "Construction", gameObject);

					readyAnimationPlayed = true;
				} else if (Building_State == TypesData.STATE_BUILT)
				{
					// True when there was nothing to collect. It picks the sound played below.
					var moveTool = false;
					// With nothing ready, a click opens the production menu and blinks the
					// building. With goods ready, it collects one item and opens the menu only if
					// storage refused that item.
					if (inventoryInReady.Count == 0)
					{
						UICMProductionBuilding.get.UI_DoVisible_By_Type (this);
						SetColor_Blink_Start ();
						
						moveTool = true;
					} else
					{
						Inventory_Remove ();

						if (!inventoryRemoved)
						{
							UICMProductionBuilding.get.UI_DoVisible_By_Type (this);
							SetColor_Blink_Start ();
						}
					}
				
					// While producing, the click animation hands back to the work loop. Otherwise
					// the click plays once.
					if (Worked)
					{
						GI_Animation_Play_And_ReturnAnimation (currentGameObjectType.click, currentGameObjectType.work);
					} else
					{
						GI_Animation_Play (currentGameObjectType.click);
					}
				
					// Sound choice: something was ready, the building is working, or it was idle
					// and empty.
					if (!moveTool)
					{
						AudioHandler.get.AudioPlay ("building_production_click_not_empty", data.Name, gameObject);
					} else if (Worked)
					{
						AudioHandler.get.AudioPlay ("building_production_working", data.Name, gameObject); 
					} else
					{
						AudioHandler.get.AudioPlay ("building_production_click_empty", data.Name, gameObject);
					}
				}
			} else
			{
				// Under construction the click plays and then returns to the work animation. In
				// every unbuilt state the progress bar opens for buildingTimeAction.
				if (Building_State == TypesData.STATE_IN_PROGRESS)
				{
					GI_Animation_Play_And_ReturnAnimation (currentGameObjectType.click, currentGameObjectType.work);
					AudioHandler.get.AudioPlay ("construction_incomplete", "Construction", gameObject);
				} else if (Building_State == TypesData.STATE_READY)
				{
					GI_Animation_Play (currentGameObjectType.click);
				}
			
				UIBuildingProgressBar.get.UI_DoVisible_ByType (buildingTimeAction, this);
			}
		}
	}

	/// <summary>
	/// OnPress
	/// </summary>
	/// <param name="pressed">If set to <c>true</c> pressed.</param>
	public void OnPress (bool pressed)
	{
		// Grey tint while the building is pressed, white again on release.
		if (pressed)
		{
			GI_Object_SetColor (Color.gray);
		} else
		{
			GI_Object_SetColor (Color.white);
		}
	}

	/// <summary>
	/// OnDragStart
	/// </summary>
	public void OnDragStart ()
	{
		// Records when and where the drag began. OnDrag times the hold from PressedTime, and
		// OnDragEnd snaps back to lastPlacedPosition if the drop fails.
		PressedTime = RealTime.time;

		lastPlacedPosition = GetCellPosition;
	}

	/// <summary>
	/// OnDrag
	/// </summary>
	/// <param name="delta">Delta.</param>
	public void OnDrag (Vector2 delta)
	{
		// Before the building is moving, a hold of 0.1 s shows the drag arrow and a hold of 0.5 s
		// picks the building up. A press at time 10.0 shows the arrow from 10.1 and starts moving
		// at 10.5.
		if (!Moving)
		{
			if ((PressedTime + 0.1f) <= RealTime.time)
			{
				UIBuildingDragArrow.get.UI_DoVisible_DragArrow (PressedTime);
			}
			
			if ((PressedTime + 0.5f) <= RealTime.time)
			{
				CellHandler.get.mapShadowParent.SetActive (true);
				
				Moving = true;

				// Frees the building's cells while it is carried, so the placement checks during
				// the drag run without its old cells marked as taken.
				Building_Up ();
				
				// Only a building already on the map gets the invert menu. canInvert decides
				// whether the invert button animates in or out.
				if (Placed)
				{
					UICMInvertProductionBuilding.get.UI_DoVisible_Invert (this);
					
					if (canInvert ())
					{
						UICMInvertProductionBuilding.get.UI_DoVisible_Animation ();
					} else
					{
						UICMInvertProductionBuilding.get.UI_DoHide_Animation ();
					}
				}
				
				UIBuildingDragArrow.get.UI_DoHide ();
				
				CameraHandler.get.onDraggedFromObject = true;
				
				//Change Sorting Layer
				buildingObjectViewTool.SetDepth (29000);
				SetColor_Blink_Start ();
			}
		} else
		{
			// While moving, the building shows a solid red tint where its shape cannot fit and
			// blinks where it can. The check runs before this step's snap, so it reflects the cell
			// from the previous step.
			CellHandler.get.mapShadowParent.SetActive (true);
			
			if (!CellHandler.get.CanObjectBePlacedAtPosition (data.BuildingCellShape, GetCellPosition))
			{
				SetColor_Blink_Stop ();
				GI_Object_SetColor (Color.red);
			} else
			{
				SetColor_Blink_Start ();
			}
			
			//Snap to Grid Position of dragged object
			Building_SnapToGrid (CameraHandler.get.mainCamera.ScreenToWorldPoint (delta));
			
			// The invert menu is only moved and rechecked when the snapped cell differs from the
			// last step's cell.
			positionCurrent = GetCellPosition;
			
			if (positionLast != positionCurrent)
			{
				if (Placed)
				{
					UICMInvertProductionBuilding.get.UI_SetPosition ();
					
					if (canInvert ())
					{
						UICMInvertProductionBuilding.get.UI_DoVisible_Animation ();
					} else
					{
						UICMInvertProductionBuilding.get.UI_DoHide_Animation ();
					}
				}
			}
			
			if (positionLast != positionCurrent)
			{
				positionLast = positionCurrent;
			}

			// Kills any inventory shake while the building is dragged and clears the field. The
			// shake coroutine checks this field before it resumes.
			if(shakeTweener!=null){
				shakeTweener.Kill();
				shakeTweener = null;
			}

			TutorialHandler.get.Tutorial_Arrow_Update ();
		}
	}
	
	/// <summary>
	/// OnDragEnd
	/// </summary>
	public void OnDragEnd ()
	{
		// The arrow and map shadow are hidden on every drag end. Placement only runs if the hold
		// was long enough to start a move.
		UIBuildingDragArrow.get.UI_DoHide ();
		CellHandler.get.mapShadowParent.SetActive (false);
		
		if (Moving)
		{
			// If the shape fits, a placed building sends a reposition, goes back into the grid,
			// updates its depth and restarts the shake. A new building is bought if the gold is
			// there; otherwise the not-enough-gold popup gets BuildOrDestroy as its callback.
			if (CellHandler.get.CanObjectBePlacedAtPosition (data.BuildingCellShape, GetCellPosition))
			{
				if (Placed)
				{
					Network_Building_Place ();
					Building_Place ();
					GI_Object_SetDepth ();
					
					GI_Inventory_Shake ();
				} else
				{
					UICMInvertProductionBuilding.get.UI_DoHide_Animation ();

					if (Resource_Remove)
					{
						Build_It ();
					} else
					{
						// The popup gets the shortfall. With a price of 500 and 320 gold it
						// receives 180.
						int goldPrice = BuildingHandler.get.data.GetBuildingCurrentGoldPrice (data);
	
						UINotEnough.get.NotEnoughGold (goldPrice - ResourceHandler.get.Gold, BuildOrDestroy);
					}
				}
			} else
			{
				
				// If the shape does not fit, a placed building returns to lastPlacedPosition with
				// a message, and a building not yet bought is destroyed.
				if (Placed)
				{
					UIPopupMessage.get.UI_DoVisible (LanguageHandler.get.data.GetText ("notenoughspace"));
					
					Building_SetPosition (lastPlacedPosition);
					Building_Place ();
					
					UICMInvertProductionBuilding.get.UI_SetPosition ();
				} else
				{
					GI_Destroy ();
				}
			}
			
			// The move ends in every case, and blinking stops with the tint back at white.
			Moving = false;
			
			SetColor_Blink_Stop ();
			GI_Object_SetColor (Color.white);

			TutorialHandler.get.Tutorial_Arrow_Update ();
		}
	}
	
	/// <summary>
	/// Only "Ice Cream Maker" can return false. It tests whether the six-cell shape the building
	/// would have after flipping fits at the current cell. When data.Invert is set it tests the
	/// cells ending in (1,-1),(1,0); otherwise the cells ending in (0,1),(-1,1). These are the two
	/// shapes normalizeCells writes.
	/// </summary>
	public bool canInvert ()
	{
		if (data.Name.Equals ("Ice Cream Maker"))
		{
			List<CellVector> shapeLocal = new List<CellVector> ();
			
			if (data.Invert)
			{
				CellVector shape1 = new CellVector (-1, -1);
				CellVector shape2 = new CellVector (-1, 0);
				CellVector shape3 = new CellVector (0, -1);
				CellVector shape4 = new CellVector (0, 0);
				CellVector shape5 = new CellVector (1, -1);
				CellVector shape6 = new CellVector (1, 0);
				
				shapeLocal.Add (shape1);
				shapeLocal.Add (shape2);
				shapeLocal.Add (shape3);
				shapeLocal.Add (shape4);
				shapeLocal.Add (shape5);
				shapeLocal.Add (shape6);
				
				if (CellHandler.get.CanObjectBePlacedAtPosition (shapeLocal, GetCellPosition))
				{
					return true;
				} else
				{
					return false;
				}
			} else
			{
				CellVector shape1 = new CellVector (-1, -1);
				CellVector shape2 = new CellVector (-1, 0);
				CellVector shape3 = new CellVector (0, -1);
				CellVector shape4 = new CellVector (0, 0);
				CellVector shape5 = new CellVector (0, 1);
				CellVector shape6 = new CellVector (-1, 1);
				
				shapeLocal.Add (shape1);
				shapeLocal.Add (shape2);
				shapeLocal.Add (shape3);
				shapeLocal.Add (shape4);
				shapeLocal.Add (shape5);
				shapeLocal.Add (shape6);
				
				if (CellHandler.get.CanObjectBePlacedAtPosition (shapeLocal, GetCellPosition))
				{
					return true;
				} else
				{
					return false;
				}
			}
		}
				
		return true;
	}
	
	/// <summary>
	/// Takes the gold price, registers the building with the building handler, starts construction
	/// and puts the building on the grid. Network_Building_Place runs before Building_Place
	/// because, while Placed is still false, it sends the first-placement request whose reply
	/// counts the building achievement. After Building_Place it would send a reposition instead.
	/// </summary>
	public void Build_It ()
	{
		int goldPrice = BuildingHandler.get.data.GetBuildingCurrentGoldPrice (data);

		ResourceHandler.get.data.RemoveGold (goldPrice);
		
		BuildingHandler.get.data.Building_OnMap_Add (this);
		
		Building_Construction ();
				
		Network_Building_Place ();
		Building_Place ();
		GI_Object_SetDepth ();
		
		UIStore.get.UI_DoVisible ();
		AudioHandler.get.AudioPlay ("store_buy", gameObject);
		
		// During fade or window tutorial steps, the store that was just reopened is closed again.
		if (TutorialHandler.get.currentTutorialData != null)
		{
			if ((TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_FADE) || (TutorialHandler.get.currentTutorialData.UIType == TypesData.TUTORIAL_UI_WINDOW))
			{
				UIStore.get.UI_DoHide ();
			}
		}
	}
	#endregion

	#region INV
	
	/// <summary>
	/// Inventories the add.
	/// </summary>
	/// <param name="_inventoryItem">Inventory item.</param>
	public void Inventory_Add (InventoryData _inventoryItem)
	{
		// Gets the item's full record, checks for a free slot, then checks every required
		// ingredient before removing any, so a missing ingredient leaves the stock untouched. With
		// SlotsCount 2 and two items queued, the slot popup appears instead.
		InventoryData inventoryItem = InventoryHandler.get.data.GetData (_inventoryItem);

		List<InventoryTypeData> requireObject = inventoryItem.requireObject;

		// The running item counts against the slots, because it stays in inventoriesInProduction
		// until its timer ends.
		if (inventoriesInProduction.Count < data.SlotsCount)
		{
			bool requireReady = true;
			for (int i = 0; i < requireObject.Count; i++)
			{
				if (!InventoryHandler.get.data.RemoveInventoryCheck (requireObject [i].ID, requireObject [i].Count))
				{
					requireReady = false;
				}
			}
			
			if (requireReady)
			{
				for (int i = 0; i < requireObject.Count; i++)
				{
					InventoryData requiredInventory = InventoryHandler.get.data.GetInventoryDataByID (requireObject [i].ID);

					InventoryHandler.get.data.RemoveInventory (requiredInventory, requireObject [i].Count);
				}
				
				// A new UID for each queued item. It keys the timer, the server requests, the
				// ready dictionary and the sprite name.
				inventoryItem.UID = Guid.NewGuid ().ToString ();
				
				inventoriesInProduction.Add (inventoryItem);
				
				// Starts the timer only if no item is running. Otherwise the item waits in the
				// list until Inventory_Production_Complete reaches it.
				Inventory_Production (inventoryItem);
				
				GameLogic.get.Update_Building_Inventory_Add (inventoryItem.ID, inventoryItem.UID);
				BGClientHandler.get.ProductionBuildingProduceProd (inventoryItem.UID, data.UID, inventoryItem.ID, Network_Inventory_Add_Complete);
				
				
				// Hiding and showing again makes an open production menu rebuild with the new
				// queue.
				if (UICMProductionBuilding.get.visible)
				{
					UICMProductionBuilding.get.UI_DoHide ();
					UICMProductionBuilding.get.UI_DoVisible ();
				}
				
				AudioHandler.get.AudioPlay ("building_production_working", data.Name, gameObject);
			} else
			{
				// The shortage popup gets the requirements plus Inventory_Add and the original
				// item, so it can retry the whole add.
				UINotEnoughInventory.get.UI_DoVisible_ByData (requireObject, Inventory_Add, _inventoryItem);
			}
		} else
		{
			UIPopupMessage.get.UI_DoVisible (LanguageHandler.get.data.GetText ("slotscountnotenough"));
		}
	}
	
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Inventory_Add_Complete (object networkResponseData)
	{
	}
	
	/// <summary>
	/// Inventory_Remove
	/// </summary>
	public void Inventory_Remove ()
	{
		// Does nothing when no goods are ready, and inventoryRemoved keeps its old value in that
		// case.
		if (inventoryInReady.Count > 0)
		{
			// Collects one item per click: the one shown first in the stack (each object is named
			// after its item's UID).
			InventoryData currentInventory = inventoryInReady [inventoryInReadyObjects [0].name];

			// Units added to storage per collect. For the building whose data.ID is "1002" the
			// count is three.
			int count = 1;

			if (data.ID.Equals ("1002"))
			{
				count = 3;
			}

			// AddInventory returning false means storage would not take the units. The item stays
			// ready, and the barn-full popup opens.
			if (InventoryHandler.get.data.AddInventory (currentInventory, count))
			{
				GameLogic.get.Update_Building_Inventory_Remove (currentInventory.ID, currentInventory.UID);

				// The ID is queued before the request is sent, so the reply handler can find it at
				// index 0.
				collectQueue.Add (currentInventory.ID);
				BGClientHandler.get.ProductionBuildingCollectProd (currentInventory.UID, data.UID, currentInventory.ID, Network_Inventory_Remove_Complete);
				
				GameObject inv = inventoryInReadyObjects [0];
				
				SpriteRenderer sr = inv.GetComponent<SpriteRenderer> ();
				// The particle depth is one below the collected item's sorting order.
				int particleDepth = sr.sortingOrder - 1;
				Invectory_Remove_Particle (particleDepth);
				
				// XP comes from the item's experience data and is shown at the building's
				// position.
				UILevel.get.UI_Resource_Add (TypesData.TYPE_LEVEL_XP, currentInventory.ExperienceData.AddedExperienceForBuy, this.transform.position, false);

				UIInventoryBar.get.DoVisible_ByType (TypesData.TYPE_INVENTORY_BARN);

				// Flies the icon of the item's first InventoryType from the collected sprite to
				// the barn icon, with the collected count.
				UIAnimation.get.MoveInventoryItem (currentInventory.InventoryType [0].objectName, inv.transform.position, UIAnimation.get.mInventoryIconParent.transform.position, UIAnimation.get.mInventoryIconBarnScale, count, false);
				
				// The front sprite is destroyed and removed, then RearrangePosition moves every
				// remaining sprite one slot forward, with new positions and sorting orders.
				Destroy (inv);
				inventoryInReadyObjects.Remove (inv);
				
				RearrangePosition ();
				
				// When goods remain, the glow moves under the new front item and the shake
				// restarts on it.
				if (inventoryInReadyObjects.Count > 0)
				{
					inventoryReadyGlowObject.transform.parent = inventoryInReadyObjects [0].transform;
					
					SpriteRenderer collectedSprite = inv.GetComponent<SpriteRenderer> ();
					int collectedOrder = collectedSprite.sortingOrder;
					
					inventoryReadyGlowObject.transform.localScale = new Vector3 (1, 1, 1);
					inventoryReadyGlowObject.transform.localPosition = Vector3.zero;
					SpriteRenderer glowSprite = inventoryReadyGlowObject.transform.GetOrAddComponent<SpriteRenderer> ();
					glowSprite.sortingOrder = collectedOrder - 1;
					
					GI_Inventory_ShakeEffect (inventoryInReadyObjects [0]);
				}
				
				// The data entry is removed last, after everything above has used
				// currentInventory.
				inventoryInReady.Remove (currentInventory.UID);
				
				inventoryRemoved = true;
			} else
			{
				inventoryRemoved = false;
				
				UINotEnough.get.BarnFull ();
			}
		}
	}
	
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Inventory_Remove_Complete (object networkResponseData)
	{
		BGCommandResponse commandResponse = networkResponseData as BGCommandResponse;

		if (commandResponse.isDone)
		{
			// On success the achievement count uses the oldest pending collect. Either way the
			// reply takes that entry off the queue.
			AchievementHandler.get.Inventory (true, collectQueue [0], 1);
		} else
		{
			// A failed collect reply opens the connection-lost window. The queue entry is still
			// removed below.
			UIConnectionLost.get.UI_DoVisible ();
		}
		collectQueue.RemoveAt (0);
	}
	
	/// <param name="particleDepth">Particle depth.</param>
	void Invectory_Remove_Particle (int particleDepth)
	{
	}
	
	/// <summary>
	/// Network_Inventory_Add
	/// </summary>
	/// <param name="inventoryItem">Inventory item.</param>
	public void Network_Inventory_Add (InventoryData inventoryItem)
	{
		// Loads one saved item from server data. Unfinished items only join the production list,
		// without a timer. Ready items go straight into the ready dictionary and get a sprite.
		// Network_Inventory_Add_Complete then starts the earliest unfinished item.
		if (!inventoryItem.TimeAction.State.Equals ("READY"))
		{
			inventoriesInProduction.Add (inventoryItem);
		} else
		{
			inventoryInReady.Add (inventoryItem.UID, inventoryItem);
			GI_Inventory_ObjectLoad (inventoryItem);
		}
	}
	
	public void Network_Inventory_Add_Complete ()
	{
		// Sorting by StartTime resumes the earliest item first. With items started 100 s and 40 s
		// ago, the 100 s one runs, and Inventory_ProductionOnInit keeps its saved start, so its
		// remaining time counts from when it began.
		inventoriesInProduction = inventoriesInProduction.OrderBy (o => o.TimeAction.StartTime).ToList ();
		
		if (inventoriesInProduction.Count > 0)
		{
			Inventory_ProductionOnInit (inventoriesInProduction [0]);
		}
	}

	/// <summary>
	/// Inventory_Production
	/// </summary>
	/// <param name="inventoryItem">Inventory item.</param>
	public void Inventory_Production (InventoryData inventoryItem)
	{
		// Returns while another item is running. The new item stays queued until the running one
		// completes.
		if (inventoryCurrent != null)
		{
			return;
		}

		Worked = true;
		
		inventoryCurrent = inventoryItem;
		
		// A new production starts now, and its end is start plus duration. A 60 s item started at
		// time t ends at t + 60 s.
		inventoryItem.TimeAction.StartTime = DateTime.Now;
		inventoryItem.TimeAction.EndTime = inventoryItem.TimeAction.StartTime.AddSeconds (inventoryItem.TimeAction.DurationInSeconds);
		
		// The timer gets its own TimeAction built from the duration and start. Update runs once
		// right away, then TimeActionHandler, keyed by the item UID, calls
		// Inventory_Production_Complete when the time is up.
		TimeAction timeAction = new TimeAction ("BUILD", inventoryItem.TimeAction.DurationInSeconds, inventoryItem.TimeAction.StartTime, string.Empty);
		
		Inventory_Production_Update (timeAction);
		
		TimeActionHandler.get.TimeAction_Add (inventoryItem.UID, timeAction, inventoryItem, Inventory_Production_Complete, Inventory_Production_Update);
		
		GI_Animation_Play (currentGameObjectType.work);
	}
	
	/// <summary>
	/// Inventory_ProductionOnInit
	/// </summary>
	/// <param name="inventoryItem">Inventory item.</param>
	public void Inventory_ProductionOnInit (InventoryData inventoryItem)
	{
		// Same steps as Inventory_Production, but the saved StartTime is kept, so a production
		// resumed after loading counts from when it first began.
		if (inventoryCurrent != null)
		{
			return;
		}
		
		Worked = true;
		
		inventoryCurrent = inventoryItem;
		
		TimeAction timeAction = new TimeAction ("BUILD", inventoryItem.TimeAction.DurationInSeconds, inventoryItem.TimeAction.StartTime, string.Empty);
		
		Inventory_Production_Update (timeAction);
		
		TimeActionHandler.get.TimeAction_Add (inventoryItem.UID, timeAction, inventoryItem, Inventory_Production_Complete, Inventory_Production_Update);
		
		GI_Animation_Play (currentGameObjectType.work);
	}
	
	/// <summary>
	/// Inventory_Production_Update
	/// </summary>
	/// <param name="returnObject">Return object.</param>
	public void Inventory_Production_Update (object returnObject)
	{
	}
	
	/// <summary>
	/// Inventory_Production_Complete
	/// </summary>
	/// <param name="returnObject">Return object.</param>
	public void Inventory_Production_Complete (object returnObject)
	{
		// The finished item moves from the queue to the ready dictionary and gets its sprite.
		// inventoryCurrent is cleared before the next item starts, because Inventory_Production
		// returns early while it is set.
		inventoriesInProduction.Remove (inventoryCurrent);
		inventoryInReady.Add (inventoryCurrent.UID, inventoryCurrent);
		
		GI_Inventory_ObjectLoad (inventoryCurrent);
		
		inventoryCurrent = null;

		Worked = false;
		
		//Than, start next production
		if (inventoriesInProduction.Count > 0)
		{
			// Index 0 is the next waiting item, since the finished one was removed above.
			Inventory_Production (inventoriesInProduction [0]);
		}
		
		// When no items are left after this, the building plays its click animation.
		if (inventoriesInProduction.Count == 0)
		{
			AnimationHandler.get.Play (buildingObject, currentGameObjectType.click, 0f);
		}
		
		// An open production menu refreshes its item list.
		if (UICMProductionBuilding.get.visible)
		{
			UICMProductionBuilding.get.UI_DoUpdate_Items (this);
		}
	}
	
	/// <param name="speedUpCost">Speed up cost.</param>
	public void Inventory_SpeedUp (int speedUpCost)
	{
		// Needs a running item. During the matching tutorial step below level 6 the speed-up is
		// free and goes through the tutorial request. Otherwise it charges rubies, or opens the
		// ruby store when the player cannot pay.
		if ((inventoriesInProduction.Count > 0) && (inventoryCurrent != null))
		{
			// Tutorial path: the current step waits for an inventory-ready event, its TargetID[1]
			// equals the running item's ID, and the player's level is under 6.
			if ((inventoryCurrent != null) && (TutorialHandler.get.currentTutorialData != null) && (TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_INVENTORY_READY) && (TutorialHandler.get.currentTutorialData.TargetID [1].Equals (inventoryCurrent.ID)) && (LevelHandler.get.Level < 6))
			{
				BGClientHandler.get.TutorialProductionBuildingProductSpeedUp (inventoryCurrent.UID, data.UID, Network_Inventory_Tut_SpeedUp_Complete);
					
				TimeActionHandler.get.SpeedUp (inventoryCurrent.UID);
			} else if (ResourceHandler.get.data.RubyCheckPrice (speedUpCost))
			{
				// The cost is queued before the request, so the reply reads it at index 0.
				rubyGAL.Add (speedUpCost);

				//ROI
				BGClientHandler.get.ProductionBuildingProductSpeedUp (inventoryCurrent.UID, data.UID, Network_Inventory_SpeedUp_Complete);
				ResourceHandler.get.data.RemoveRuby (speedUpCost);

				currentName = inventoryCurrent.Name;
				
				// Percent of time left, taken before SpeedUp is called. A PercentageComplete of
				// 0.25 gives (int)(100 × 0.75) = 75.
				remainedTime = (int)(100f * (1f - TimeActionHandler.get.GetTimeActionByUID(inventoryCurrent.UID).PercentageComplete));

				TimeActionHandler.get.SpeedUp (inventoryCurrent.UID);
			} else
			{
				UIInAppPurchase.get.UI_DoOpenRuby ();
			}
		}
	}
	
	/// <summary>
	/// Network_Inventory_SpeedUp_Complete
	/// </summary>
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Inventory_SpeedUp_Complete (object networkResponseData)
	{
		BGCommandResponse commandResponse = networkResponseData as BGCommandResponse;
		
		// On success it reports the ruby spend with the percent left and the oldest queued cost,
		// then removes that cost. On failure the cost stays in the list.
		if (commandResponse.isDone)
		{
			BGUnityAnalytics.Instance.SubmitEvent ("CATEGORY_CONSUME_RUBY", "EVENT_SPEEDUP_PRODUCT_STRING", GameLogic.get.FloatToPercentRange (remainedTime), "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString ());
			
			BGGoogleAnalytics.Instance.SpeedUp ("Product", LevelHandler.get.Level, rubyGAL [0]);
			
			// The "Purchase" key is set outside this class. It triggers the
			// first-buy-after-purchase events once, then it is deleted.
			if (PlayerPrefs.HasKey ("Purchase"))
			{
				BGUnityAnalytics.Instance.SubmitFirstBuyEvent ("CATEGORY_IAB", "EVENT_IAB_FIRST_BUY_AFTER_PURCHASE", "EVENT_SPEEDUP_PRODUCT_STRING", "PARAMETER_FIRST_BUY", currentName);
				
				BGGoogleAnalytics.Instance.FBAfterPurchase ("Speedup-Product", LevelHandler.get.Level, rubyGAL [0]);
				
				PlayerPrefs.DeleteKey ("Purchase");
			}
			
			rubyGAL.RemoveAt (0);
		}
	}
	
	/// <summary>
	/// Network_Inventory_Tut_SpeedUp_Complete
	/// </summary>
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Inventory_Tut_SpeedUp_Complete (object networkResponseData)
	{
	}
		
	/// <value>The get slots count.</value>
	public int GetSlotsCount {
		get {
			return data.SlotsCount;
		}
	}
	
	/// <summary>
	/// Inventory_Add_Slot
	/// </summary>
	public void Inventory_Add_Slot ()
	{
		// The slot count rises locally before the server request. The reply does not change it
		// back.
		data.SlotsCount++;
		
		Network_Inventory_Add_Slot ();
	}
	
	/// <summary>
	/// Network_Inventory_Add_Slot
	/// </summary>
	public void Network_Inventory_Add_Slot ()
	{
		BGClientHandler.get.ProductionBuildingSlotsAdd (data.UID, Network_Inventory_Add_Slot_Complete);
	}
	
	/// <summary>
	/// Network_Inventory_Add_Slot_Complete
	/// </summary>
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Inventory_Add_Slot_Complete (object networkResponseData)
	{
		BGCommandResponse commandResponse = networkResponseData as BGCommandResponse;

		// A successful slot reply reports analytics with the oldest cost in rubyGAL and then
		// removes it, the same way the product speed-up reply does.
		if (commandResponse.isDone)
		{
			BGUnityAnalytics.Instance.SubmitEvent ("CATEGORY_CONSUME_RUBY", "EVENT_INCREMENT_SLOT_STRING", data.Name, "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString ());
			
			BGGoogleAnalytics.Instance.IncrementSlot (data.Name, LevelHandler.get.Level, rubyGAL [0]);
			
			if (PlayerPrefs.HasKey ("Purchase"))
			{
				BGUnityAnalytics.Instance.SubmitFirstBuyEvent ("CATEGORY_IAB", "EVENT_IAB_FIRST_BUY_AFTER_PURCHASE", "EVENT_INCREMENT_SLOT_STRING", "PARAMETER_FIRST_BUY", data.Name);
				
				BGGoogleAnalytics.Instance.FBAfterPurchase ("Increment slot-" + data.Name, LevelHandler.get.Level, rubyGAL [0]);
				
				PlayerPrefs.DeleteKey ("Purchase");
			}
			
			rubyGAL.RemoveAt (0);
		}
	}

	#endregion

	#region OTHER
	
	/// <summary>
	/// Network_Building_Child_Add
	/// </summary>
	/// <param name="buildingTypeChild">Building type child.</param>
	/// <param name="childBuildingObject">Child building object.</param>
	public void Network_Building_Child_Add (BuildingType buildingTypeChild, object childBuildingObject)
	{
	}
	
	public void Network_Building_Child_Remove ()
	{
	}
	
	/// <summary>
	/// Building_SpeedUp
	/// </summary>
	/// <param name="speedUpCost">Speed up cost.</param>
	public void Building_SpeedUp (int speedUpCost)
	{
		// For the building UIDs "Feed Grinder_0" and "Bakery_0" below level 6 the speed-up is free
		// and uses the tutorial request. In every other case it charges rubies if the player has
		// them, or opens the ruby store.
		if ((data.UID.Equals ("Feed Grinder_0")) || (data.UID.Equals ("Bakery_0")))
		{
			if (LevelHandler.get.Level < 6)
			{
				TimeActionHandler.get.SpeedUp (data.UID);
					
				BGClientHandler.get.TutorialBuildingSpeedUp (data.UID, Network_Building_Tut_SpeedUp_Complete);
			} else if (ResourceHandler.get.data.RubyCheckPrice (speedUpCost))
			{
				ResourceHandler.get.data.RemoveRuby (speedUpCost);
				// Percent of construction left, taken before SpeedUp is called. A
				// PercentageComplete of 0.4 gives 60.
				remainedBuildingTime = (int)(100f * (1f - TimeActionHandler.get.GetTimeActionByUID (data.UID).PercentageComplete));
				TimeActionHandler.get.SpeedUp (data.UID);
				
				rubyGA = speedUpCost;
				
				BGClientHandler.get.BuildingSpeedUp (data.UID, Network_Building_SpeedUp_Complete);
			} else
			{
				UIInAppPurchase.get.UI_DoOpenRuby ();
			}
		} else if (ResourceHandler.get.data.RubyCheckPrice (speedUpCost))
		{
			ResourceHandler.get.data.RemoveRuby (speedUpCost);
			remainedBuildingTime = (int)(100f * (1f - TimeActionHandler.get.GetTimeActionByUID (data.UID).PercentageComplete));
			TimeActionHandler.get.SpeedUp (data.UID);
				
			rubyGA = speedUpCost;
				
			BGClientHandler.get.BuildingSpeedUp (data.UID, Network_Building_SpeedUp_Complete);
		} else
		{
			UIInAppPurchase.get.UI_DoOpenRuby ();
		}
	}
	
	/// <summary>
	/// Network_Building_SpeedUp_Complete
	/// </summary>
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Building_SpeedUp_Complete (object networkResponseData)
	{
		BGCommandResponse commandResponse = networkResponseData as BGCommandResponse;
		// Only a successful reply sends the analytics, using the percent and cost from the last
		// paid speed-up.
		if (commandResponse.isDone)
		{
			BGUnityAnalytics.Instance.SubmitEvent ("CATEGORY_CONSUME_RUBY", "EVENT_SPEEDUP_BUILDING_STRING", GameLogic.get.FloatToPercentRange (remainedBuildingTime), "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString ());
			
			BGGoogleAnalytics.Instance.SpeedUp ("Building", LevelHandler.get.Level, rubyGA);
			
			if (PlayerPrefs.HasKey ("Purchase"))
			{
				BGUnityAnalytics.Instance.SubmitFirstBuyEvent ("CATEGORY_IAB", "EVENT_IAB_FIRST_BUY_AFTER_PURCHASE", "EVENT_SPEEDUP_BUILDING_STRING", "PARAMETER_FIRST_BUY", data.Name);
				
				BGGoogleAnalytics.Instance.FBAfterPurchase ("Speedup-Building", LevelHandler.get.Level, rubyGA);
				
				PlayerPrefs.DeleteKey ("Purchase");
			}
		}
	}

	/// <summary>
	/// Network_Building_Tut_SpeedUp_Complete
	/// </summary>
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Building_Tut_SpeedUp_Complete (object networkResponseData)
	{
	}
	
	public void Building_Up ()
	{
		// Only a placed building is removed from the grid. Placed stays true, so a later drop is
		// still treated as a move.
		if (Placed)
		{
			CellHandler.get.RemoveObject (this);
		}
	}
	
	/// <summary>
	/// Building_Place
	/// </summary>
	public void Building_Place ()
	{
		// Adds the building to the grid at the cell read from its transform, not at the saved
		// Position.
		CellHandler.get.AddObjectAtPosition (this, GetCellPosition);
		
		Placed = true;
	}
	
	/// <summary>
	/// Building_Place_Network
	/// </summary>
	public void Network_Building_Place ()
	{
		// Placed chooses the request. A placed building sends a reposition. A new one sends a
		// first placement, and that reply counts the building achievement.
		if (Placed)
		{
			BGClientHandler.get.BuildingRepositionOnMap (data.UID, data.ID, GetCellPosition, Network_Building_Place_Complete);
		}
		else
		{
			BGClientHandler.get.BuildingPositionOnMap (data.UID, data.ID, GetCellPosition, Network_Add_Building_Place_Complete);
		}
	}
	
	/// <summary>
	/// Network_Add_Building_Place_Complete
	/// </summary>
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Add_Building_Place_Complete (object networkResponseData)
	{
		BGCommandResponse commandResponse = networkResponseData as BGCommandResponse;
		if (commandResponse.isDone)
		{
			// A confirmed first placement adds one to the building achievement for this building
			// ID. A failed one opens the connection-lost window.
			AchievementHandler.get.Buildings (data.ID, 1);
		} else
		{
			UIConnectionLost.get.UI_DoVisible ();
		}
	}
	
	/// <summary>
	/// Network_Building_Place_Complete
	/// </summary>
	/// <param name="networkResponseData">Network response data.</param>
	public void Network_Building_Place_Complete (object networkResponseData)
	{
	}
	
	public void Building_Build ()
	{
	}
	
	public void Building_SetCollision ()
	{
		// The saved collision vectors are converted to Unity vectors and turned into a polygon
		// collider on buildingRoot.
		polygonCollider = GOM.CreatePolygonCollider (buildingRoot, GOM.SerializableVectorToVector (data.BuildingCollisionVectors));
	}
	
	/// <summary>
	/// Building_GetCollision
	/// </summary>
	public void Building_GetCollision ()
	{
	}
	
	/// <param name="isEnabled">If set to <c>true</c> is enabled.</param>
	public void Building_Collision_Enabled (bool isEnabled)
	{
		// Needs Building_SetCollision to have created the collider first.
		polygonCollider.enabled = isEnabled;
	}
	
	/// <summary>
	/// Building_SnapToGrid
	/// </summary>
	/// <param name="targetPosition">Target position.</param>
	public void Building_SnapToGrid (Vector3 targetPosition)
	{
		// The dragged point goes to a cell and back, so the building lands on that cell's position
		// for its shape. This sets the local position, while Building_SetPosition sets the world
		// position.
		CellVector newCellPosition = CellHandler.get.WorldPositionToCellVector (targetPosition);
		GetBuildingLocalPosition = CellHandler.get.CellVectorToWorldPosition (newCellPosition, Shape);
	}
	
	/// <summary>
	/// Building_ResetPosition
	/// </summary>
	public void Building_ResetPosition ()
	{
		// Moves the object back to the saved Position.
		Building_SetPosition (Position);
	}
	
	/// <summary>
	/// Building_SetPosition
	/// </summary>
	/// <param name="cellPosition">Cell position.</param>
	public void Building_SetPosition (CellVector cellPosition)
	{
		// Depth is set after the move because it is derived from the snapped position.
		GetBuildingWorldPosition = CellHandler.get.CellVectorToWorldPosition (cellPosition, Shape);
		GI_Object_SetDepth ();
	}
	
	/// <summary>
	/// Network_Building_Construction_Init
	/// </summary>
	public void Network_Building_Construction_Init ()
	{
	}

	public void Network_Building_Construction_Init_Complete ()
	{
		Building_Construction ();
	}

	public void Building_Construction ()
	{
		// A null state means a new building, so construction starts now. An in-progress building
		// resumes from its saved start. A ready one goes straight to Building_Construction_Ready.
		// Any other state only marks the building as built.
		if (Building_State == TypesData.STATE_IN_PROGRESS || Building_State == null)
		{
			GI_Animation_Play (currentGameObjectType.work);
			Worked = true;
			
			if (Building_State == null)
			{
				// Only a new building takes the current time. A resumed one keeps its saved
				// StartTime, so its time keeps counting from the original start.
				data.TimeAction.StartTime = DateTime.Now;
			}
			
			Building_State = TypesData.STATE_IN_PROGRESS;

			TimeAction timeAction = new TimeAction ("BUILD", data.TimeAction.DurationInSeconds, data.TimeAction.StartTime, string.Empty);

			buildingTimeAction = timeAction;
			
			// GI_Object_Load replaces buildingObject, so the work animation is started again on
			// the new object.
			GI_Object_Load (data.ConstructionIncompleteType);
			
			GI_Animation_Play (currentGameObjectType.work);
			
			// The timer is keyed by the building UID and calls Building_Construction_Ready when it
			// ends. A completion notification is queued for the same TimeAction.
			TimeActionHandler.get.TimeAction_Add (data.UID, timeAction, null, Building_Construction_Ready, Building_Construction_Update, TypesData.TIME_ACTION_TYPE_BUILDING);
			
			BGNotificationPooler.get.AddMultipleNotification (data.Name, BGNotificationPooler.NotificationEvent.BUILDING_COMPLETED,timeAction);
		}
	    else if (Building_State == TypesData.STATE_READY)
		{
			Building_Construction_Ready (null);	
		}
	    else
	    {
			Builded = true;	
		}
	}

	/// <param name="returnObject">Return object.</param>
	public void Building_Construction_Update(object returnObject)
	{		
	}
	
	/// <param name="returnObject">Return object.</param>
	public void Building_Construction_Ready(object returnObject)
	{
		// Construction time is up. The work animation stops, the state becomes ready and the
		// finished look loads. Builded becomes true, so the next click runs OnClick's ready
		// branch.
		GI_Animation_Stop (currentGameObjectType.work);
		Building_State = TypesData.STATE_READY;
		GI_Object_Load(data.ConstructionCompleteType);

		Builded = true;
		Worked = false;
	}
	
	public void Building_Construction_Complete()
	{       
		// Runs when the done animation started by OnClick returns. GameLogic is told, the state
		// becomes built and the normal building look loads.
		GameLogic.get.Update_Building_OnMap_ConstructedComplete_Open (data.ID, data.UID);
		
		Building_State = TypesData.STATE_BUILT;
		
		GI_Object_Load (data.BuildingType);
		
		Builded = true;
	}
	
	/// <param name="networkResponseData">Network response data.</param>
	public void Building_Construction_Builded_Complete(object networkResponseData)
	{
		// The server reply to the map check adds the building's XP at its position.
		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, data.ExperienceData.AddedExperienceForBuy, this.transform.position, false);
	}
	
	/// <value><c>true</c> if get resource remove; otherwise, <c>false</c>.</value>
	public bool Resource_Remove
	{
		get
		{
			// Only checks whether the gold price can be paid and logs the price. The gold itself
			// is taken in Build_It.
			bool ready = false;
			
			int goldPrice = BuildingHandler.get.data.GetBuildingCurrentGoldPrice(data);
			Log.get.Set("BuildingGoldPrice -> " + goldPrice);
			ready = ResourceHandler.get.data.GoldCheckPrice(goldPrice);
			
			return ready;
		}
	}
	
	/// <param name="destroy">If set to <c>true</c> destroy.</param>
	public void BuildOrDestroy(bool destroy)
	{
		// Callback from the not-enough-gold popup. True destroys the building that was never
		// bought; false tries Build_It again.
		if (destroy)
		{
			GI_Destroy();
		} else
		{
			Build_It();
		}
	}
	
	#endregion

	#region GameInstance

	/// <summary>
	/// GI_Init
	/// </summary>
	public void GI_Init()
	{
		if (data != null)
		{
			// A saved slot count of 0 becomes 2.
			if (data.SlotsCount == 0)
			{
				data.SlotsCount = 2;
			}
		}

		// The production list, the ready sprites and the ready dictionary are always created fresh
		// here, so anything they held before is dropped.
		buildingRoot = gameObject;
		inventoriesInProduction = new List<InventoryData>();
		inventoryInReadyObjects = new List<GameObject>();
		inventoryInReady = new Dictionary<string, InventoryData>();
		
		// The two child holders are placed at local zero with unit scale.
		buildingObjectParent = GOM.CreateObjectLocal(gameObject, UnityEngine.Vector3.zero, UnityEngine.Vector3.one, GameObjectHandler.get.buildingObjectParent);
		
		buildingInventoryObjectsParent = GOM.CreateObjectLocal(gameObject, UnityEngine.Vector3.zero, UnityEngine.Vector3.one, GameObjectHandler.get.buildingObjectInventoryParent);
		
		//BuildingGameObject
		GI_Object_Load(data.BuildingType);
		// The collider and the saved position are set after the building object loads.
		Building_SetCollision();
		Building_ResetPosition();

		// Walks the shape and replaces the pick when a cell has a larger x or a larger y than the
		// current pick. For (0,0),(1,0),(0,1): (1,0) replaces (0,0) on x, then (0,1) replaces it
		// on y, so topCell is (0,1). An empty shape throws at Shape[0].
		CellVector topCellLocal = Shape[0];

		foreach (CellVector eachShape in Shape)
		{
			if (eachShape.x > topCellLocal.x)
			{
				topCellLocal = eachShape;
			}			

			if (eachShape.y > topCellLocal.y)
			{
				topCellLocal = eachShape;
			}			
		}

		topCell = topCellLocal;
	}
	
	/// <summary>
	/// GI_Object_Load
	/// </summary>
	/// <param name="objectType">Game object type.</param>
	public void GI_Object_Load(GameObjectType objectType)
	{
		//Remove old gameobject
		if (buildingObject!=null)
		{
			// The old object is removed from AnimationHandler before it is destroyed.
			GI_Animation_Remove();
			Destroy(buildingObject);
		}
		
		currentGameObjectType = objectType;

		//new GameObject
		buildingObject = GOM.InstantiatePoolObjectLocal(buildingObjectParent, objectType.Vector, objectType.ScaleVector, objectType.objectName);

		// Order matters. The view tool must exist before the depth is set, and the animation
		// registration comes last.
		GI_Init_ViewTool();
		
		GI_Object_SetDepth();

		GI_Animation_Init();
	}
	
	public void GI_Init_ViewTool ()
	{
		// A new ViewTool is added to each newly loaded building object.
		buildingObjectViewTool = buildingObject.AddComponent<ViewTool> ();
	}
	
	/// <summary>
	/// GI_Object_SetDepth
	/// </summary>
	public void GI_Object_SetDepth()
	{
		// The inventory view tool draws one above the building.
		int depthByPosition = GetDepthByPosition;
		buildingObjectViewTool.SetDepth(depthByPosition);

		if (buildingInventoryObjectViewTool != null)
		{
			buildingInventoryObjectViewTool.SetDepth(depthByPosition + 1);
		}
	}
	
	/// <param name="buildingColor">Building color.</param>
	public void GI_Object_SetColor(Color buildingColor)
	{
		buildingObjectViewTool.SetColor(buildingColor);

		if (buildingInventoryObjectViewTool != null)
		{
			buildingInventoryObjectViewTool.SetColor(buildingColor);
		}
	}
	
	public void SetColor_Blink_Start ()
	{
		buildingObjectViewTool.SetColor_Blink_Start ();

		if (buildingInventoryObjectViewTool != null)
		{
			buildingInventoryObjectViewTool.SetColor_Blink_Start();
		}
	}
	
	public void SetColor_Blink_Stop ()
	{
		buildingObjectViewTool.SetColor_Blink_Stop ();

		if (buildingInventoryObjectViewTool != null)
		{
			buildingInventoryObjectViewTool.SetColor_Blink_Stop();
		}
	}
	
	/// <summary>
	/// GI_Destroy
	/// </summary>
	public void GI_Destroy()
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Inventories the state of the update.
	/// </summary>
	/// <param name="inventoryItem">Inventory item.</param>
	/// <param name="inventoryState">Inventory state.</param>
	public void GI_Inventory_UpdateState(InventoryData inventoryItem, string inventoryState)
	{
		// Stores the state only when it differs from the last one.
		if (inventoryState != inventoryLastState)
		{
			inventoryLastState = inventoryState;
		}
	}
	
	public void RearrangePosition()
	{
		// Stacks ready goods in groups of three. a is the 1-based index and (a - 1) / 3 is the
		// layer. For a = 1 the item sits at (0,0), for a = 2 at (20,5) and for a = 3 at (-20,6).
		// a = 4 starts layer 1 at (10,20) with scale 0.9 * 0.55 = 0.495. Each layer shifts by
		// (+10,+20) and shrinks by a factor of 0.9.
		for (int i = 0; i < inventoryInReadyObjects.Count; i++)
		{
			int a = i + 1;
			Vector3 localPosition;
			int numberOfLayers = (a - 1) / 3;
			    
			if (a % 3 == 1)
			{
				localPosition = new Vector3(0 + numberOfLayers * 10, numberOfLayers * 20, 0);
			} else if (a % 3 == 2)
			{
				localPosition = new Vector3(20 + numberOfLayers * 10, 5 + numberOfLayers * 20, 0);
			} else
			{
				localPosition = new Vector3(-20 + numberOfLayers * 10, 6 + numberOfLayers * 20, 0);
			}
			    
			inventoryInReadyObjects[i].transform.localScale = new Vector3(Mathf.Pow(0.9f, numberOfLayers) * 0.55f, Mathf.Pow(0.9f, numberOfLayers) * 0.55f, 0.55f);
			inventoryInReadyObjects[i].transform.localPosition = localPosition;
			SpriteRenderer sr = inventoryInReadyObjects[i].GetComponent<SpriteRenderer>();
			
			// Sorting order is 31000 − 2a, so a = 1 gives 30998 and a = 2 gives 30996. Front items
			// draw above later ones, and the gap of 2 leaves order − 1 free for the glow and the
			// particle.
			sr.sortingOrder = 31000 - (a * 2);
		}
	}
	
	/// <param name="inventoryItem">Inventory item.</param>
	public void GI_Inventory_ObjectLoad(InventoryData inventoryItem)
	{
		// Uses the same layout as RearrangePosition for the next free slot. With four items
		// already shown, a = 5 is in layer 1 with 5 % 3 = 2, so it goes to (30, 25) with scale
		// 0.495.
		int a = inventoryInReadyObjects.Count + 1;
		Vector3 localPosition; 
		int numberOfLayers = (a - 1) / 3;
		
		if (a % 3 == 1)
		{
			localPosition = new Vector3(0 + numberOfLayers * 10, numberOfLayers * 20, 0);
		} else if (a % 3 == 2)
		{
			localPosition = new Vector3(20 + numberOfLayers * 10, 5 + numberOfLayers * 20, 0);
		} else
		{
			localPosition = new Vector3(-20 + numberOfLayers * 10, 6 + numberOfLayers * 20, 0);
		}
		
		// The pool prefab is given its sprite, material and order, then copied. The copy is named
		// by the item UID and placed under the inventory holder.
		GameObject newInventoryReadyObject = ObjectPoolHandler.get.GetPrefab ("emptySpriteObject");

		SpriteRenderer newInventoryReadyObjectSR = newInventoryReadyObject.transform.GetOrAddComponent<SpriteRenderer> ();
		newInventoryReadyObjectSR.sprite = ObjectPoolHandler.get.GetSprite(inventoryItem.InventoryType[0].objectName);
		
		newInventoryReadyObjectSR.sharedMaterial = GOM.MaterialBySpriteName(newInventoryReadyObjectSR.sprite);
		newInventoryReadyObjectSR.sortingOrder = 31000 - (a * 2);
		
		GameObject inventoryReadyObject = GameObject.Instantiate(newInventoryReadyObject);
		// Inventory_Remove relies on this name to find the item's data in inventoryInReady.
		inventoryReadyObject.name = inventoryItem.UID;
		inventoryReadyObject.transform.parent = buildingInventoryObjectsParent.transform;
		inventoryReadyObject.transform.localScale = new Vector3(Mathf.Pow(0.9f, numberOfLayers) * 0.55f, Mathf.Pow(0.9f, numberOfLayers) * 0.55f, 0.55f);
		inventoryReadyObject.transform.localPosition = localPosition;
		
		
		inventoryInReadyObjects.Add (inventoryReadyObject);

		// The glow is built only with the first ready item. Later items reuse it, and
		// Inventory_Remove moves it to the new front item.
		if (inventoryReadyGlowObject == null)
		{
			GameObject emptyGlowObject = ObjectPoolHandler.get.GetPrefab ("emptyGlowObject");
			SpriteRenderer emptyGlowObjectSR = emptyGlowObject.transform.GetOrAddComponent<SpriteRenderer> ();
			emptyGlowObjectSR.sprite = ObjectPoolHandler.get.GetSprite("vfx_icon_item_glow");
			
			Material mat = (Material)Resources.Load("Sprites/Atlases/atlas_others/atlas_others_mat", typeof(Material));
			
			emptyGlowObjectSR.sharedMaterial = mat;
			emptyGlowObjectSR.sortingOrder = newInventoryReadyObjectSR.sortingOrder - 1;
			
			// The tween target is a copy of the glow color with alpha 0, and the endless yoyo
			// fades the glow out and back in every second.
			Color currentSpriteColor = emptyGlowObjectSR.color;
			currentSpriteColor.a = 0;
			
			inventoryReadyGlowObject = GameObject.Instantiate (emptyGlowObject);
			
			inventoryReadyGlowObject.transform.parent = inventoryReadyObject.transform;
			inventoryReadyGlowObject.transform.localScale = new Vector3 (1.25f, 1.25f, 1f);
			inventoryReadyGlowObject.transform.localPosition = Vector3.zero;
			SpriteRenderer sr = inventoryReadyGlowObject.transform.GetOrAddComponent<SpriteRenderer> ();
			
			HOTween.To (sr, 1, new TweenParms()
				.Prop ("color", currentSpriteColor)
				.Loops (-1, LoopType.Yoyo)
			);

			inventoryReadyGlowObject.transform.parent = inventoryReadyObject.transform;
			inventoryReadyGlowObject.transform.localScale = new Vector3 (1.25f, 1.25f, 1f);
			inventoryReadyGlowObject.transform.localPosition = Vector3.zero;
			inventoryReadyGlowObject.GetComponent<SpriteRenderer> ().sortingOrder = newInventoryReadyObjectSR.sortingOrder - 1;
			
			// Here the shake only starts on the first ready item. GI_Inventory_Shake and
			// Inventory_Remove restart it on the front item later.
			GI_Inventory_ShakeEffect (inventoryReadyObject);
		}
	}

    private void GI_Inventory_Shake()
	{
        // Stops a pending pause coroutine by name, then restarts the shake on the front item if
        // there is one.
        StopCoroutine("GI_Inventory_ShakeStepCouroutine");
		
        if (inventoryInReadyObjects.Count > 0)
        {
            GameObject inventoryGameObject = inventoryInReadyObjects[0];
			GI_Inventory_ShakeEffect(inventoryGameObject);
        }
	}
	
	/// <summary>
	/// The single active shake tween. GI_Inventory_ShakeEffect kills the old one before making a
	/// new one, and OnDrag kills it and sets it to null.
	/// </summary>
	private volatile Tweener shakeTweener;
	
	public void GI_Inventory_ShakeEffect(GameObject inventoryGameObject)
	{
        if (shakeTweener != null)
        {
            shakeTweener.Kill();	
        }

		// The item rises 30 units over 0.3 s and comes back, looping forever, after a random start
		// delay of 2 to 6 s.
		Vector3 shakePosition = inventoryGameObject.transform.position + new Vector3(0, 30, 0);
		float randomDelay = UnityEngine.Random.Range(2f, 6f);
		float randomEase = UnityEngine.Random.Range(2f, 4f);

        shakeTweener = HOTween.To(inventoryGameObject.transform, 0.3f,
                          new TweenParms()
                          .Prop("position", shakePosition)
                          .Loops(-1, LoopType.YoyoInverse)
                          .Ease(EaseType.EaseInSine)
                          .Delay(randomDelay)
						  .OnStepComplete(GI_Inventory_ShakeEffect_StepComplete));
	}
	
	void GI_Inventory_ShakeEffect_StepComplete()
	{
		// Each finished loop step starts the coroutine that pauses or re-eases the tween.
		StartCoroutine("GI_Inventory_ShakeStepCouroutine");
	}
	
	IEnumerator GI_Inventory_ShakeStepCouroutine()
	{
		// After the upward step the tween pauses for a random 3 to 6 s, then resumes with an
		// ease-in. On the way back the ease switches to a bounce, so the item lands with a bounce.
		if (shakeTweener != null && shakeTweener.target != null)
		{
            if (!shakeTweener.isLoopingBack)
            {
				shakeTweener.Pause();	
				float randomDelay = UnityEngine.Random.Range(3f, 6f);
				yield return new WaitForSeconds(randomDelay);
				
				// The tween may have been killed during the wait, for example by a drag, which also
				// clears the field. It is only resumed if it is still there and has content.
				if (shakeTweener != null && !shakeTweener.isEmpty)
				{
					shakeTweener.easeType = EaseType.EaseInSine;
					shakeTweener.Play();	
				}
			} else
            {
                if (shakeTweener != null && shakeTweener.target != null)
				{
					shakeTweener.easeType = EaseType.EaseOutBounce;
				}
			}
		}
	}
	
	#endregion

	#region GI System
	
	/// <summary>
	/// Gets the cell position.
	/// </summary>
	/// <value>The get cell position.</value>
	public CellVector GetCellPosition
	{
		// Read from the root transform's world position, so during a drag it follows the building,
		// not the saved Position.
		get { return  CellHandler.get.WorldPositionToCellVector(GetBuildingWorldPosition); }
	}
	
	/// <summary>
	/// Gets the world position.
	/// </summary>
	/// <value>The get world position.</value>
	public Vector3 GetWorldPosition
	{
		// World position of the current cell for this shape, which is the snapped position.
		get { return CellHandler.get.CellVectorToWorldPosition(GetCellPosition, Shape); }
	}

	/// <summary>
	/// Gets the building world position.
	/// </summary>
	/// <value>The get building world position.</value>
	public Vector3 GetBuildingWorldPosition
	{
		get { return buildingRoot.transform.position;}
		set { buildingRoot.transform.position = GOM.ZeroY(value); }
	}
	
	/// <summary>
	/// Gets the building local position.
	/// </summary>
	/// <value>The get building local position.</value>
	public Vector3 GetBuildingLocalPosition
	{
		get { return buildingRoot.transform.localPosition; }
		set { buildingRoot.transform.localPosition = GOM.ZeroY(value); }
	}

	/// <summary>
	/// Gets the depth by position.
	/// </summary>
	/// <value>The get depth by position.</value>
	public int GetDepthByPosition
	{
		// Depth is cellDepthMinusValue minus the snapped z. With 30000 and z = 120 the depth is
		// 29880, so a larger z draws further back.
		get { return CellHandler.get.cellDepthMinusValue - (int)GetWorldPosition.z;}
	}
	
	/// <summary>
	/// Gets the color by position.
	/// </summary>
	/// <value>The get color by position.</value>
	public Color GetColorByPosition
	{
		// White when the shape fits at the current cell, red when it does not.
		get { return CellHandler.get.CanObjectBePlacedAtPosition(data.BuildingCellShape, GetCellPosition) ? Color.white : Color.red; }
	}
	
	/// <summary>
	/// Gets or sets the state of the building_.
	/// </summary>
	/// <value>The state of the building_.</value>
	public string Building_State
	{
		// The building's state lives on its saved TimeAction, so it is saved with the data.
		get { return data.TimeAction.State; }
		set { data.TimeAction.State = value; }
	}
	
	/// <summary>
	/// Building_Common
	/// </summary>
	public void Building_Common ()
	{
		Network_Building_Construction_Init_Complete();
	}
	
	private void BG_Callback (object obj)
	{
	}
	
	/// <summary>
	/// Get_Do_Invert
	/// </summary>
	public void GI_Do_Invert()
	{
		// Mirrors the building with a 180° turn about Y, flips the flag and rewrites the cells,
		// then sends a command with the building UID. The reply is ignored.
		buildingRoot.transform.Rotate(0f, 180f, 0f, Space.Self);
		
		data.Invert = !data.Invert;
		normalizeCells();
		normalizeOffset();
		
		BGClientHandler.get.SetCommand (UserHandler.get.data.GetLogin, 10010008, data.UID, string.Empty, string.Empty, 0, 0);
		
		BGClientHandler.get.SendCommand (BG_Callback);
	}
	
	/// <summary>
	/// Get_Check_Invert
	/// </summary>
	public void GI_Check_Invert()
	{
		// On load, applies a saved inversion without flipping the flag or sending anything.
		if (data.Invert)
		{
			buildingRoot.transform.Rotate(0f, 180f, 0f, Space.Self);
			normalizeCells();
			normalizeOffset();
		}
	}

	public void normalizeCells()
	{
		// Only "Ice Cream Maker" changes its cells. Entries 4 and 5 become (0,1),(-1,1) when
		// inverted and (1,-1),(1,0) when not. The building leaves the grid before the change and
		// is added back after, so the grid matches the new shape. The shape needs at least six
		// entries.
		if (data.Name.Equals("Ice Cream Maker"))
		{
			if (data.Invert)
			{
				Building_Up();

				CellVector shape5 = data.BuildingCellShape [4];
				CellVector shape6 = data.BuildingCellShape [5];
                    
				shape5.x = 0;
				shape5.y = 1;
				shape6.x = -1;
				shape6.y = 1;

				data.BuildingCellShape [4] = shape5;
				data.BuildingCellShape [5] = shape6;
                    
				Building_Place();
			} else
			{
				Building_Up();
                    
                CellVector shape5 = data.BuildingCellShape [4];
                CellVector shape6 = data.BuildingCellShape [5];
                	
				shape5.x = 1;
				shape5.y = -1;
				shape6.x = 1;
				shape6.y = 0;
                    
				data.BuildingCellShape [4] = shape5;
				data.BuildingCellShape [5] = shape6;
                    
				Building_Place();
			}
		}
	}
	
	public void normalizeOffset()
	{
	}
	
	/// <summary>
	/// GI_Building_Stroke_Visible
	/// </summary>
	public void GI_Building_Stroke_Visible()
	{
		// The stroke is shown only as a grey tint.
		GI_Object_SetColor (Color.gray);
	}
	
	/// <summary>
	/// GI_Building_Stroke_Hide
	/// </summary>
	public void GI_Building_Stroke_Hide()
	{
		// Hiding the stroke sets the tint back to white.
		GI_Object_SetColor (Color.white);
	}
	
	#endregion
	
	#region GI_Animation
	
	/// <summary>
	/// GI_Animation_Init
	/// </summary>
	public void GI_Animation_Init()
	{
		// Registers the current building object with AnimationHandler. GI_Object_Load calls this
		// after every new object.
		AnimationHandler.get.Add(buildingObject);
	}
	
	/// <summary>
	/// GI_Animation_Remove
	/// </summary>
	public void GI_Animation_Remove()
	{
		AnimationHandler.get.Remove(buildingObject);
	}
	
	/// <summary>
	/// GI_Animation_Play
	/// </summary>
	/// <param name="animationName">Animation name.</param>
	public void GI_Animation_Play(string animationName)
	{
		// Empty or null names are skipped, so an animation missing from the type does nothing.
		if(string.IsNullOrEmpty(animationName))
		{
			return;
		}
		
		AnimationHandler.get.Play(buildingObject, animationName, 0f);
	}
	
	/// <summary>
	/// GI_Animation_Play_And_ReturnMethod
	/// </summary>
	/// <param name="animationName">Animation name.</param>
	/// <param name="returnMethod">Return method.</param>
	public void GI_Animation_Play_And_ReturnMethod(string animationName, System.Action returnMethod)
	{
		if(string.IsNullOrEmpty(animationName))
		{
			return;
		}
		
		// Hands returnMethod to the animation handler. OnClick passes
		// Building_Construction_Complete here with the done animation.
		AnimationHandler.get.Play(buildingObject, animationName, returnMethod);
	}
	
	/// <summary>
	/// GI_Animation_Play_And_ReturnAnimation
	/// </summary>
	/// <param name="animationName">Animation name.</param>
	/// <param name="returnAnimation">Return animation.</param>
	public void GI_Animation_Play_And_ReturnAnimation(string animationName, string returnAnimation)
	{
		if(string.IsNullOrEmpty(animationName))
		{
			return;
		}
		
		AnimationHandler.get.Play(buildingObject, animationName, returnAnimation);
	}

	/// <summary>
	/// GI_Animation_Stop
	/// </summary>
	/// <param name="animationName">Animation name.</param>
	public void GI_Animation_Stop(string animationName)
	{
		if(string.IsNullOrEmpty(animationName))
		{
			return;
		}
		
		AnimationHandler.get.Stop(buildingObject, animationName);
	}
	
	/// <summary>
	/// GI_Animation_Stop_LastAnimation
	/// </summary>
	public void GI_Animation_Stop_LastAnimation()
	{
		AnimationHandler.get.StopLast(buildingObject);
	}
	
	/// <summary>
	/// GI_Animation_Play_Idle
	/// </summary>
	public void GI_Animation_Play_Idle()
	{
		AnimationHandler.get.Play(buildingObject, currentGameObjectType.idle);
	}
	#endregion
	#endregion
}
