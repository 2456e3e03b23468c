/*
 * Loads the courier configurations from the XML data file into the handler's dictionary, keyed by
 * ID, once per init cycle, then asks the handler to spawn a courier.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterOrderCourierInit : MonoBehaviour 
{
	private bool inited;

	public void Do_Load()
	{
		if(!inited)
		{
			CharacterOrderCourierHandler.get.characterOrderCouriersData = new Dictionary<string, CharacterOrderCourierData>();
			
			XMLManager<CharacterOrderCourierTypeData> xml = new XMLManager<CharacterOrderCourierTypeData>();
			var objects  = xml.Load(StaticData.CHARACTER_ORDER_COURIER_DATA_FILE_NAME);
			
			if(objects != null)
			{
				foreach(var item in objects)
				{
					CharacterOrderCourierData characterOrderCourierData = CharacterOrderCourierHandler.get.characterOrderCourierDataManager.GetDataFromTypeData(item);
					// Dictionary.Add throws on a duplicate ID.
					CharacterOrderCourierHandler.get.characterOrderCouriersData.Add(characterOrderCourierData.ID, characterOrderCourierData);
				}
			}

			CharacterOrderCourierHandler.get.Character_Check();
			
			inited = true;
		}
	}
	
	public void Do_Save()
	{
	}

	/// <summary>
	/// Clearing the flag lets the next Do_Load rebuild the dictionary and reload the file.
	/// </summary>
	public void Do_Clear()
	{
		if(inited)
		{
			inited = false;
		}
	}
}
