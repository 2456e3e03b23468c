/*
 * Owns the shared inventory state: the item dictionary, the level gift list, the requirement
 * table, the running silo and barn totals and their capacities. InventoryDataManager reads and
 * writes all of these through the get accessor. Network_UpdateData fills the counts and capacities
 * from a loading response.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class InventoryHandler : MonoBehaviour
{
    #region Members
    public InventoryInit inventoryInit;
    public InventoryDataManager inventoryDataManager;

    /// <summary>
    /// Keyed by item ID. InventoryDataManager's add and remove methods edit these entries in place.
    /// </summary>
    public Dictionary<string, InventoryData> InventoriesTypeData;
    public List<InventoryData> InventoriesLevelGiftsData;
    public Dictionary<string, RequireTypeData> requiredsData;

    
    /// <summary>
    /// Running totals of stored units; every change to an item's Count must be mirrored here.
    /// </summary>
    public int siloInventoriesCount;
    public int barnInventoriesCount;

    protected int barnMaxSize;
    protected int siloMaxSize;
    #endregion

    #region Accessors
    /// <summary>
    /// Resolves through Singleton&lt;InventoryHandler&gt;.Instance, so all callers share the
    /// handler it returns.
    /// </summary>
    public static InventoryHandler get
    {
        get
        {
            return Singleton<InventoryHandler>.Instance;
        }
    }
    #endregion

    #region API Functions
    public void Initialization()
    {
        inventoryInit.Do_Load();
    }

    
    #endregion

    #region Utils Methods

    public InventoryDataManager data
    {
        get { return inventoryDataManager; }
    }

    public int SiloSize
    {
        get { return siloInventoriesCount; }
        set { siloInventoriesCount = value; }
    }

    public int BarnSize
    {
        get { return barnInventoriesCount; }
        set { barnInventoriesCount = value; }
    }

    public int BarnMaxSize
    {
        get { return barnMaxSize; }
        set { barnMaxSize = value; }
    }

    public int SiloMaxSize
    {
        get { return siloMaxSize; }
        set { siloMaxSize = value; }
    }

    #endregion


    /// <summary>
    /// Reads barn and silo capacity from count[6] and count[7], then treats name[i] and count[i]
    /// from index 8 on as an item ID and its stock. For known IDs the stock replaces Count but is
    /// added to the running totals, so those totals must start from zero. Unknown IDs are skipped,
    /// and types other than silo, barn and destroyer update only Count.
    /// </summary>
    public void Network_UpdateData(object networkResponseData)
    {
        BGLoadingData.BGLoadingDataResponse loadingData = networkResponseData as BGLoadingData.BGLoadingDataResponse;

        BarnMaxSize = loadingData.data.count[6];
        SiloMaxSize = loadingData.data.count[7];
        for (int i = 8; i < loadingData.data.name.Count; i++)
        {
            string inventoryID = loadingData.data.name[i];
            int count = loadingData.data.count[i];

            if (InventoriesTypeData.ContainsKey(inventoryID))
            {
                InventoryData inventory = InventoriesTypeData[inventoryID];
                inventory.Count = count;
                if (inventory.Type == TypesData.TYPE_INVENTORY_SILO)
                {
                    InventoryHandler.get.siloInventoriesCount += count;
                }
                else if(inventory.Type == TypesData.TYPE_INVENTORY_BARN)
                {
                    InventoryHandler.get.barnInventoriesCount += count;
                }
                else if(inventory.Type == TypesData.TYPE_INVENTORY_DESTROYER)
                {
                    InventoryHandler.get.barnInventoriesCount += count;
                }
            }
        }
    }

}
