/*
 * A serializable record read from the courier XML file through XMLManager. The data manager copies
 * each record into a CharacterOrderCourierData keyed by ID.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterOrderCourierTypeData
{
	public string UID;
	public string ID;
	public string Name;
	public string Description;
	/// <summary>
	/// The weight used by GetRandomData's weighted pick.
	/// </summary>
	public int PercentRandom;
	public float RandomTimeStart;
	public float RandomTimeEnd;
	public GameObjectType CharacterObjectType;
	public float CharacterLocalMoveToTime;
	public float CharacterLocalMoveOutTime;
	public List<SerializableVector> CharacterLocalMoveToWaypoints;
	public List<SerializableVector> CharacterLocalMoveOutWaypoints;
	public List<SerializableVector> CharacterWorldMoveToWaypoints;
	public List<SerializableVector> CharacterWorldMoveOutWaypoints;
	public List<SerializableVector> CharacterCollisionVectors;
}
