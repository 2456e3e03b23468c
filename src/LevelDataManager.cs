using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Changes the level and experience kept by LevelHandler and tells the rest of the game about it.
/// </summary>
public class LevelDataManager : MonoBehaviour
{
    /// <summary>
    /// Reads the level file. Each row gives a level and the experience it needs for the next one;
    /// the result is indexed by level.
    /// </summary>
    public int[] LoadExperienceLevelTable()
    {
        XMLManager<LevelType> xml = new XMLManager<LevelType>();
        var rows = xml.Load(StaticData.GAME_LEVEL_DATA_FILE_NAME);

        List<LevelType> levels = rows != null ? rows.Where(b => b.Level > 0).OrderBy(b => b.Level).ToList() : new List<LevelType>();

        int maxLevel = levels.Count > 0 ? levels[levels.Count - 1].Level : 1;
        int[] table = new int[maxLevel + 1];
        for (int i = 0; i < levels.Count; i++)
        {
            table[levels[i].Level] = levels[i].Experience;
        }
        // A level the file leaves out needs as much as the level below it.
        for (int i = 2; i < table.Length; i++)
        {
            if (table[i] <= 0)
            {
                table[i] = table[i - 1];
            }
        }
        if (table.Length > 1 && table[1] <= 0)
        {
            table[1] = 1;
        }
        return table;
    }

    /// <summary>
    /// Adds experience and raises the level for as long as the experience reaches the table's value
    /// for the current level; what is left over carries into the new level. For example, at level 2
    /// needing 30 with 25 gathered, adding 40 gives level 3 with 35. At the highest level the
    /// experience stops at that level's value.
    /// </summary>
    public void AddExperience(int experienceAmount)
    {
        if (experienceAmount <= 0)
        {
            return;
        }

        LevelHandler levelHandler = LevelHandler.get;
        int[] table = levelHandler.ExperienceLevelTable;

        levelHandler.Experience += experienceAmount;

        int levelBefore = levelHandler.Level;
        while (levelHandler.Level < levelHandler.MaxLevel && levelHandler.Experience >= table[levelHandler.Level])
        {
            levelHandler.Experience -= table[levelHandler.Level];
            levelHandler.Level++;
        }

        if (levelHandler.Level >= levelHandler.MaxLevel && levelHandler.Experience > table[levelHandler.MaxLevel])
        {
            levelHandler.Experience = table[levelHandler.MaxLevel];
        }

        TutorialHandler.get.Check_Expirience_Add();

        for (int newLevel = levelBefore + 1; newLevel <= levelHandler.Level; newLevel++)
        {
            Level_Add(newLevel);
        }

        UILevel.get.UI_DoUpdate_Value();
    }

    /// <summary>
    /// What a new level opens: its gifts, the new-level window, the tutorial steps of that level,
    /// the order board and courier from level 4 and one more order slot on each level after that.
    /// </summary>
    private void Level_Add(int newLevel)
    {
        Level_Gifts_Add(newLevel);
        UINewLevel.get.UI_DoVisible();

        if (newLevel >= 4)
        {
            if (!UIOrders.get.inited)
            {
                UIOrders.get.UI_DoInit();
                CharacterOrderCourierHandler.get.Character_Check();
            }
            else
            {
                // The new order takes the slot after the ones on the board, while the board has a
                // free slot.
                int ordersCount = UIOrders.get.ordersObjects.Count(o => o != null);
                if (ordersCount < UIOrders.get.ordersTableMaxCount)
                {
                    UIOrders.get.newIndex = ordersCount;
                    UIOrders.get.Network_GetDataNewLevel();
                }
            }
        }

        TutorialHandler.get.Check_Level_Add();
        TutorialHandler.get.Check_Tutorial();
    }

    /// <summary>
    /// The level's gifts (level_gifts.xml), which the server gives on its side too: gold and rubies
    /// to the coins, goods to the barn or silo, a building to the store, where it is placed free.
    /// </summary>
    private void Level_Gifts_Add(int newLevel)
    {
        InventoryData[] gifts = InventoryHandler.get.data.GetLevelsGiftsThisLevel(newLevel);
        for (int i = 0; i < gifts.Length; i++)
        {
            if (gifts[i].Type == TypesData.TYPE_GIFT_COIN_GOLD)
            {
                ResourceHandler.get.data.AddGold(gifts[i].Count);
            }
            else if (gifts[i].Type == TypesData.TYPE_GIFT_COIN_RUBY)
            {
                ResourceHandler.get.data.AddRuby(gifts[i].Count);
            }
            else if (gifts[i].Type == TypesData.TYPE_GIFT_BUILDING)
            {
                for (int n = 0; n < gifts[i].Count; n++)
                {
                    BuildingData building = BuildingHandler.get.data.GetBuildingDataByID(gifts[i].ID);
                    // Named as the server names the level's gift, so that placing it names the same decor.
                    building.UID = gifts[i].ID + "_level" + newLevel + "_" + n;
                    BuildingHandler.get.data.DeletedDecorBuilding_Add(building);
                }
            }
        }

        InventoryData[] goods = InventoryHandler.get.data.GetLevelsInventoryGiftsThisLevel(newLevel);
        for (int i = 0; i < goods.Length; i++)
        {
            InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(goods[i].ID);
            InventoryHandler.get.data.AddInventoryWithoutCheck(inventoryData, goods[i].Count);
            UIInventoryBar.get.DoVisible_ByType(inventoryData.Type);
        }
    }
}
