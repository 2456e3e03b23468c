using System.Collections.Generic;

/// <summary>
/// What LocalStorageDataManager keeps: the tutorial's steps with their progress (Disabled = done,
/// EventCounter).
/// </summary>
public class LocalStorageData
{
	public List<TutorialData> tutorialData = new List<TutorialData>();
}
