using System;
using System.Collections.Generic;

/// <summary>
/// An achievement tier: a row of the achievement file (StaticData.GAME_ACHIEVEMENT_DATA_FILE_NAME)
/// or one made from the play services' achievement. Name ends in "_" and the tier (1..3), for
/// example "Harvest_2"; the part before is the achievement's group. ID is the play services' ID,
/// DescriptionID the text shown under the name, Level the tier and Exp the steps the tier needs
/// (one value).
/// </summary>
[Serializable]
public class AchievementTypeData
{
	public string ID;
	public string Name;
	public string DescriptionID;
	public int Level;
	public List<int> Exp;
}
