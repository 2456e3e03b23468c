/*
 * A singleton that owns the courier configurations and the single active courier, and spawns a new
 * courier when none exists and the level is at least 4. It also holds state the couriers share:
 * the getOut flag that decides how the next courier arrives, and lastOrder, the order whose
 * rewards are collected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterOrderCourierHandler : MonoBehaviour 
{
	public CharacterOrderCourierInit characterOrderCourierInit;
	public CharacterOrderCourierDataManager characterOrderCourierDataManager;
	
	public Dictionary<string, CharacterOrderCourierData> characterOrderCouriersData;

	[System.NonSerialized] public CharacterOrderCourier currentCharacterOrderCourier;
	public bool characterOrderCourierGetOut;
	
	public OrderTableType lastOrder;
	
	public GameObject coinAnimationPrefab;
	private Animation coinAnimation;
	private GameObject coinAnimationGameObject;
	
	#region Singleton

	public static CharacterOrderCourierHandler get { get { return Singleton<CharacterOrderCourierHandler>.Instance; } }
	
	#endregion

	/// <summary>
	/// Resets getOut before loading, so the first courier after initialization arrives without
	/// gold.
	/// </summary>
	public void Initialization()
	{
		characterOrderCourierGetOut = false;
		characterOrderCourierInit.Do_Load();
	}

	public void Character_Check()
	{
		if (LevelHandler.get.Level < 4) {
			return;
		}
		CharactersGoToPoint();
	}

	public void CharactersGoToPoint()
	{
		if(currentCharacterOrderCourier != null)
		{
			return;
		}
		
		StartCoroutine(CharactersGoToPoint_Coroutine());
	}
	
	/// <summary>
	/// Waits one frame, then spawns the configuration with ID "1". The dictionary indexer throws if
	/// that ID was not loaded.
	/// </summary>
	IEnumerator CharactersGoToPoint_Coroutine()
	{
		yield return null;
		
		CreateCharacter(characterOrderCouriersData["1"]);
	}

	/// <summary>
	/// Network_GetData is requested before GI_Init. If the response has already set STAND_WITH_GOLD
	/// by then, GI_Init keeps that state.
	/// </summary>
	public void CreateCharacter(CharacterOrderCourierData characterOrderCourierData)
	{
		GameObject characterOrderCourierGameObject = GOM.CreateObjectWorld(GameObjectHandler.get.characterCourierObjectsParent, Vector3.zero, Vector3.one, "CharacterNeighbor");

		CharacterOrderCourier characterOrderCourier = characterOrderCourierGameObject.AddComponent<CharacterOrderCourier>();
		characterOrderCourier.data = characterOrderCourierData;

		currentCharacterOrderCourier = characterOrderCourier;
		
		currentCharacterOrderCourier.Network_GetData();
		currentCharacterOrderCourier.GI_Init();
	}
	
	/// <summary>
	/// The coin effect is instantiated once, as a child of the first object passed in at a fixed
	/// local offset, and is replayed on later calls.
	/// </summary>
	public void CoinVFXAnimation(GameObject gameObject)
	{
		if(coinAnimationGameObject == null)
		{
			coinAnimationGameObject = GOM.InstantiateObjectLocal(coinAnimationPrefab,
				gameObject,
				new Vector3(137, 63, 0),
				Vector3.one,
				"coinAnimation");
		}
		
		if(coinAnimation ==  null)
		{
			coinAnimation = coinAnimationGameObject.GetComponent<Animation>();
		}
		coinAnimation.Play();
	}
}
