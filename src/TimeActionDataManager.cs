using UnityEngine;

/// <summary>
/// Copies of time actions, so that a job started from catalogue data never changes the catalogue.
/// </summary>
public class TimeActionDataManager : MonoBehaviour
{
    /// <summary>
    /// A new TimeAction with every value of the source (null for null).
    /// </summary>
    public TimeAction GetTypeDataClone(TimeAction sourceTimeAction)
    {
        if (sourceTimeAction == null)
        {
            return null;
        }

        TimeAction timeAction = new TimeAction();
        timeAction.Type = sourceTimeAction.Type;
        timeAction.DurationInSeconds = sourceTimeAction.DurationInSeconds;
        timeAction.StartTime = sourceTimeAction.StartTime;
        timeAction.EndTime = sourceTimeAction.EndTime;
        timeAction.State = sourceTimeAction.State;
        timeAction.SpeedUp = sourceTimeAction.SpeedUp;
        return timeAction;
    }
}
