/*
 * Answers inventory queries and applies count changes to the item dictionary owned by
 * InventoryHandler, which InventoriesTypeData exposes directly. Lookups by ID return new
 * InventoryData copies built by GetData. The add and remove methods write to the stored dictionary
 * entry and keep the handler's silo or barn running total in step, and the checked variants also
 * refresh the orders UI. The filtered lists compare RequireLevel against LevelHandler's current
 * level or against a level passed in. The special gift region builds cumulative weight tables in
 * GenerateDumbValueMassive, which must run before RandomInventory or GiveSpecialGiftId reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;

public class InventoryDataManager : MonoBehaviour
{
    /// <summary>
    /// Parallel to giftsDumbValues: entry i holds the item ID whose weight window starts at
    /// giftsDumbValues[i].
    /// </summary>
    private string[] giftsID;
    /// <summary>
    /// Start offset of each item's window in the cumulative weight range, filled by
    /// GenerateDumbValueMassive.
    /// </summary>
    private int[] giftsDumbValues;
    /// <summary>
    /// Sum of all DumbValue weights, used as the exclusive upper bound of the roll in
    /// RandomInventory.
    /// </summary>
    private int giftsDumbValueCount;


    /// <summary>
    /// Reads straight through to InventoryHandler's dictionary, so writes made through this
    /// property change the handler's shared state and every later lookup.
    /// </summary>
    public Dictionary<string, InventoryData> InventoriesTypeData
    {
        get
        {
            return InventoryHandler.get.InventoriesTypeData;
        }
    }

    /// <summary>
    /// Builds a new InventoryData from the source, so setting a field on the result leaves the
    /// source's fields unchanged. TimeAction goes through GetTypeDataClone. ExperienceData is
    /// rebuilt with only AddedExperienceForBuy copied, which becomes 0 when the source has no
    /// ExperienceData. The remaining fields are assigned directly.
    /// </summary>
    public InventoryData GetData(InventoryData sourceInventoryData)
    {
        InventoryData inventoryData = new InventoryData();

        inventoryData.UID = sourceInventoryData.UID;
        inventoryData.ID = sourceInventoryData.ID;
        inventoryData.Name = sourceInventoryData.Name;
        inventoryData.Description = sourceInventoryData.Description;
        inventoryData.Type = sourceInventoryData.Type;
        inventoryData.ForType = sourceInventoryData.ForType;
        inventoryData.Count = sourceInventoryData.Count;
        inventoryData.RequireLevel = sourceInventoryData.RequireLevel;
        inventoryData.PurchaseRubyPrice = sourceInventoryData.PurchaseRubyPrice;
        inventoryData.ExperienceData = new LevelType();
        inventoryData.ExperienceData.AddedExperienceForBuy = sourceInventoryData.ExperienceData == null ? 0 : sourceInventoryData.ExperienceData.AddedExperienceForBuy;
        inventoryData.Resource = sourceInventoryData.Resource;
        inventoryData.TimeAction = TimeActionHandler.get.data.GetTypeDataClone(sourceInventoryData.TimeAction);
        inventoryData.UiType = sourceInventoryData.UiType;
        inventoryData.InventoryGatherID = sourceInventoryData.InventoryGatherID;
        inventoryData.InventoryObject = sourceInventoryData.InventoryObject;
        inventoryData.InventoryState = sourceInventoryData.InventoryState;
        inventoryData.requireObject = sourceInventoryData.requireObject;
        inventoryData.InventoryType = sourceInventoryData.InventoryType;
        inventoryData.DumbValue = sourceInventoryData.DumbValue;

        return inventoryData;
    }
    /// <summary>
    /// Returns the dictionary's own entries, not copies, in the dictionary's enumeration order.
    /// </summary>
    public InventoryData[] GetInventoriesData()
    {
        return InventoriesTypeData.Values.ToArray();
    }
    /// <summary>
    /// Returns a GetData copy, or null for an unknown ID. Count changes must go through the add and
    /// remove methods, which edit the stored entry instead of this copy.
    /// </summary>
    public InventoryData GetInventoryDataByID(string inventoryID)
    {
        if(InventoriesTypeData.ContainsKey(inventoryID))
        {
            return GetData(InventoriesTypeData[inventoryID]); 
        }

        return null;
    }
    public string GetInventoryType(string inventoryID)
    {
        return GetData(GetInventoryDataByID(inventoryID)).Type;
    }
    /// <summary>
    /// The test is inclusive: a Count of 5 with needCount 5 returns true, and a Count of 4 returns
    /// false.
    /// </summary>
    public bool GetCanInventoryProductionByCount(InventoryData inventoryData, int needCount)
    {
        if(inventoryData.Count >= needCount)
        {
            return true;
        }
        return false;
    }
    public bool GetInventoryIsRequireLevel(string inventoryID)
    {
        // True when the player's level is at least RequireLevel. At level 5, an item needing
        // level 5 gives true.
        return GetInventoryDataByID(inventoryID).RequireLevel > LevelHandler.get.Level ? false : true;
    }



    /// <summary>
    /// Like the other Where-based filters, this returns the stored entries themselves rather than
    /// GetData copies.
    /// </summary>
    public InventoryData[] GetInventoriesByType(string needType)
    {
        return InventoriesTypeData.Values.Where(b => b.Type == needType).ToArray();
    }
    public InventoryData[] GetInventoriesByUIType(string needUIType)
    {
        return InventoriesTypeData.Values.Where(b => b.UiType.ui_type == needUIType).ToArray();
    }
    /// <summary>
    /// Sorts ascending by RequireLevel. Array.Sort is not stable, so items that share a level may
    /// come out in any order.
    /// </summary>
    public InventoryData[] GetInventoriesByUITypeAndSortByLevelAscending(string needUIType)
    {
        InventoryData[] items = GetInventoriesByUIType(needUIType);

        Array.Sort(items, delegate (InventoryData p1, InventoryData p2) { return p1.RequireLevel.CompareTo(p2.RequireLevel); });

        return items;
    }
    /// <summary>
    /// Keeps items of this UI type whose RequireLevel is at most needLevel: with needLevel 4,
    /// levels 1 to 4 pass and level 5 does not.
    /// </summary>
    public InventoryData[] GetInventoriesByUITypeAndLevel(string needUIType, int needLevel)
    {
        return InventoriesTypeData.Values.Where(b => b.UiType.ui_type == needUIType && (!(b.RequireLevel > needLevel))).ToArray();
    }
    /// <summary>
    /// Uses the same test as GetInventoriesByUITypeAndLevel, but against the player's current level
    /// from LevelHandler.
    /// </summary>
    public InventoryData[] GetObjectsByStoreTypeAndCurrentLevel(string needUIType)
    {
        return InventoriesTypeData.Values.Where(b => b.UiType.ui_type == needUIType && (!(b.RequireLevel > LevelHandler.get.Level))).ToArray();
    }
    /// <summary>
    /// Matches the argument against Type, not UiType, and keeps items at least two levels below the
    /// player: at level 10, RequireLevel 8 passes and 9 does not.
    /// </summary>
    public InventoryData[] GetInventoriesByUITypeAndLessTwoRequireLevel(string needUIType)
    {
        return InventoriesTypeData.Values.Where(b => b.Type == needUIType && (!(b.RequireLevel > LevelHandler.get.Level - 2))).ToArray();
    }
    public InventoryData[] GetInventoriesByLevel(int needLevel)
    {
        return InventoriesTypeData.Values.Where(b => b.RequireLevel == needLevel).ToArray();
    }
    /// <summary>
    /// Keeps the sorted items whose RequireLevel is at most the player's current level.
    /// </summary>
    public InventoryData[] GetInventoriesByIDSortingByLevelTwo(string[] _ids)
    {
        return GetInventoriesByIdSortingByLevel(_ids).Where(b => b.RequireLevel <= LevelHandler.get.Level).ToArray();
    }
    /// <summary>
    /// Allows a look-ahead of two levels: at level 6, items of the given Type up to RequireLevel 8
    /// pass.
    /// </summary>
    public InventoryData[] GetInventoriesByIDSortingByLevelTwoAndType(string[] _ids, string inventoriesType)
    {
        return GetInventoriesByIdSortingByLevel(_ids).Where(b => b.RequireLevel <= (LevelHandler.get.Level + 2) && b.Type == inventoriesType).ToArray();
    }
    /// <summary>
    /// Looks up each ID as a GetData copy, then sorts the copies ascending by RequireLevel.
    /// </summary>
    public InventoryData[] GetInventoriesByIdSortingByLevel(string[] _ids)
    {
        int inventoryIdCount;
        int count;
        inventoryIdCount = _ids.Length;
        InventoryData[] _items = new InventoryData[inventoryIdCount];
        for (count = 0; count < inventoryIdCount; count++)
        {
            _items[count] = GetInventoryDataByID(_ids[count]);
        }
        Array.Sort(_items, delegate (InventoryData p1, InventoryData p2) { return p1.RequireLevel.CompareTo(p2.RequireLevel); });
        return _items;
    }
    /// <summary>
    /// Keeps input order, so index i of the result matches _ids[i]; AddInventories relies on this
    /// to pair amounts with items. An unknown ID yields null at its index.
    /// </summary>
    public InventoryData[] GetInventoriesByIDs(string[] _ids)
    {
        int inventoryIdCount;
        int count;
        inventoryIdCount = _ids.Length;
        InventoryData[] _items = new InventoryData[inventoryIdCount];
        for (count = 0; count < inventoryIdCount; count++)
        {
            _items[count] = GetInventoryDataByID(_ids[count]);
        }
        return _items;
    }
    /// <summary>
    /// Uses the same filter as GetInventoriesByLevel: an exact RequireLevel match that returns the
    /// stored entries.
    /// </summary>
    public InventoryData[] GetInventoriesByCurrentLevel(int level)
    {
        return InventoriesTypeData.Values.Where(b => b.RequireLevel == level).ToArray();
    }
    /// <summary>
    /// Maps an enum name such as "IN_PROGRESS" back to TimeActionState by comparing it with each
    /// member's ToString. Any other text, including null, falls back to READY.
    /// </summary>
    public TimeActionState GetStateFromString(string _stringState)
    {
        TimeActionState retState = TimeActionState.READY;
        if (_stringState == TimeActionState.BUILT.ToString())
        {
            retState = TimeActionState.BUILT;
        }
        else if (_stringState == TimeActionState.IN_PROGRESS.ToString())
        {
            retState = TimeActionState.IN_PROGRESS;
        }
        else if (_stringState == TimeActionState.MOVING.ToString())
        {
            retState = TimeActionState.MOVING;
        }
        else if (_stringState == TimeActionState.PLACING.ToString())
        {
            retState = TimeActionState.PLACING;
        }
        else if (_stringState == TimeActionState.READY.ToString())
        {
            retState = TimeActionState.READY;
        }
        return retState;
    }
    /// <summary>
    /// Converts a type definition to InventoryData field by field. Unlike GetData, it does not set
    /// UID, and it assigns TimeAction without GetTypeDataClone.
    /// </summary>
    public InventoryData TypeDataToData(InventoryTypeData inventoryTypeData)
    {
        InventoryData inventoryData = new InventoryData();

        inventoryData.ID= inventoryTypeData.ID;
        inventoryData.Name= inventoryTypeData.Name;
        inventoryData.Description= inventoryTypeData.Description;
        inventoryData.Type= inventoryTypeData.Type;
        inventoryData.ForType = inventoryTypeData.ForType;
        inventoryData.Count= inventoryTypeData.Count;
        inventoryData.RequireLevel = inventoryTypeData.RequireLevel;
        inventoryData.PurchaseRubyPrice = inventoryTypeData.PurchaseRubyPrice;
        inventoryData.ExperienceData = new LevelType();
        inventoryData.ExperienceData.AddedExperienceForBuy = inventoryTypeData.ExperienceData == null ? 0 : inventoryTypeData.ExperienceData.AddedExperienceForBuy;
        inventoryData.Resource = inventoryTypeData.Resource;
        inventoryData.TimeAction = inventoryTypeData.TimeAction;
        inventoryData.UiType = inventoryTypeData.UiType;
        inventoryData.InventoryGatherID = inventoryTypeData.InventoryGatherID;
        inventoryData.InventoryObject = inventoryTypeData.InventoryObject;
        inventoryData.InventoryState = inventoryTypeData.InventoryState;
        inventoryData.requireObject = inventoryTypeData.requireObject;
        inventoryData.InventoryType = inventoryTypeData.InventoryType;
        inventoryData.DumbValue = inventoryTypeData.DumbValue;

        return inventoryData;
    }




    /// <summary>
    /// Both overloads return true for any argument.
    /// </summary>
    public bool CanProductionInventory(string id)
    {
        return true;
    }
    public bool CanProductionInventory(InventoryTypeData inventory)
    {
        return true;
    }
    /// <summary>
    /// Pairs inventoriesAmount[i] with the i-th looked-up item, so the two arrays must line up. The
    /// result of each AddInventory call is not checked: an item that would overflow its store is
    /// skipped, and the loop goes on to the next item.
    /// </summary>
    public void AddInventories(string[] inventoriesID, int[] inventoriesAmount)
    {
        InventoryData[] itemsData = GetInventoriesByIDs(inventoriesID);

        for (int i = 0; i < itemsData.Length; i++)
        {
            AddInventory(itemsData[i], inventoriesAmount[i]);
        }
    }
    /// <summary>
    /// Adds to the stored Count and to the silo or barn total with no capacity check, then
    /// refreshes the orders UI. Any type other than silo counts toward the barn.
    /// </summary>
    public void AddInventoryToIncrease(InventoryData inventoryData, int inventoryAmount)
    {
        if (InventoriesTypeData.ContainsKey(inventoryData.ID))
        {
            InventoriesTypeData[inventoryData.ID].Count += inventoryAmount;
            if (inventoryData.Type == TypesData.TYPE_INVENTORY_SILO)
            {
                InventoryHandler.get.siloInventoriesCount += inventoryAmount;
            }
            else
            {
                InventoryHandler.get.barnInventoriesCount += inventoryAmount;
            }
            UIOrders.get.UI_DoUpdateItems();
        }
    }
    /// <summary>
    /// Adds only if the target store stays within its max. With a silo total of 90, SiloMaxSize 100
    /// and an amount of 15, the sum of 105 exceeds 100, so it returns false and changes nothing. On
    /// success it updates the stored entry's Count and the store total, then refreshes the orders
    /// UI. Unknown IDs return false. Every non-silo type, including destroyer items, uses the barn
    /// counters.
    /// </summary>
    public bool AddInventory(InventoryData inventoryData, int inventoryAmount)
    {
        if (InventoriesTypeData.ContainsKey(inventoryData.ID))
        {
            if (inventoryData.Type == TypesData.TYPE_INVENTORY_SILO)
            {
                if (InventoryHandler.get.siloInventoriesCount + inventoryAmount > InventoryHandler.get.SiloMaxSize)
                {
                    return false;
                }
                InventoriesTypeData[inventoryData.ID].Count += inventoryAmount;
                InventoryHandler.get.siloInventoriesCount += inventoryAmount;
                UIOrders.get.UI_DoUpdateItems();
                return true;
            }
            else
            {
                if (InventoryHandler.get.barnInventoriesCount + inventoryAmount > InventoryHandler.get.BarnMaxSize)
                {
                    return false;
                }
                InventoriesTypeData[inventoryData.ID].Count += inventoryAmount;
                InventoryHandler.get.barnInventoriesCount += inventoryAmount;
                UIOrders.get.UI_DoUpdateItems();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Refuses to go below zero, testing the stored Count rather than the argument's Count. With 3
    /// stored, removing 5 returns false, while removing 3 succeeds and leaves 0. On success the
    /// store total drops by the same amount and the orders UI refreshes.
    /// </summary>
    public bool RemoveInventory(InventoryData inventoryData, int inventoryAmount)
    {
        if (InventoriesTypeData.ContainsKey(inventoryData.ID))
        {
            if (inventoryData.Type == TypesData.TYPE_INVENTORY_SILO)
            {
                int inventoriesSizeBeforeRemove = InventoriesTypeData[inventoryData.ID].Count;
                if (inventoriesSizeBeforeRemove - inventoryAmount < 0)
                {
                    return false;
                }
                InventoriesTypeData[inventoryData.ID].Count -= inventoryAmount;
                InventoryHandler.get.siloInventoriesCount -= inventoryAmount;
                UIOrders.get.UI_DoUpdateItems();
                return true;
            }
            else
            {
                int inventoriesSizeBeforeRemove = InventoriesTypeData[inventoryData.ID].Count;
                if (inventoriesSizeBeforeRemove - inventoryAmount < 0)
                {
                    return false;
                }
                InventoriesTypeData[inventoryData.ID].Count -= inventoryAmount;
                InventoryHandler.get.barnInventoriesCount -= inventoryAmount;
                UIOrders.get.UI_DoUpdateItems();
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Does the same bookkeeping as AddInventory but skips the capacity test and the UI refresh, so
    /// totals may pass the store max. Unknown IDs are ignored.
    /// </summary>
    public void AddInventoryWithoutCheck(InventoryData inventoryData, int inventoryAmount)
    {
        if (InventoriesTypeData.ContainsKey(inventoryData.ID))
        {
            if (inventoryData.Type == TypesData.TYPE_INVENTORY_SILO)
            {
                InventoriesTypeData[inventoryData.ID].Count += inventoryAmount;
                InventoryHandler.get.siloInventoriesCount += inventoryAmount;
            }
            else
            {
                InventoriesTypeData[inventoryData.ID].Count += inventoryAmount;
                InventoryHandler.get.barnInventoriesCount += inventoryAmount;
            }
        }
    }

    /// <summary>
    /// Subtracts from Count and the store total with no zero check and no UI refresh; unknown IDs
    /// are ignored.
    /// </summary>
    public void RemoveInventoryWithoutCheck(InventoryData inventoryData, int inventoryAmount)
    {
        if (InventoriesTypeData.ContainsKey(inventoryData.ID))
        {
            if (inventoryData.Type == TypesData.TYPE_INVENTORY_SILO)
            {
                InventoriesTypeData[inventoryData.ID].Count -= inventoryAmount;
                InventoryHandler.get.siloInventoriesCount -= inventoryAmount;
            }
            else
            {
                InventoriesTypeData[inventoryData.ID].Count -= inventoryAmount;
                InventoryHandler.get.barnInventoriesCount -= inventoryAmount;
            }
        }
    }
    /// <summary>
    /// Read-only form of RemoveInventory's test: true when the item exists and holds at least
    /// inventoryAmount. Unknown IDs give false, whereas GetCheckCount gives true for them.
    /// </summary>
    public bool RemoveInventoryCheck(string inventoryID, int inventoryAmount)
    {
        InventoryData inventoryData =  GetInventoryDataByID(inventoryID);  
        if (inventoryData != null)
        {
            int inventoriesSizeBeforeRemove = inventoryData.Count;
            if (inventoriesSizeBeforeRemove - inventoryAmount >= 0)
            {
                return true;
            }                          
        }
        return false;
    }
    /// <summary>
    /// True only for a silo item whose ForType is not "PROD_TREE", when removing inventoryAmount
    /// would leave exactly 0 and no field from GetFieldsOnMap holds that item as inventoryCurrent.
    /// Every other case returns false.
    /// </summary>
    public bool IsLastCrop(string inventoryID, int inventoryAmount)
    {
        InventoryData inventoryData = GetInventoryDataByID(inventoryID);
        if (inventoryData != null && inventoryData.Type == TypesData.TYPE_INVENTORY_SILO && !inventoryData.ForType.Equals("PROD_TREE"))
        {
            int inventoriesSizeBeforeRemove = inventoryData.Count;
            if (inventoriesSizeBeforeRemove - inventoryAmount == 0)
            {
                BuildingType[] fields = BuildingHandler.get.data.GetFieldsOnMap();
                for (int i = 0; i < fields.Length; i++)
                {                                                    
                    // Any field currently holding this ID as inventoryCurrent makes the result
                    // false.
                    if(fields[i].inventoryCurrent != null && fields[i].inventoryCurrent.ID.Equals(inventoryID))
                    {                        
                        return false;
                    }
                }
                return true;
            }
        }
        else
        {
            return false;
        }

        return false;
    }

    #region SpecialGift
    /// <summary>
    /// Lays the weights end to end: for DumbValue 3, 0 and 5, giftsDumbValues becomes 0, 3, 3 and
    /// giftsDumbValueCount ends at 8. The arrays follow GetInventoriesData order. An item with
    /// weight 0 gets an empty window that no roll can hit.
    /// </summary>
    public void GenerateDumbValueMassive()
    {
        InventoryData[] inventories = GetInventoriesData();
        giftsID = new string[inventories.Length];
        giftsDumbValues = new int[inventories.Length];
        for (int i = 0; i < inventories.Length; i++)
        {
            giftsID[i] = inventories[i].ID;
            giftsDumbValues[i] = giftsDumbValueCount;
            giftsDumbValueCount += inventories[i].DumbValue;
        }
    }

    /// <summary>
    /// Does nothing for a null or empty ID, which is what GiveSpecialGiftId returns when no item is
    /// picked. Otherwise it adds one unit with no capacity check and shows the inventory bar for
    /// fromInventoryType. It then passes the item's first InventoryType objectName and
    /// targetObject's position to MoveGiftToPoint, with 1.5 and EaseInExpo.
    /// </summary>
    public void SpecialGiftHandle(Transform targetObject, string fromInventoryType, string specialGiftId)
    {
        if (!string.IsNullOrEmpty(specialGiftId))
        {
            AddInventoryWithoutCheck(GetInventoryDataByID(specialGiftId), 1);

            UIInventoryBar.get.DoVisible_ByType(fromInventoryType);
            UIAnimation.get.MoveGiftToPoint(GetInventoryDataByID(specialGiftId).InventoryType[0].objectName, targetObject.position, UIAnimation.get.mInventoryIconParent, 1.5f, EaseType.EaseInExpo);
        }
    }

    /// <summary>
    /// Adds one unit with no capacity check or UI refresh.
    /// </summary>
    public void SpecialGiftAddToBarn(string specialInventoryId)
    {
        AddInventoryWithoutCheck(GetInventoryDataByID(specialInventoryId), 1);
    }

    /// <summary>
    /// Returns the rolled item's ID, or an empty string when RandomInventory returns -1.
    /// </summary>
    public string GiveSpecialGiftId
    {
        get
        {
            string specialId = string.Empty;
            int randIndex = RandomInventory;
            if (randIndex != -1 && giftsID[randIndex] != null)
            {
                specialId = giftsID[randIndex];
            }
            return specialId;
        }
    }
    /// <summary>
    /// Rolls from 0 to giftsDumbValueCount - 1, because Unity's integer Random.Range excludes its
    /// max, and returns the index whose window holds the roll. With offsets 0, 3, 3 and a total of
    /// 8, rolls 0 to 2 pick index 0 and rolls 3 to 7 pick index 2. Each window's width is reread
    /// from the item's current DumbValue. It returns -1 when no window matches, as when every
    /// weight is 0.
    /// </summary>
    public int RandomInventory
    {
        get
        {
            int randValue = UnityEngine.Random.Range(0, giftsDumbValueCount);
            for (int i = 0; i < giftsDumbValues.Length; i++)
            {
                if (randValue >= giftsDumbValues[i] && randValue < giftsDumbValues[i] + GetInventoryDataByID(giftsID[i]).DumbValue)
                {
                    return i;
                }
            }
            return -1;
        }
    }
    /// <summary>
    /// Rolls 0 to 99 and succeeds when the roll is at most percent, so percent 10 passes on 11 of
    /// the 100 values and percent 0 passes on 1.
    /// </summary>
    public bool RandomPercent(int percent)
    {
        bool isPercent = false;
        int randMin = 0;
        int randMax = 100;
        int minPercent = 0;
        int randValue = UnityEngine.Random.Range(randMin, randMax);
        if (randValue >= minPercent && randValue <= minPercent + percent)
        {
            isPercent = true;
        }
        return isPercent;
    }
    #endregion

    /// <summary>
    /// Reads the handler's level gift list, not the item dictionary, and matches RequireLevel
    /// exactly.
    /// </summary>
    public InventoryData[] GetLevelsGiftsThisLevel(int level)
    {
        return InventoryHandler.get.InventoriesLevelGiftsData.Where(b => b.RequireLevel == level).ToArray();
    }
    /// <summary>
    /// Same as GetLevelsGiftsThisLevel, limited to inventory-type gifts.
    /// </summary>
    public InventoryData[] GetLevelsInventoryGiftsThisLevel(int level)
    {
        return InventoryHandler.get.InventoriesLevelGiftsData.Where(b => b.RequireLevel == level && b.Type == TypesData.TYPE_GIFT_INVNETORY).ToArray();
    }


    /// <summary>
    /// Picks a sprite name by gift Type. Gold and ruby coins get fixed names, inventory gifts get
    /// the matching item's first InventoryType objectName, and building gifts get the building's
    /// UiType.sprite_name. Any other type returns an empty string.
    /// </summary>
    public string GetLevelsGiftsSpriteNameById(InventoryData gift)
    {
        string giftSpriteName = string.Empty;
        if (gift.Type == TypesData.TYPE_GIFT_COIN_GOLD)
        {
            giftSpriteName = "ui_coin_icon_gold";
        }

        else if (gift.Type == TypesData.TYPE_GIFT_COIN_RUBY)
        {
            giftSpriteName = "preview_icon_coin_ruby";
        }

        else if (gift.Type == TypesData.TYPE_GIFT_INVNETORY)
        {
            giftSpriteName = GetInventoryDataByID(gift.ID).InventoryType[0].objectName;
        }

        else if(gift.Type == TypesData.TYPE_GIFT_BUILDING)
        {
            giftSpriteName = BuildingHandler.get.data.GetBuildingDataByID(gift.ID).UiType.sprite_name;
        }
        return giftSpriteName;
    }
    /// <summary>
    /// Returns 1 for any ID.
    /// </summary>
    public int GetLevelsGiftsCountById(string _id)
    {
        return 1;
    }

    /// <summary>
    /// Returns the handler's stored entry, so changes made to it, as in SetRequiredIncreaseCount,
    /// persist. Unknown IDs give null.
    /// </summary>
    public RequireTypeData GetRequiredById(string requiredID)
    {
        if(InventoryHandler.get.requiredsData.ContainsKey(requiredID))
        {
            return InventoryHandler.get.requiredsData[requiredID];
        }
        return null;
    }

    /// <summary>
    /// Reads the counter that AddBarnMaxCount increments under key "5002".
    /// </summary>
    public int GetBarnIncreaseCount
    {
        get
        {
            return GetRequiredIncreaseCount("5002");
        }
    }
    /// <summary>
    /// Reads the counter that AddSiloMaxCount increments under key "5003".
    /// </summary>
    public int GetSiloIncreaseCount
    {
        get
        {
            return GetRequiredIncreaseCount("5003");
        }
    }
    public int GetRequiredIncreaseCount(string buildingID)
    {
        return GetRequiredById(buildingID).increaseSizeCount;
    }

    /// <summary>
    /// Looks up the IDs, takes the first one whose Type equals needType, and returns a further
    /// GetData copy of it.
    /// </summary>
    public InventoryData GetDataByType(List<string> needIDs, string needType)
    {
        return GetData(GetInventoriesByIDs(needIDs.ToArray()).Where(b => b.Type == needType).FirstOrDefault());
    }
    public InventoryData[] GetSiloItems
    {
        get
        {
            return InventoriesTypeData.Values.Where(b => b.Type == TypesData.TYPE_INVENTORY_SILO).ToArray();
        }
    }
    /// <summary>
    /// Sorts by Count descending because the comparer compares p2 to p1: counts 4, 9, 1 come out as
    /// 9, 4, 1.
    /// </summary>
    public InventoryData[] GetSiloItemsSortedByCount
    {
        get
        {
            InventoryData[] items = GetSiloItems;

            Array.Sort(items, delegate (InventoryData p1, InventoryData p2) { return p2.Count.CompareTo(p1.Count); });

            return items;
        }
    }
    /// <summary>
    /// Takes the descending list and drops items above the player's level, keeping the order.
    /// </summary>
    public InventoryData[] GetItemsTypeSiloSortedByCountAndRequireLevel
    {
        get
        {
            return GetSiloItemsSortedByCount.Where(b => b.RequireLevel <= LevelHandler.get.Level).ToArray();
        }
    }
    /// <summary>
    /// Destroyer items are listed with the barn, matching AddInventory, which counts every non-silo
    /// type against barn capacity.
    /// </summary>
    public InventoryData[] GetBarnItems
    {
        get
        {
            return InventoriesTypeData.Values.Where(b => b.Type == TypesData.TYPE_INVENTORY_BARN || b.Type == TypesData.TYPE_INVENTORY_DESTROYER).ToArray();
        }
    }
    public InventoryData[] GetBarnItemsSortedByCount
    {
        get
        {
            InventoryData[] items = GetBarnItems;

            Array.Sort(items, delegate (InventoryData p1, InventoryData p2) { return p2.Count.CompareTo(p1.Count); });

            return items;
        }
    }
    public InventoryData[] GetItemsTypeBarnSortedByCountAndRequireLevel
    {
        get
        {
            return GetBarnItemsSortedByCount.Where(b => b.RequireLevel <= LevelHandler.get.Level).ToArray();
        }
    }
    /// <summary>
    /// Grows barn capacity by 25 below 1000 and by 50 from 1000 on, so 975 becomes 1000 and then
    /// 1050. It then increments increaseSizeCount for "5002", which GetBarnIncreaseCount reads.
    /// GetBarnNextCount repeats the same step rule to preview the result.
    /// </summary>
    public void AddBarnMaxCount()
    {
        int addCount = 0;
        if (InventoryHandler.get.BarnMaxSize < 1000)
        {
            addCount = 25;
        }
        else
        {
            addCount = 50;
        }

        InventoryHandler.get.BarnMaxSize += addCount;
        SetRequiredIncreaseCount("5002");
    }
    /// <summary>
    /// Silo counterpart of AddBarnMaxCount, with the same 25 or 50 step and key "5003".
    /// </summary>
    public void AddSiloMaxCount()
    {
        int addCount = 0;
        if (InventoryHandler.get.SiloMaxSize < 1000)
        {
            addCount = 25;
        }
        else
        {
            addCount = 50;
        }

        InventoryHandler.get.SiloMaxSize += addCount;
        SetRequiredIncreaseCount("5003");
    }

    /// <summary>
    /// Previews AddSiloMaxCount's result without changing anything: 990 gives 1015, and 1000 gives
    /// 1050.
    /// </summary>
    public int GetSiloNextCount()
    {
        int addCount = 0;
        if (InventoryHandler.get.SiloMaxSize < 1000)
        {
            addCount = 25;
        }
        else
        {
            addCount = 50;
        }

        return InventoryHandler.get.SiloMaxSize + addCount;
    }
    /// <summary>
    /// Barn preview using the same threshold and steps as AddBarnMaxCount.
    /// </summary>
    public int GetBarnNextCount()
    {
        int addCount = 0;
        if (InventoryHandler.get.BarnMaxSize < 1000)
        {
            addCount = 25;
        }
        else
        {
            addCount = 50;
        }

        return InventoryHandler.get.BarnMaxSize + addCount;
    }

    /// <summary>
    /// Increments the counter on the handler's stored requirement entry.
    /// </summary>
    public void SetRequiredIncreaseCount(string specialBuildingID)
    {
        GetRequiredById(specialBuildingID).increaseSizeCount++;
    }

    /// <summary>
    /// Unlike GetBarnItems, this leaves out destroyer items.
    /// </summary>
    public List<InventoryData> GetInvertoryItemBesideGather
    {
        get
        {
            return InventoriesTypeData.Values.Where(b => b.Type == TypesData.TYPE_INVENTORY_SILO || b.Type == TypesData.TYPE_INVENTORY_BARN).ToList();
        }
    }

    /// <summary>
    /// Returns 0 for an unknown ID; GetInventoryCount behaves the same way.
    /// </summary>
    public int GetItemCount(string inventoryID)
    {
        int itemCount = 0;
        if (InventoriesTypeData.ContainsKey(inventoryID))
        {
            itemCount = InventoriesTypeData[inventoryID].Count;
        }
        return itemCount;
    }

    public int GetInventoryCount(string inventoryID)
    {
        int itemCount = 0;
        if (InventoriesTypeData.ContainsKey(inventoryID))
        {
            itemCount = InventoriesTypeData[inventoryID].Count;
        }
        return itemCount;
    }
    /// <summary>
    /// Returns the absolute difference, so it equals the shortfall only when stock is lower: stock
    /// 3 with need 5 gives 2, but stock 7 with need 5 also gives 2.
    /// </summary>
    public int GetNeedCount(string _id, int needCount)
    {
        return Mathf.Abs(GetItemCount(_id) - needCount);
    }
    /// <summary>
    /// True when the stock covers needCount, and also true for an ID missing from the dictionary.
    /// </summary>
    public bool GetCheckCount(string _id, int needCount)
    {
        bool isTrue = true;

        if (InventoriesTypeData.ContainsKey(_id))
        {
            int itemCount = InventoriesTypeData[_id].Count;
            if (itemCount - needCount < 0)
            {
                isTrue = false;
            }
        }
        return isTrue;
    }
    /// <summary>
    /// Returns the absolute value of stock minus need, so stock 2 with need 6 gives 4. An unknown
    /// ID gives 0.
    /// </summary>
    public int GetNotEnoughCount(string _id, int needCount)
    {
        int remine = 0;
        if (InventoriesTypeData.ContainsKey(_id))
        {
            int itemCount = InventoriesTypeData[_id].Count;
            remine = itemCount - needCount;
        }
        return Mathf.Abs(remine);
    }
    /// <summary>
    /// Records a shortfall for each item that GetCheckCount rejects: a requirement of 6 with 2 in
    /// stock gives an entry of 4. IDs missing from the dictionary never appear. A repeated ID that
    /// is short makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public Dictionary<string, int> GetNotEnoughIdCount(InventoryData[] requireData)
    {
        Dictionary<string, int> notEnoughId = new Dictionary<string, int>();

        for (int i = 0; i < requireData.Length; i++)
        {
            string id = requireData[i].ID;
            int count = requireData[i].Count;
            if (!GetCheckCount(id, count))
            {
                notEnoughId.Add(id, GetNotEnoughCount(id, count));
            }
        }
        return notEnoughId;
    }

    /// <summary>
    /// Same as the InventoryData overload, for InventoryTypeData requirements.
    /// </summary>
    public Dictionary<string, int> GetNotEnoughIdCount(InventoryTypeData[] requireData)
    {
        Dictionary<string, int> notEnoughId = new Dictionary<string, int>();

        for (int i = 0; i < requireData.Length; i++)
        {
            string id = requireData[i].ID;
            int count = requireData[i].Count;
            if (!GetCheckCount(id, count))
            {
                notEnoughId.Add(id, GetNotEnoughCount(id, count));
            }
        }
        return notEnoughId;
    }
    /// <summary>
    /// Adds the entry even when stock covers the need: with 8 in stock and a need of 5, the value
    /// is 3.
    /// </summary>
    public Dictionary<string, int> GetNotEnoughIdCount(string _id, int _count)
    {
        Dictionary<string, int> notEnoughId = new Dictionary<string, int>();
        notEnoughId.Add(_id, GetNotEnoughCount(_id, _count));
        return notEnoughId;
    }
    /// <summary>
    /// Takes parallel arrays where _counts[i] is the need for _ids[i]; otherwise it applies the
    /// same filter as the array overloads.
    /// </summary>
    public Dictionary<string, int> GetNotEnoughIdCountSecondMethod(string[] _ids, int[] _counts)
    {
        Dictionary<string, int> notEnoughId = new Dictionary<string, int>();

        for (int i = 0; i < _ids.Length; i++)
        {
            string id = _ids[i];
            int count = _counts[i];
            if (!GetCheckCount(id, count))
            {
                notEnoughId.Add(id, GetNotEnoughCount(id, count));
            }
        }
        return notEnoughId;
    }
}
