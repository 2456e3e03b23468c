/*
 * Drives one order courier through a string-valued state machine: it walks in along configured
 * waypoints, waits for the player to open the orders panel, takes the delivered goods and walks
 * out, and a later courier can arrive carrying gold that the player clicks to collect rewards.
 * Character_State_Handle reads characterState, acts, and sets the next state. Tween completions,
 * animation callbacks and clicks all re-enter it, so every transition passes through that one
 * method. The handler singleton's characterOrderCourierGetOut flag is set when a courier leaves,
 * and it decides whether an arriving courier stands empty-handed or with gold. The handler's
 * lastOrder carries the order from DoYes or Network_UpdateData to the gold collection.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

public class CharacterOrderCourier : MonoBehaviour
{
	public CharacterOrderCourierData data;
	public GameObject characterRoot;
	public GameObject characterObject;
	public GameObject characterObjectParent;
	public ViewTool CharacterObjectViewTool;
	
	public CellVector lastPlacedPosition;
	
	public float PressedTime;
	
	public bool Placed;
	public bool Moving;
	public bool HasAddInventory;
	
	public GameObjectType characterCurrentObjectType;

	public string characterState;
	public string characterMoveAnimationID;

	public System.Action onClickAction;

	public bool doYes;
	public bool doNo;
	public bool doWait;
	
	Animator anim;
	
	/// <summary>
	/// Trigger names are hashed once, when the component is built, so SetTrigger calls use the int
	/// overload. These Animator triggers are separate from the AnimationHandler clip names that the
	/// other GI_Animation methods play.
	/// </summary>
	int work = Animator.StringToHash("work");
	int idle = Animator.StringToHash("idle");
	int base_idle = Animator.StringToHash("base_idle");
	int gold_idle = Animator.StringToHash("gold_idle");
	int run = Animator.StringToHash("run");
	
	#region Action's
	
	public void Initialization()
	{
	}
	
	/// <summary>
	/// Clicks are ignored in every state except the two standing ones. An empty-handed courier
	/// opens the orders panel through onClickAction, which GI_Init sets. A courier holding gold
	/// runs the collection branch of the state machine.
	/// </summary>
	public void OnClick()
	{
		if(characterState == TypesData.CHARACTER_COURIER_STATE_STAND)
		{
			onClickAction();
		}
		else if(characterState == TypesData.CHARACTER_COURIER_STATE_STAND_WITH_GOLD)
		{
			Character_State_Handle();
		}
	}

	/// <summary>
	/// Tints the courier gray while it is held and back to white on release, through the ViewTool,
	/// so GI_Init must have run first.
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
	/// Records when the drag started and the cell it started from; OnDrag measures hold time
	/// against PressedTime.
	/// </summary>
	public void OnDragStart()
	{
		PressedTime = RealTime.time;
		lastPlacedPosition = GetCellPosition;
	}
	
	/// <summary>
	/// When Moving is false, a drag held for at least one second hands control to the camera by
	/// setting onDraggedFromObject. When Moving is true, the courier is tinted with
	/// GetColorByPosition and moved to the world point that ScreenToWorldPoint gives for delta.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
		if(!Moving)
		{
			if(PressedTime + 0.25f <= RealTime.time)
			{
			}

			if(PressedTime + 1.0f <= RealTime.time)
			{
				CameraHandler.get.onDraggedFromObject = true;
			}
		}
		else
		{
			GI_Object_SetColor(GetColorByPosition);
			GetWorldPosition = CameraHandler.get.mainCamera.ScreenToWorldPoint(delta);
		}
	}

	public void OnDragEnd()
	{
		if(Moving)
		{
			Moving = false;
		}
	}

	public void Inventory_Add(InventoryData inventoryItem)
	{
		if(!HasAddInventory)
		{
			HasAddInventory = true;
		}
	}

	public void Character_SetCollision()
	{
		GOM.CreateAndAddPolygonCollider(characterRoot, GOM.SerializableVectorToVector(data.CharacterCollisionVectors));
	}

	public void Character_GetCollision()
	{

	}

	public void Character_ResetPosition()
	{
	}

	public void Character_SetPosition(CellVector cellPosition)
	{
	}

	public void Resource_Remove()
	{
		
	}
	#endregion
	#region General Init

	/// <summary>
	/// Must run after data is assigned, as CreateCharacter does. While no courier has left, the
	/// state becomes MOVE_TO_COMPLETE, so the courier appears at the end of its path without
	/// walking, unless Network_UpdateData has already set STAND_WITH_GOLD. Once a courier has left,
	/// the state starts at NONE so the new courier walks in.
	/// </summary>
	public void GI_Init()
	{
		onClickAction = UIOrders.get.UI_DoVisible;
		
		characterRoot = transform.gameObject;
		
		// CreateCharacter passes in the dictionary entry itself, so this overwrites that shared
		// entry's UID on every spawn.
		data.UID = Guid.NewGuid().ToString();
		
		if (!CharacterOrderCourierHandler.get.characterOrderCourierGetOut) {
			if(characterState != TypesData.CHARACTER_COURIER_STATE_STAND_WITH_GOLD)
				characterState = TypesData.CHARACTER_COURIER_STATE_MOVE_TO_COMPLETE;
		}
		else {
			characterState = TypesData.CHARACTER_COURIER_STATE_NONE;
		}
		
		// The order matters: the state handler plays animations on the object loaded here and
		// relies on the ViewTool and Animator set up during the load.
		GI_Object_Load(data.CharacterObjectType);
		Character_SetCollision();
		Character_State_Handle();
	}

	/// <summary>
	/// Instantiates the visual under the root and caches its Animator for trigger-based animations.
	/// It then attaches a ViewTool, which must exist before SetDepth or SetColor is called, and
	/// registers the object with AnimationHandler.
	/// </summary>
	public void GI_Object_Load(GameObjectType objectType)
	{
		characterCurrentObjectType = objectType;
		characterObject = GOM.InstantiatePoolObjectWorld(characterRoot, objectType.Vector, objectType.ScaleVector, objectType.objectName);
		anim = characterObject.GetComponent<Animator> ();

		GI_Init_ViewTool();
		GI_Object_SetDepth(19550);
		
		GI_Animation_Init();
	} 
	
	public void GI_Init_ViewTool()
	{
		CharacterObjectViewTool = characterObject.AddComponent<ViewTool>();
		CharacterObjectViewTool.Initialization(false, 0);
	}
	
	public void GI_Object_SetDepth()
	{
	}
	
	public void GI_Object_SetColor(Color CharacterColor)
	{
		CharacterObjectViewTool.SetColor(CharacterColor);
	}
	
	public void GI_Object_SetDepth(int CharcaterDepth)
	{
		CharacterObjectViewTool.SetDepth(CharcaterDepth);
	}

	public void GI_Destroy()
	{
		GI_Animation_Remove();
		Destroy(transform.gameObject);
	}

	public void GI_Inventory_UpdateState(InventoryData inventoryItem, string inventoryState)
	{
	}

	public void GI_Inventory_ObjectLoad(GameObjectType objectType)
	{
	}
	#endregion

	#region Getters and Setters

	/// <summary>
	/// The cell under the root's current world position, as converted by CellHandler.
	/// </summary>
	public CellVector GetCellPosition { get { return CellHandler.get.WorldPositionToCellVector(GetWorldPosition); } }
	
	public Vector3 GetWorldPosition
	{
		get
		{
			return characterRoot.transform.position;
		}
		set
		{
			characterRoot.transform.position = GOM.ZeroY(value);
		}
	}
	
	public Vector3 GetCharacterLocalPosition
	{
		get
		{
			return characterRoot.transform.localPosition;
		}
		set
		{
			characterRoot.transform.localPosition = GOM.ZeroY(value);
		}
	}
	
	/// <summary>
	/// A larger z gives a lower value. For example, with cellDepthMinusValue of 20000 and z of
	/// 12.7, the cast truncates z to 12 and the result is 19988.
	/// </summary>
	public int GetDepthByPosition { get { return CellHandler.get.cellDepthMinusValue - (int)GetWorldPosition.z; } }
	
	public Color GetColorByPosition
	{
		get
		{
			return Color.red;
		}
	}
	
	#endregion

	#region Character SetState

	/// <summary>
	/// Unity runs a started coroutine synchronously up to its first yield, and this one yields only
	/// at the end, so the state change is already visible when this returns.
	/// </summary>
	public void Character_State_Handle()
	{
		StartCoroutine(Character_State_Handle_Coroutine());	
	}

	IEnumerator Character_State_Handle_Coroutine()
	{
		// NONE only advances to MOVE_TO and re-enters at once.
		if(characterState == TypesData.CHARACTER_COURIER_STATE_NONE)
		{

			characterState = TypesData.CHARACTER_COURIER_STATE_MOVE_TO;
			Character_State_Handle();
		}
		else if(characterState == TypesData.CHARACTER_COURIER_STATE_MOVE_TO)
		{
			// Starts at the first move-to waypoint. The walk animation depends on whether a
			// courier has already left, meaning this one arrives carrying gold.
			characterRoot.transform.localPosition = GOM.SerializableVectorToVector3(data.CharacterLocalMoveToWaypoints)[0];

			if(!CharacterOrderCourierHandler.get.characterOrderCourierGetOut)
			{
				GI_Animation_Walk();
			}
			else
			{
				GI_Animation_Walk_With_Gold();
			}

			Character_Move(GOM.SerializableVectorToVector3(data.CharacterLocalMoveToWaypoints), data.CharacterLocalMoveToTime);

			// The state is set after the tween starts. When the walk ends,
			// Character_Move_OnComplete re-enters the handler, and this value decides what happens
			// then.
			characterState = TypesData.CHARACTER_COURIER_STATE_MOVE_TO_COMPLETE;
		}
		else if(characterState == TypesData.CHARACTER_COURIER_STATE_MOVE_TO_COMPLETE)
		{
			Vector3[] moveToWaypoints = GOM.SerializableVectorToVector3(data.CharacterLocalMoveToWaypoints);
			// Snaps to the final waypoint. This covers both the end of a walk and the spawn case
			// where GI_Init skips the walk.
			GetCharacterLocalPosition = moveToWaypoints[moveToWaypoints.Length - 1];
			
			if(!CharacterOrderCourierHandler.get.characterOrderCourierGetOut)
			{
				characterState = TypesData.CHARACTER_COURIER_STATE_STAND;
				Character_State_Handle();
			}
			else
			{
				// The gold courier waits here for a click. During the claim-order tutorial, an
				// arrow is shown 200 units above the current courier's cell.
				characterState = TypesData.CHARACTER_COURIER_STATE_STAND_WITH_GOLD;

				GI_Animation_Special_Idle_2();

				if(TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_CLAIM_ORDER)
				{
					TutorialGIArrow.get.GI_DoVisible_By_Addit_Value(CharacterOrderCourierHandler.get.currentCharacterOrderCourier.GetCellPosition, new Vector3(0, 200, 0));
				}
			}
		}
		else if(characterState == TypesData.CHARACTER_COURIER_STATE_STAND_WITH_GOLD)
		{
			// Collection branch, reached from OnClick or from GI_Init when the state was set
			// beforehand. It ends the claim-order tutorial and grants lastOrder's XP and gold. A
			// golden order grants that XP and gold a second time, plus a golden reward: rubies
			// when goldenType is "ruby", otherwise goldenCount items of the inventory entry with
			// that ID, shown flying to the barn bar.
			if(TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_CLAIM_ORDER)
			{
				TutorialHandler.get.Tutorial_Stop();
			}
			
			UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, CharacterOrderCourierHandler.get.lastOrder.itemAddXp, transform.position, false);
			UIResource.get.UI_Resource_Add(TypesData.TYPE_RESOURCE_GOLD, CharacterOrderCourierHandler.get.lastOrder.itemCoastGold, transform.position, false);
			
			if(CharacterOrderCourierHandler.get.lastOrder.isGolden)
			{
				UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, CharacterOrderCourierHandler.get.lastOrder.itemAddXp, transform.position, false);
				UIResource.get.UI_Resource_Add(TypesData.TYPE_RESOURCE_GOLD, CharacterOrderCourierHandler.get.lastOrder.itemCoastGold, transform.position, false);
				
				if(UIOrders.get.goldenType.Equals("ruby"))
				{
					UIResource.get.UI_Resource_Add(TypesData.TYPE_RESOURCE_RUBY, UIOrders.get.goldenCount, transform.position, true);
				}
				else
				{
					InventoryHandler.get.data.AddInventoryWithoutCheck(InventoryHandler.get.data.GetInventoryDataByID(UIOrders.get.goldenType), UIOrders.get.goldenCount);
					UIInventoryBar.get.DoVisible_ByType(TypesData.TYPE_INVENTORY_BARN);
					UIAnimation.get.MoveInventoryItemFromMysteryBox(InventoryHandler.get.data.GetInventoryDataByID(UIOrders.get.goldenType).InventoryType[0].objectName,
						transform.position,
						UIAnimation.get.mInventoryIconParent.transform.position,
						UIAnimation.get.mInventoryIconSiloScale,
						UIOrders.get.goldenCount,
						false);
				}
			}

			CharacterOrderCourierHandler.get.CoinVFXAnimation(gameObject);
			
			// lastOrder's UID is read for the server call before lastOrder is cleared on the next
			// line.
			BGClientHandler.get.OrderTableCollect(CharacterOrderCourierHandler.get.lastOrder.UID, UIOrders.get.Network_OrderTableCollect_Complete);

			CharacterOrderCourierHandler.get.lastOrder = null;

			// With the state back at STAND, a further click opens the orders panel instead of
			// collecting again.
			characterState = TypesData.CHARACTER_COURIER_STATE_STAND;
			Character_Stand();
		}
		else if(characterState == TypesData.CHARACTER_COURIER_STATE_STAND)
		{
			// Tells UIOrders that the courier has arrived, then starts the random idle.
			UIOrders.get.CharacterOrderCourierMoveToComplete();
			Character_Stand();
		}
		else if(characterState == TypesData.CHARACTER_COURIER_STATE_MOVE_OUT)
		{
			// Sets the flag that makes the next courier start at NONE and walk in with gold. The
			// depth rises from the 19550 set at load to 19850 for the walk out.
			UIOrders.get.CharacterOrderCourierMoveOut();
			CharacterOrderCourierHandler.get.characterOrderCourierGetOut = true;
			GI_Object_SetDepth(19850);
			
			GI_Animation_Walk();
			Character_Move(GOM.SerializableVectorToVector3(data.CharacterLocalMoveOutWaypoints), data.CharacterLocalMoveOutTime);

			characterState =  TypesData.CHARACTER_COURIER_STATE_MOVE_OUT_COMPLETE;
		}
		else if (characterState == TypesData.CHARACTER_COURIER_STATE_MOVE_OUT_WITH_GOODS)
		{
			// The same exit path as MOVE_OUT, entered from DoYes_Complete after the goods are
			// handed over, but without notifying UIOrders.
			CharacterOrderCourierHandler.get.characterOrderCourierGetOut = true;
			GI_Object_SetDepth(19850);
			
			GI_Animation_Walk_With_Goods();
			Character_Move(GOM.SerializableVectorToVector3(data.CharacterLocalMoveOutWaypoints), data.CharacterLocalMoveOutTime);
			
			characterState =  TypesData.CHARACTER_COURIER_STATE_MOVE_OUT_COMPLETE;
		}
		else if (characterState == TypesData.CHARACTER_COURIER_STATE_MOVE_OUT_COMPLETE)
		{
			// Reached when the exit tween completes.
			Character_Move_Out_Complete();
		}

		yield return null;
	}

	/// <summary>
	/// Snaps to the first point, then tweens localPosition along a curved path through every
	/// waypoint over characterMoveTime seconds, with linear easing. The tween's ID lets
	/// Character_Move_Stop kill it, and its completion re-enters the state handler. The array needs
	/// at least one point, or indexing [0] throws.
	/// </summary>
	public void Character_Move(Vector3[] characterLocalWaypoints, float characterMoveTime)
	{
		characterRoot.transform.localPosition = characterLocalWaypoints[0];
		
		HOTween.To(characterRoot.transform, characterMoveTime,
		           new TweenParms().Prop("localPosition", new PlugVector3Path(characterLocalWaypoints, PathType.Curved))
		           .Id(characterMoveAnimationID)
		           .OnComplete(Character_Move_OnComplete)
		           .Ease(EaseType.Linear)
		           .OnUpdate(Character_Move_OnUpdate));
	}

	public void Character_Move_OnUpdate()
	{
	}

	public void Character_Move_OnComplete()
	{
		Character_State_Handle();
	}

	public void Character_Move_Stop()
	{
		GOM.KillAnimationsByID(characterMoveAnimationID);
	}
	
	public void Character_Stand()
	{
		GI_Animation_Stand_Random();
	}

	/// <summary>
	/// Triggers a random idle only while the state is still STAND, so a courier that has moved on
	/// keeps its current animation.
	/// </summary>
	public void GI_Animation_Stand_Random()
	{
		if(characterState == TypesData.CHARACTER_COURIER_STATE_STAND)
		{
			GI_Animation_Idle_Random(GI_Animation_Stand_Random);
		}
	}

	/// <summary>
	/// The handler's current courier is cleared before Character_Check so the check can spawn the
	/// next courier, which it does a frame later through its coroutine. Then this courier is
	/// unregistered and destroyed.
	/// </summary>
	public void Character_Move_Out_Complete()
	{
		CharacterOrderCourierHandler.get.currentCharacterOrderCourier = null;
		CharacterOrderCourierHandler.get.Character_Check();
		GI_Animation_Remove();
		Destroy(transform.gameObject);
	}

	#endregion

	#region Animation

	public void GI_Animation_Init()
	{
		AnimationHandler.get.Add(characterObject);
	}
	
	public void GI_Animation_Remove()
	{
		AnimationHandler.get.Remove(characterObject);
	}
	
	public void GI_Animation_Eat()
	{
		AnimationHandler.get.Play(characterObject, characterCurrentObjectType.eating);
	}
	
	public void GI_Animation_Happy()
	{
		AnimationHandler.get.Play(characterObject, characterCurrentObjectType.happy);
	}
	
	public void GI_Animation_Idle()
	{
		AnimationHandler.get.Play(characterObject, characterCurrentObjectType.idle);
	}
	
	public void GI_Animation_Base_Idle()
	{
		AnimationHandler.get.Play(characterObject, characterCurrentObjectType.base_idle);
	}
	
	public void GI_Animation_Special_Idle_1()
	{
		AnimationHandler.get.Play(characterObject, characterCurrentObjectType.special_Idle_1);
	}
	
	/// <summary>
	/// The gold-holding idle and the gold walk use triggers on the cached Animator instead of
	/// AnimationHandler.
	/// </summary>
	public void GI_Animation_Special_Idle_2()
	{
		anim.SetTrigger(gold_idle);
	}
	
	public void GI_Animation_Walk()
	{
		AnimationHandler.get.Play(characterObject, characterCurrentObjectType.walk);
	}
	
	public void GI_Animation_Walk_With_Gold()
	{
		anim.SetTrigger(run);
	}
	
	public void GI_Animation_Get_Goods(Action returnMethod)
	{
		AnimationHandler.get.Play(characterObject, "work", returnMethod);
	}
	
	public void GI_Animation_Walk_With_Goods()
	{
	}
	
	/// <summary>
	/// Picks either the idle or the base_idle trigger hash at random through GOM.RandomInt.
	/// </summary>
	public void GI_Animation_Idle_Random(Action returnMethod)
	{
		anim.SetTrigger(GOM.RandomInt (new int[] { idle, base_idle }));
	}

	#endregion

	#region Buttons Action

	/// <summary>
	/// Accepts an order. It stores the order as lastOrder and hides the panel. For each index i, it
	/// removes itemNeedCount[i] of itemId[i] from inventory and flies that item to the courier, so
	/// itemNeedCount must be at least as long as itemId. Finally the work animation calls
	/// DoYes_Complete, and the server is told the order is done.
	/// </summary>
	public void DoYes(OrderTableType orders)
	{
		CharacterOrderCourierHandler.get.lastOrder = orders;
		UIOrders.get.UI_DoHide();

		for(int i = 0; i < orders.itemId.Count; i++)
		{
			string itemID = orders.itemId[i];
			Log.get.Set("inventoryID -> " + itemID);
			int itemCount = orders.itemNeedCount[i];
			InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(itemID);
			if(InventoryHandler.get.data.RemoveInventory(inventoryData, itemCount))
			{

			}

			UIAnimation.get.MoveItemToObject(itemID, transform);
		}
		
		UIOrders.get.goldenGA = orders.isGolden;
		
		characterState = TypesData.CHARACTER_COURIER_STATE_MOVE_OUT_WITH_GOODS;
		GI_Animation_Get_Goods(DoYes_Complete);
		BGClientHandler.get.OrderTableDone(orders.UID, UIOrders.get.Network_DoneComplete);
	}
	
	/// <summary>
	/// Records an order and reports it done to the server without touching inventory, animations or
	/// state.
	/// </summary>
	public void DoYesOnInit(OrderTableType orders)
	{
		CharacterOrderCourierHandler.get.lastOrder = orders;
		
		BGClientHandler.get.OrderTableDone(orders.UID, UIOrders.get.Network_DoneComplete);
	}
	
	/// <summary>
	/// The doYes flag lets only the first completion callback start the walk out. Nothing in this
	/// class clears the flag, so later calls do nothing.
	/// </summary>
	public void DoYes_Complete()
	{
		if(!doYes)
		{
			doYes = true;
			
			characterState = TypesData.CHARACTER_COURIER_STATE_MOVE_OUT_WITH_GOODS;
			
			Character_State_Handle();
		}
	}

	public void DoNo()
	{

	}

	public void DoWait()
	{

	}

	#endregion

	/// <summary>
	/// Hides the courier by scaling it to zero. The GameObject stays active, so its coroutines and
	/// tweens keep running.
	/// </summary>
	public void CharacterEnabled(bool isEnabled)
	{
		if(isEnabled)
		{
			characterRoot.transform.localScale = Vector3.one;
		}
		else
		{
			characterRoot.transform.localScale = Vector3.zero;
		}
	}
	
	#region Network
	
	/// <summary>
	/// Requests the order table; the response is handled in Network_UpdateData.
	/// </summary>
	public void Network_GetData()
	{
		BGClientHandler.get.GetOrderTable(Network_UpdateData);
	}

	public void Network_UpdateData(object networkResponseData)
	{
		BGOrderTable.BGOrderTableResponse orderTableResponse = networkResponseData as BGOrderTable.BGOrderTableResponse;

		// When an order is already done and the courier has not left, the courier waits with
		// its gold.
		int done = orderTableResponse.isDone.IndexOf(true);
		// Looks only at the first order flagged done; if none is true, IndexOf returns -1 and
		// nothing changes. XP, gold and ID come from the parallel response lists at that index.
		// isGolden is set only from level 6 and is left unset below that.
		if (!CharacterOrderCourierHandler.get.characterOrderCourierGetOut && done >= 0) {
			OrderTableType lastOrder = new OrderTableType ();
			lastOrder.itemAddXp = orderTableResponse.exp [done];
			lastOrder.itemCoastGold = orderTableResponse.gold [done];
			lastOrder.UID = orderTableResponse.id_obj [done];
			if (LevelHandler.get.Level >= 6) {
				lastOrder.isGolden = lastOrder.UID.Equals (orderTableResponse.itemGold.id_obj);
			}

			CharacterOrderCourierHandler.get.lastOrder = lastOrder;

			// Sets the gold idle and STAND_WITH_GOLD so that a later GI_Init keeps that state.
			GI_Animation_Special_Idle_2 ();
			characterState = TypesData.CHARACTER_COURIER_STATE_STAND_WITH_GOLD;
		}
	}
	
	#endregion
}
