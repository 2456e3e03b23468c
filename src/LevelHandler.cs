using UnityEngine;

/// <summary>
/// Holds the player's level and the experience gathered inside that level, and the table of how
/// much experience each level needs. Experience starts again from zero at every new level.
/// </summary>
public class LevelHandler : MonoBehaviour
{
    #region Members
    public LevelDataManager levelDataManager;

    public int Level = 1;
    public int Experience;

    /// <summary>
    /// Indexed by level: the experience needed to go from that level to the next. Entry 0 is
    /// unused.
    /// </summary>
    private int[] experienceLevelTable;
    #endregion

    #region Accessors
    public static LevelHandler get { get { return Singleton<LevelHandler>.Instance; } }

    public LevelDataManager data { get { return levelDataManager; } }

    /// <summary>
    /// Read from the level data file the first time it is asked for.
    /// </summary>
    public int[] ExperienceLevelTable
    {
        get
        {
            if (experienceLevelTable == null)
            {
                experienceLevelTable = data.LoadExperienceLevelTable();
            }
            return experienceLevelTable;
        }
    }

    /// <summary>
    /// The highest level the table can take the player to.
    /// </summary>
    public int MaxLevel
    {
        get { return ExperienceLevelTable.Length - 1; }
    }
    #endregion

    /// <summary>
    /// Slot 2 of the load response holds the level and slot 3 the experience inside it.
    /// </summary>
    public void Network_UpdateData(object networkResponseData)
    {
        BGLoadingData.BGLoadingDataResponse loadingData = networkResponseData as BGLoadingData.BGLoadingDataResponse;

        Level = Mathf.Clamp(loadingData.data.count[2], 1, MaxLevel);
        Experience = Mathf.Max(0, loadingData.data.count[3]);
    }
}
