using System;
using System.Collections.Generic;

/// <summary>
/// A neighbour who comes to buy goods. The character file (StaticData.CHARACTER_NEIGHBOR_DATA_FILE_NAME)
/// gives who they are, how they look and the way they walk in and out (the same way as the
/// courier's file); a visit adds what they ask for: InventoryCount of InventoryID for
/// InventoryPriceGold gold. Type is TypesData.CHARACTER_NEIGHBOR_DEFAULT, or
/// CHARACTER_NEIGHBOR_TUTORIAL for a neighbour that a tutorial step brings.
/// </summary>
[Serializable]
public class CharacterNeighborData
{
	public string ID;
	public string UID;
	public string Type;
	public string Name;

	public GameObjectType CharacterObjectType;
	public float CharacterLocalMoveToTime;
	public float CharacterLocalMoveOutTime;
	public List<SerializableVector> CharacterLocalMoveToWaypoints;
	public List<SerializableVector> CharacterLocalMoveOutWaypoints;
	public List<SerializableVector> CharacterCollisionVectors;

	public string InventoryID;
	public int InventoryCount;
	public int InventoryPriceGold;
}
