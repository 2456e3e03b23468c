using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Counts the player's progress toward the achievements. Each game action adds to one achievement
/// group ("Orders", "Harvest", ...); every tier of that group (rows "Orders_1".."Orders_3" of the
/// achievement file) gets the steps reported to the play services, and a tier whose steps are
/// reached is announced with the unlock banner. The progress is the tiers' steps on the play
/// services (which the achievements screen reads); nothing is counted while they are not connected.
/// </summary>
public class AchievementHandler : MonoBehaviour
{
    #region Members
    public const string achievActionTypeBuildings = "Buildings";
    public const string achievActionTypeHarvest = "Harvest";
    public const string achievActionTypeRoadsideShop = "RoadsideShop";
    public const string achievActionTypeNewspaper = "Newspaper";
    public const string achievActionTypeDecor = "Decor";

    /// <summary>
    /// The group of the orders sent.
    /// </summary>
    public string achievActionTypeOrdersSent = "Orders";

    /// <summary>
    /// The achievement tiers by ID. Read from the achievement file; the achievements screen
    /// replaces the entries with the tiers it shows.
    /// </summary>
    public Dictionary<string, AchievementTypeData> achievementsTypeData = new Dictionary<string, AchievementTypeData>();

    /// <summary>
    /// Every tier of the achievement file, which the counting goes by (the screen's changes to
    /// achievementsTypeData do not touch it).
    /// </summary>
    private List<AchievementTypeData> achievementsData;
    #endregion

    public static AchievementHandler get { get { return Singleton<AchievementHandler>.Instance; } }

    /// <summary>
    /// Reads the achievement file once.
    /// </summary>
    public void Initialization()
    {
        if (achievementsData != null)
        {
            return;
        }

        XMLManager<AchievementTypeData> xml = new XMLManager<AchievementTypeData>();
        achievementsData = xml.Load(StaticData.GAME_ACHIEVEMENT_DATA_FILE_NAME).Where(b => !string.IsNullOrEmpty(b.ID) && !string.IsNullOrEmpty(b.Name)).ToList();

        for (int i = 0; i < achievementsData.Count; i++)
        {
            achievementsTypeData[achievementsData[i].ID] = achievementsData[i];
        }
    }

    #region Actions

    /// <summary>
    /// A building was bought and placed.
    /// </summary>
    public void Buildings(string buildingID, int buildingCount)
    {
        Achievement_Add(achievActionTypeBuildings, buildingCount);
    }

    /// <summary>
    /// Goods were collected from an animal, a building or the mine (collected false: counted
    /// nowhere).
    /// </summary>
    public void Inventory(bool collected, string inventoryID, int inventoryCount)
    {
        if (collected)
        {
            Achievement_Add(achievActionTypeHarvest, inventoryCount);
        }
    }

    public void Orders(string actionType, int ordersCount)
    {
        Achievement_Add(actionType, ordersCount);
    }

    /// <summary>
    /// Gold earned by a sale in the roadside shop.
    /// </summary>
    public void RoadSideShop(int gold)
    {
        Achievement_Add(achievActionTypeRoadsideShop, gold);
    }

    /// <summary>
    /// An item was put up for sale, so it shows in the newspaper.
    /// </summary>
    public void Newspaper()
    {
        Achievement_Add(achievActionTypeNewspaper, 1);
    }

    /// <summary>
    /// Gold spent on a decoration.
    /// </summary>
    public void Decor(int gold)
    {
        Achievement_Add(achievActionTypeDecor, gold);
    }

    #endregion

    /// <summary>
    /// Adds to a group's progress. Every tier of the group that is not yet reached gets the steps
    /// reported; a tier reached now is announced once. Example: tiers of 5, 20 and 50 with 4 done,
    /// adding 2 announces tier 1 and reports 2 steps to tiers 1, 2 and 3.
    /// </summary>
    private void Achievement_Add(string group, int steps)
    {
        if (steps <= 0 || string.IsNullOrEmpty(group) || !BGPlayServices.Instance.IsConnected())
        {
            return;
        }

        Initialization();

        List<AchievementTypeData> tiers = achievementsData.Where(b => GetGroup(b.Name) == group).OrderBy(b => b.Level).ToList();
        for (int i = 0; i < tiers.Count; i++)
        {
            int target = GetSteps(tiers[i]);
            int progressBefore = GooglePlayManager.Instance.GetAchievement(tiers[i].ID).CurrentSteps;
            if (progressBefore >= target)
            {
                continue;
            }

            BGPlayServices.Instance.IncrementAchievement(tiers[i].ID, Mathf.Min(steps, target - progressBefore));

            if (progressBefore + steps >= target)
            {
                Achievement_Unlocked(group, tiers[i]);
            }
        }
    }

    private void Achievement_Unlocked(string group, AchievementTypeData achievementTypeData)
    {
        // The group's row on the achievements screen shows its claim button, the shells glow, and
        // the screen reloads the tiers when it opens next.
        if (!BGPlayServices.Instance.newAchievements.Contains(group))
        {
            BGPlayServices.Instance.newAchievements.Add(group);
        }
        BGPlayServices.Instance.achievementUpdated = true;
        UIAchievements.get.HighlightShells();

        UIAchievementUnlocked.get.UI_DoVisibleByAchievementName(achievementTypeData.Name);
    }

    /// <summary>
    /// "Harvest_2" belongs to the group "Harvest".
    /// </summary>
    private string GetGroup(string achievementName)
    {
        return achievementName.Length > 2 ? achievementName.Remove(achievementName.Length - 2) : achievementName;
    }

    private int GetSteps(AchievementTypeData achievementTypeData)
    {
        return (achievementTypeData.Exp != null && achievementTypeData.Exp.Count > 0) ? Mathf.Max(1, achievementTypeData.Exp[0]) : 1;
    }
}
