using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;

/// <summary>
/// A neighbour on the map who wants to buy goods. They walk in along their waypoints and wait; a
/// tap opens the trade window (UICharacterNeighbor), whose answers come back as DoYes, DoNo and
/// DoWait. After a sale or a refusal they walk out and are gone.
/// </summary>
public class CharacterNeighbor : MonoBehaviour
{
	private const string STATE_NONE = "NONE";
	private const string STATE_MOVE_TO = "MOVE_TO";
	private const string STATE_STAND = "STAND";
	private const string STATE_MOVE_OUT = "MOVE_OUT";

	public CharacterNeighborData data;

	public string characterState = STATE_NONE;

	/// <summary>
	/// Set once the goods are sold, so a second Yes cannot sell them twice.
	/// </summary>
	public bool dealDone;

	private GameObject characterRoot;
	private GameObject characterObject;
	private ViewTool characterObjectViewTool;
	private string characterMoveAnimationID;

	#region Init

	public void GI_Init()
	{
		characterRoot = gameObject;
		characterMoveAnimationID = GOM.RandomString();

		GI_Object_Load(data.CharacterObjectType);
		Character_SetCollision();
		Character_State_Handle();
	}

	public void GI_Object_Load(GameObjectType objectType)
	{
		characterObject = GOM.InstantiatePoolObjectWorld(characterRoot, objectType.Vector, objectType.ScaleVector != Vector3.zero ? objectType.ScaleVector : Vector3.one, objectType.objectName);

		characterObjectViewTool = characterObject.AddComponent<ViewTool>();
		characterObjectViewTool.Initialization(false, 0);
		GI_Object_SetDepth();

		AnimationHandler.get.Add(characterObject);
	}

	public void Character_SetCollision()
	{
		if (data.CharacterCollisionVectors != null && data.CharacterCollisionVectors.Count > 2)
		{
			GOM.CreateAndAddPolygonCollider(characterRoot, GOM.SerializableVectorToVector(data.CharacterCollisionVectors));
		}
	}

	public void GI_Object_SetDepth()
	{
		characterObjectViewTool.SetDepth(GetDepthByPosition);
	}

	#endregion

	#region Input

	/// <summary>
	/// A neighbour who is waiting opens the trade window; one who is walking ignores the tap.
	/// </summary>
	public void OnClick()
	{
		if (characterState == STATE_STAND)
		{
			UICharacterNeighbor.get.UI_DoVisible();
		}
	}

	public void OnPress(bool pressed)
	{
		characterObjectViewTool.SetColor(pressed ? Color.gray : Color.white);
	}

	#endregion

	#region State

	/// <summary>
	/// Moves the neighbour on: one who has not come yet walks in, one who waits walks out (the
	/// tutorial sends a neighbour away this way). A neighbour on the way is left alone.
	/// </summary>
	public void Character_State_Handle()
	{
		if (characterState == STATE_NONE)
		{
			Character_Move_To();
		}
		else if (characterState == STATE_STAND)
		{
			Character_Move_Out();
		}
	}

	private void Character_Move_To()
	{
		characterState = STATE_MOVE_TO;

		Vector3[] waypoints = GOM.SerializableVectorToVector3(data.CharacterLocalMoveToWaypoints);
		if (waypoints.Length < 2)
		{
			if (waypoints.Length == 1)
			{
				characterRoot.transform.localPosition = waypoints[0];
			}
			Character_Move_To_Complete();
			return;
		}

		GI_Animation_Play(data.CharacterObjectType.walk);
		Character_Move(waypoints, data.CharacterLocalMoveToTime, Character_Move_To_Complete);
	}

	/// <summary>
	/// The neighbour has arrived and waits for the player. The tutorial hears of the arrival
	/// (a step waiting for this neighbour points its arrow at them).
	/// </summary>
	private void Character_Move_To_Complete()
	{
		Vector3[] waypoints = GOM.SerializableVectorToVector3(data.CharacterLocalMoveToWaypoints);
		if (waypoints.Length > 0)
		{
			characterRoot.transform.localPosition = waypoints[waypoints.Length - 1];
		}

		characterState = STATE_STAND;
		GI_Object_SetDepth();
		GI_Animation_Play(data.CharacterObjectType.base_idle);

		TutorialHandler.get.Check_Character_Move_To_Complete(data.ID, data.UID);
	}

	private void Character_Move_Out()
	{
		characterState = STATE_MOVE_OUT;

		Vector3[] waypoints = GOM.SerializableVectorToVector3(data.CharacterLocalMoveOutWaypoints);
		if (waypoints.Length < 2)
		{
			Character_Move_Out_Complete();
			return;
		}

		GI_Animation_Play(data.CharacterObjectType.walk);
		Character_Move(waypoints, data.CharacterLocalMoveOutTime, Character_Move_Out_Complete);
	}

	private void Character_Move_Out_Complete()
	{
		GOM.KillAnimationsByID(characterMoveAnimationID);
		CharacterNeighborHandler.get.Character_Out(this);
		Destroy(gameObject);
	}

	/// <summary>
	/// Walks the path from its first point to its last in the given seconds, keeping the depth in
	/// step with the ground position.
	/// </summary>
	private void Character_Move(Vector3[] waypoints, float moveTime, TweenDelegate.TweenCallback onComplete)
	{
		GOM.KillAnimationsByID(characterMoveAnimationID);
		characterRoot.transform.localPosition = waypoints[0];

		HOTween.To(characterRoot.transform, Mathf.Max(0.1f, moveTime),
			new TweenParms().Prop("localPosition", new PlugVector3Path(waypoints, PathType.Curved))
			.Id(characterMoveAnimationID)
			.Ease(EaseType.Linear)
			.OnUpdate(GI_Object_SetDepth)
			.OnComplete(onComplete));
	}

	#endregion

	#region Answers

	/// <summary>
	/// The sale: the goods leave the player's stock and fly to the neighbour, the gold flies to the
	/// coin display and is added, the server and the tutorial are told, and the neighbour leaves.
	/// The trade window has made sure the goods are there; if they are not, nothing happens.
	/// </summary>
	public void DoYes()
	{
		if (dealDone)
		{
			return;
		}

		InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(data.InventoryID);
		if (inventoryData == null || !InventoryHandler.get.data.RemoveInventory(inventoryData, data.InventoryCount))
		{
			return;
		}

		dealDone = true;

		UIAnimation.get.MoveItemToObject(data.InventoryID, transform);
		UIResource.get.UI_Resource_Add(TypesData.TYPE_RESOURCE_GOLD, data.InventoryPriceGold, transform.position, false);

		BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10190001, data.UID, data.InventoryID, string.Empty, data.InventoryCount, data.InventoryPriceGold);
		BGClientHandler.get.SendCommand(Network_DoYes_Complete);

		TutorialHandler.get.Check_Neighbor_Buy(data.ID, data.UID, data.InventoryID, string.Empty, data.InventoryCount);

		Character_State_Handle();
	}

	public void Network_DoYes_Complete(object networkResponseData)
	{
		BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
		if (response == null || !response.isDone)
		{
			UIConnectionLost.get.UI_DoVisible();
		}
	}

	/// <summary>
	/// No sale: the neighbour leaves.
	/// </summary>
	public void DoNo()
	{
		Character_State_Handle();
	}

	/// <summary>
	/// The player asks for time: the neighbour keeps waiting with the same offer.
	/// </summary>
	public void DoWait()
	{
		GI_Animation_Play(data.CharacterObjectType.idle);
	}

	#endregion

	#region Other

	public void GI_Animation_Play(string animationName)
	{
		if (!string.IsNullOrEmpty(animationName))
		{
			AnimationHandler.get.Play(characterObject, animationName);
		}
	}

	/// <summary>
	/// Hides the neighbour (zero scale) while a friend's map is shown; the walk goes on unseen.
	/// </summary>
	public void CharacterEnabled(bool isEnabled)
	{
		transform.localScale = isEnabled ? Vector3.one : Vector3.zero;
	}

	public CellVector GetCellPosition { get { return CellHandler.get.WorldPositionToCellVector(transform.position); } }

	public int GetDepthByPosition { get { return CellHandler.get.cellDepthMinusValue - (int)transform.position.z; } }

	#endregion
}
