using System;

/// <summary>
/// Experience data. As a row of the level table (StaticData.GAME_LEVEL_DATA_FILE_NAME) it gives a
/// Level and the Experience needed to go from it to the next level; as the ExperienceData of an
/// item or building it gives the experience added when it is made, harvested or bought
/// (AddedExperienceForBuy).
/// </summary>
[Serializable]
public class LevelType
{
	public int Level;
	public int Experience;
	public int AddedExperienceForBuy;
}
