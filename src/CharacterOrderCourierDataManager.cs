/*
 * Builds and selects courier configurations held in the handler's dictionary. GetDataFromTypeData
 * copies a loaded record into runtime data, GetDataByID looks one up, and GetRandomData picks one
 * weighted by PercentRandom.
 */
using UnityEngine;
using System;
using System.Linq;

using System.Xml.Serialization;

public class CharacterOrderCourierDataManager : MonoBehaviour
{
	public CharacterOrderCourierHandler characterOrderCourierHandler;

	/// <summary>
	/// A field-by-field copy. The waypoint and collision lists are assigned by reference, so both
	/// objects share them. UID is left for GI_Init to fill.
	/// </summary>
	public CharacterOrderCourierData GetDataFromTypeData(CharacterOrderCourierTypeData typeData)
	{
		return new CharacterOrderCourierData()
		{
			ID = typeData.ID,
			Name = typeData.Name,
			Description = typeData.Description,
			PercentRandom = typeData.PercentRandom,
			RandomTimeStart =typeData.RandomTimeStart,
			RandomTimeEnd = typeData.RandomTimeEnd,
			CharacterObjectType = typeData.CharacterObjectType,
			CharacterLocalMoveToTime = typeData.CharacterLocalMoveToTime,
			CharacterLocalMoveOutTime = typeData.CharacterLocalMoveOutTime,
			CharacterLocalMoveToWaypoints = typeData.CharacterLocalMoveToWaypoints,
			CharacterLocalMoveOutWaypoints = typeData.CharacterLocalMoveOutWaypoints,
			CharacterWorldMoveToWaypoints = typeData.CharacterWorldMoveToWaypoints,
			CharacterWorldMoveOutWaypoints = typeData.CharacterWorldMoveOutWaypoints,
			CharacterCollisionVectors = typeData.CharacterCollisionVectors
		};
	}

	/// <summary>
	/// Returns null for an unknown ID instead of throwing.
	/// </summary>
	public CharacterOrderCourierData GetDataByID(string ID)
	{
		CharacterOrderCourierData data = null;

		if(characterOrderCourierHandler.characterOrderCouriersData.ContainsKey(ID))
		{
			data = characterOrderCourierHandler.characterOrderCouriersData[ID];
		}

		return data;
	}

	/// <summary>
	/// Builds cumulative bounds [ranges[i], percents[i]) for each entry. Weights 30 and 70 give
	/// [0,30) and [30,100), and a roll of 45 from Random.Range(0, 100) picks the second. With no
	/// entries or a zero total, the roll is 0, no interval matches, and the result is null.
	/// Zero-weight entries get an empty interval and are never chosen.
	/// </summary>
	public CharacterOrderCourierData GetRandomData
	{
		get
		{
			CharacterOrderCourierData[] randomData = characterOrderCourierHandler.characterOrderCouriersData.Values.ToArray();

			int[] ranges = new int[randomData.Length];
			int[] percents = new int[randomData.Length];
			string[] ids = new string[randomData.Length];

			int allPercents = 0;

			for(int i = 0; i < randomData.Length; i++)
			{
				CharacterOrderCourierData characterOrderCourierData = randomData[i];

				ids[i] = characterOrderCourierData.ID;
				ranges[i] = allPercents;

				allPercents += characterOrderCourierData.PercentRandom;

				percents[i] = allPercents;
			}

			int roll = UnityEngine.Random.Range(0, allPercents);

			for(int i = 0; i < ranges.Length; i++)
			{
				if(roll >= ranges[i] && roll < percents[i])
				{
					return GetDataByID(ids[i]);
				}
			}

			return null;
		}
	}
}
