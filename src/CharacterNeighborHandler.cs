using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Brings the neighbours who buy goods: now and then one of them comes asking for a few of an item
/// that the player's buildings make, and the tutorial brings its own neighbour with a fixed offer.
/// Only one neighbour is on the map at a time.
/// </summary>
public class CharacterNeighborHandler : MonoBehaviour
{
	#region Members
	/// <summary>
	/// The neighbours of the character file by ID.
	/// </summary>
	public Dictionary<string, CharacterNeighborData> charactersNeighborData;

	/// <summary>
	/// The neighbour on the map, or null. Not a scene reference: it is set only when one comes.
	/// </summary>
	[NonSerialized]
	public CharacterNeighbor currentCharacterNeighbor;

	/// <summary>
	/// Seconds between two visits, drawn between these bounds.
	/// </summary>
	public float visitTimeMin = 10f;
	public float visitTimeMax = 20f;

	/// <summary>
	/// Neighbours come on their own from this level on (the tutorial brings one earlier).
	/// </summary>
	public int visitRequireLevel = 3;

	private bool inited;
	#endregion

	public static CharacterNeighborHandler get { get { return Singleton<CharacterNeighborHandler>.Instance; } }

	/// <summary>
	/// Starts the visits once (on the first load of the player's map).
	/// </summary>
	public void Initialization()
	{
		if (inited)
		{
			return;
		}
		inited = true;

		StartCoroutine(Visit_Coroutine());
	}

	private IEnumerator Visit_Coroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(visitTimeMin, visitTimeMax));
			Character_Visit();
		}
	}

	/// <summary>
	/// A neighbour comes when none is here, the player is on their own map at the required level,
	/// no tutorial step runs, and the buildings make something to ask for.
	/// </summary>
	public void Character_Visit()
	{
		if (currentCharacterNeighbor != null || UIRoadsideShop.get.isFriend || TutorialHandler.get.currentTutorialData != null)
		{
			return;
		}
		if (LevelHandler.get.Level < visitRequireLevel)
		{
			return;
		}

		CharacterNeighborData[] neighbors = CharactersNeighborData.Values.ToArray();
		InventoryData inventoryData = GetInventoryToAsk();
		if (neighbors.Length == 0 || inventoryData == null)
		{
			return;
		}

		CharacterNeighborData characterNeighborData = GetData(neighbors[UnityEngine.Random.Range(0, neighbors.Length)]);
		characterNeighborData.Type = TypesData.CHARACTER_NEIGHBOR_DEFAULT;
		SetOffer(characterNeighborData, inventoryData.ID, UnityEngine.Random.Range(1, 4));

		CreateCharacter(characterNeighborData);
	}

	#region Tutorial

	/// <summary>
	/// The tutorial's neighbour (the character file's ID in the step's TargetType) comes, asking
	/// for one of an item the buildings make. A neighbour already here with that ID stays.
	/// </summary>
	public void CreateCharacter_Tutorial(string characterID)
	{
		if (currentCharacterNeighbor != null && currentCharacterNeighbor.data.ID == characterID)
		{
			return;
		}

		// Without a building that makes something, the first crop of the catalogue is asked for.
		InventoryData inventoryData = GetInventoryToAsk() ?? InventoryHandler.get.data.GetInventoriesData()
			.Where(b => b.Type == TypesData.TYPE_INVENTORY_SILO)
			.OrderBy(b => b.RequireLevel)
			.FirstOrDefault();
		CreateCharacter_Tutorial(characterID, inventoryData != null ? inventoryData.ID : null, 1);
	}

	/// <summary>
	/// The tutorial's neighbour asks for inventoryCount of inventoryID. A neighbour already here
	/// with that ID takes the new offer.
	/// </summary>
	public void CreateCharacter_Tutorial(string characterID, string inventoryID, int inventoryCount)
	{
		if (currentCharacterNeighbor != null && currentCharacterNeighbor.data.ID == characterID)
		{
			currentCharacterNeighbor.data.Type = TypesData.CHARACTER_NEIGHBOR_TUTORIAL;
			SetOffer(currentCharacterNeighbor.data, inventoryID, inventoryCount);
			return;
		}

		CharacterNeighborData typeData;
		if (characterID == null || !CharactersNeighborData.TryGetValue(characterID, out typeData))
		{
			Debug.LogError("CharacterNeighborHandler: no neighbour with ID " + characterID);
			return;
		}

		// A neighbour of the random visits makes room for the tutorial's.
		if (currentCharacterNeighbor != null)
		{
			Destroy(currentCharacterNeighbor.gameObject);
			currentCharacterNeighbor = null;
		}

		CharacterNeighborData characterNeighborData = GetData(typeData);
		characterNeighborData.Type = TypesData.CHARACTER_NEIGHBOR_TUTORIAL;
		SetOffer(characterNeighborData, inventoryID, inventoryCount);

		CreateCharacter(characterNeighborData);
	}

	/// <summary>
	/// Prices the tutorial neighbour's offer the way every offer is priced (the server keeps no
	/// offers of its own) and refreshes the trade window if it is open.
	/// </summary>
	public void Network_GetTutorialData()
	{
		if (currentCharacterNeighbor == null)
		{
			return;
		}

		CharacterNeighborData characterNeighborData = currentCharacterNeighbor.data;
		SetOffer(characterNeighborData, characterNeighborData.InventoryID, characterNeighborData.InventoryCount);

		if (UICharacterNeighbor.get.visible)
		{
			UICharacterNeighbor.get.UI_CreateItems();
		}
	}

	#endregion

	/// <summary>
	/// A neighbour has walked out.
	/// </summary>
	public void Character_Out(CharacterNeighbor characterNeighbor)
	{
		if (currentCharacterNeighbor == characterNeighbor)
		{
			currentCharacterNeighbor = null;
		}
	}

	private void CreateCharacter(CharacterNeighborData characterNeighborData)
	{
		GameObject characterNeighborGameObject = GOM.CreateObjectWorld(GameObjectHandler.get.characterCourierObjectsParent, Vector3.zero, Vector3.one, "CharacterNeighbor_" + characterNeighborData.Name);

		CharacterNeighbor characterNeighbor = characterNeighborGameObject.AddComponent<CharacterNeighbor>();
		characterNeighbor.data = characterNeighborData;

		currentCharacterNeighbor = characterNeighbor;

		characterNeighbor.GI_Init();
	}

	/// <summary>
	/// The offer: count of the item for its worth in gold and a fifth more. An item's worth is its
	/// gold price entry, or else one gold plus the experience it gives. For example, 3 of an item
	/// worth 10 bring 36 gold.
	/// </summary>
	private void SetOffer(CharacterNeighborData characterNeighborData, string inventoryID, int inventoryCount)
	{
		characterNeighborData.InventoryID = inventoryID;
		characterNeighborData.InventoryCount = Mathf.Max(1, inventoryCount);

		InventoryData inventoryData = inventoryID != null ? InventoryHandler.get.data.GetInventoryDataByID(inventoryID) : null;
		int worth = 1;
		if (inventoryData != null)
		{
			ResourceType gold = inventoryData.Resource != null ? inventoryData.Resource.FirstOrDefault(b => b != null && b.Type == TypesData.TYPE_RESOURCE_GOLD) : null;
			if (gold != null && gold.Value > 0)
			{
				worth = gold.Value;
			}
			else if (inventoryData.ExperienceData != null)
			{
				worth = 1 + inventoryData.ExperienceData.AddedExperienceForBuy;
			}
		}

		characterNeighborData.InventoryPriceGold = Mathf.CeilToInt(worth * characterNeighborData.InventoryCount * 1.2f);
	}

	/// <summary>
	/// A random item that a building on the map makes (a field's crops, a production building's
	/// goods, an animal's product) and the player's level allows; null when there is none.
	/// </summary>
	private InventoryData GetInventoryToAsk()
	{
		HashSet<string> inventoryIDs = new HashSet<string>();
		foreach (BuildingType buildingType in BuildingHandler.get.BuildingsOnMap.Values)
		{
			if (buildingType.data == null)
			{
				continue;
			}
			if ((buildingType.data.Type == TypesData.TYPE_FIELD || buildingType.data.Type == TypesData.TYPE_PRODUCTION_BUILDING) && buildingType.data.RequireID != null)
			{
				inventoryIDs.UnionWith(buildingType.data.RequireID);
			}
			else if (buildingType.data.Type == TypesData.TYPE_ANIMAL && !string.IsNullOrEmpty(buildingType.data.CreateID))
			{
				inventoryIDs.Add(buildingType.data.CreateID);
			}
		}

		InventoryData[] inventories = inventoryIDs
			.Select(b => InventoryHandler.get.data.GetInventoryDataByID(b))
			.Where(b => b != null && b.RequireLevel <= LevelHandler.get.Level && (b.Type == TypesData.TYPE_INVENTORY_SILO || b.Type == TypesData.TYPE_INVENTORY_BARN))
			.ToArray();

		return inventories.Length > 0 ? inventories[UnityEngine.Random.Range(0, inventories.Length)] : null;
	}

	/// <summary>
	/// The character file, read on first use.
	/// </summary>
	private Dictionary<string, CharacterNeighborData> CharactersNeighborData
	{
		get
		{
			if (charactersNeighborData == null)
			{
				charactersNeighborData = new Dictionary<string, CharacterNeighborData>();

				XMLManager<CharacterNeighborData> xml = new XMLManager<CharacterNeighborData>();
				foreach (CharacterNeighborData characterNeighborData in xml.Load(StaticData.CHARACTER_NEIGHBOR_DATA_FILE_NAME))
				{
					if (!string.IsNullOrEmpty(characterNeighborData.ID) && !charactersNeighborData.ContainsKey(characterNeighborData.ID))
					{
						charactersNeighborData.Add(characterNeighborData.ID, characterNeighborData);
					}
				}
			}
			return charactersNeighborData;
		}
	}

	/// <summary>
	/// A visit's own copy of a neighbour of the file, with a fresh UID.
	/// </summary>
	private CharacterNeighborData GetData(CharacterNeighborData typeData)
	{
		return new CharacterNeighborData()
		{
			ID = typeData.ID,
			UID = Guid.NewGuid().ToString(),
			Type = typeData.Type,
			Name = typeData.Name,
			CharacterObjectType = typeData.CharacterObjectType,
			CharacterLocalMoveToTime = typeData.CharacterLocalMoveToTime,
			CharacterLocalMoveOutTime = typeData.CharacterLocalMoveOutTime,
			CharacterLocalMoveToWaypoints = typeData.CharacterLocalMoveToWaypoints,
			CharacterLocalMoveOutWaypoints = typeData.CharacterLocalMoveOutWaypoints,
			CharacterCollisionVectors = typeData.CharacterCollisionVectors
		};
	}
}
