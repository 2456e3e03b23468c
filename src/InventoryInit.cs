using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fills InventoryHandler's catalogue from the data files: the items (by ID), the level gifts and
/// the barn/silo upgrade requirements (by building ID). The stock counts and store sizes come later
/// from the server (InventoryHandler.Network_UpdateData).
/// </summary>
public class InventoryInit : MonoBehaviour
{
	bool inited = false;

	/// <summary>
	/// Loads once; a second call does nothing. A row whose ID was already read replaces it.
	/// </summary>
	public void Do_Load()
	{
		if (inited)
		{
			return;
		}

		InventoryHandler handler = InventoryHandler.get;

		handler.InventoriesTypeData = new Dictionary<string, InventoryData>();
		handler.InventoriesLevelGiftsData = new List<InventoryData>();
		handler.requiredsData = new Dictionary<string, RequireTypeData>();

		List<InventoryTypeData> inventoriesTypeData = (new XMLManager<InventoryTypeData>()).Load(StaticData.GAME_INVENTORY_DATA_FILE_NAME);

		for (int i = 0; i < inventoriesTypeData.Count; i++)
		{
			InventoryData inventoryData = handler.data.TypeDataToData(inventoriesTypeData[i]);
			handler.InventoriesTypeData[inventoryData.ID] = inventoryData;
		}

		List<InventoryTypeData> giftsTypeData = (new XMLManager<InventoryTypeData>()).Load(StaticData.GAME_LEVEL_GIFTS_DATA_FILE_NAME);

		for (int i = 0; i < giftsTypeData.Count; i++)
		{
			handler.InventoriesLevelGiftsData.Add(handler.data.TypeDataToData(giftsTypeData[i]));
		}

		List<RequireTypeData> requiredsTypeData = (new XMLManager<RequireTypeData>()).Load(StaticData.GAME_REQUIRED_DATA_FILE_NAME);

		for (int i = 0; i < requiredsTypeData.Count; i++)
		{
			handler.requiredsData[requiredsTypeData[i].ID] = requiredsTypeData[i];
		}

		// The random gift picker works on the catalogue just read.
		handler.data.GenerateDumbValueMassive();

		inited = true;
	}
}
