/// <summary>
/// The data slot of an achievement row on screen. The row reads the play services' achievement
/// instead, so nothing is kept here.
/// </summary>
public class AchievementData
{
}
