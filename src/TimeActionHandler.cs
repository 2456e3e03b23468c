using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Runs every timer of the map (crops, animal products, production queues, constructions). Each
/// timer is kept under a UID; every frame a running timer reports its progress through onUpdate,
/// and a finished one is dropped and reports through onDone with the item it makes.
/// </summary>
public class TimeActionHandler : MonoBehaviour
{
    #region Members
    public TimeActionDataManager timeActionDataManager;

    /// <summary>
    /// The running timers by UID, with the item each one produces (null for a construction) and
    /// their callbacks.
    /// </summary>
    public Dictionary<string, TimeActionData> timeActionsCache = new Dictionary<string, TimeActionData>();
    #endregion

    #region Accessors
    public static TimeActionHandler get { get { return Singleton<TimeActionHandler>.Instance; } }

    public TimeActionDataManager data { get { return timeActionDataManager; } }
    #endregion

    /// <summary>
    /// Starts following a timer. A timer already kept under the same UID is replaced. The item
    /// (an InventoryData, or null for a construction) is what onDone receives; onUpdate receives
    /// the TimeAction. The type (TIME_ACTION_TYPE_BUILDING for a construction) is not kept: it does
    /// not change how the timer runs.
    /// </summary>
    public void TimeAction_Add(string uid, TimeAction timeAction, InventoryData inventoryData, Action<object> onDone, Action<object> onUpdate, string timeActionType = "")
    {
        if (string.IsNullOrEmpty(uid) || timeAction == null)
        {
            return;
        }

        TimeActionData timeActionData = new TimeActionData();
        timeActionData.timeAction = timeAction;
        timeActionData.inventoryData = inventoryData;
        timeActionData.onComplete = onDone;
        timeActionData.onUpdate = onUpdate;

        timeActionsCache[uid] = timeActionData;
    }

    /// <summary>
    /// The running timer kept under the UID, or null.
    /// </summary>
    public TimeAction GetTimeActionByUID(string uid)
    {
        TimeActionData timeActionData;
        if (uid != null && timeActionsCache.TryGetValue(uid, out timeActionData))
        {
            return timeActionData.timeAction;
        }
        return null;
    }

    /// <summary>
    /// Finishes the timer at once: it is marked as sped up and its onDone runs now. The caller has
    /// already paid for it.
    /// </summary>
    public void SpeedUp(string uid)
    {
        TimeAction timeAction = GetTimeActionByUID(uid);
        if (timeAction == null)
        {
            return;
        }

        timeAction.SpeedUp = true;
        timeAction.EndTime = DateTime.Now;
        Complete(uid);
    }

    /// <summary>
    /// The ruby price of finishing the timer now: the remaining time in started minutes raised to
    /// the same power as the order board's skip price, at least one ruby; nothing once the timer is
    /// done. For example, 30 s left costs 1, 100 minutes 5, 1000 minutes 13.
    /// </summary>
    public int SpeedUp_Coast(TimeAction timeAction)
    {
        if (timeAction == null)
        {
            return 0;
        }

        double remainingSeconds = timeAction.RemainingTime.TotalSeconds;
        if (remainingSeconds <= 0)
        {
            return 0;
        }

        int minutes = (int)Math.Ceiling(remainingSeconds / 60.0);
        int cost = (int)Math.Pow(minutes, 0.37593984962406);
        return Math.Max(1, cost);
    }

    /// <summary>
    /// A remaining or total time as text: "1h 05m", "2m 30s", "45s"; "Complete" once nothing is
    /// left.
    /// </summary>
    public string TimeToString(TimeSpan time)
    {
        int totalSeconds = (int)Math.Ceiling(time.TotalSeconds);
        if (totalSeconds <= 0)
        {
            return "Complete";
        }

        int hours = totalSeconds / 3600;
        int minutes = (totalSeconds % 3600) / 60;
        int seconds = totalSeconds % 60;

        if (hours > 0)
        {
            return string.Format("{0}h {1:00}m", hours, minutes);
        }
        if (minutes > 0)
        {
            return string.Format("{0}m {1:00}s", minutes, seconds);
        }
        return string.Format("{0}s", seconds);
    }

    public string TimeToString(double seconds)
    {
        return TimeToString(TimeSpan.FromSeconds(seconds));
    }

    /// <summary>
    /// The words put before an item's time in its info panel: crops and tree fruit grow, the rest is
    /// made.
    /// </summary>
    public string GetTimeText(string inventoryType, string inventoryForType)
    {
        if (inventoryType == TypesData.TYPE_INVENTORY_SILO || inventoryForType == TypesData.TYPE_PRODUCTION_TREE || inventoryForType == TypesData.TYPE_FIELD)
        {
            return "Grow time: ";
        }
        return "Production time: ";
    }

    /// <summary>
    /// Drops every timer without running it (the map they belong to is being replaced).
    /// </summary>
    public void Clear()
    {
        timeActionsCache.Clear();
    }

    void Update()
    {
        if (timeActionsCache.Count == 0)
        {
            return;
        }

        // A copy of the keys, because the callbacks add and remove timers.
        string[] uids = timeActionsCache.Keys.ToArray();
        for (int i = 0; i < uids.Length; i++)
        {
            TimeActionData timeActionData;
            if (!timeActionsCache.TryGetValue(uids[i], out timeActionData))
            {
                continue;
            }

            // A sped-up timer counts as complete.
            if (timeActionData.timeAction.PercentageComplete >= 1f)
            {
                Complete(uids[i]);
            }
            else
            {
                if (timeActionData.onUpdate != null)
                {
                    timeActionData.onUpdate(timeActionData.timeAction);
                }
            }
        }
    }

    /// <summary>
    /// The timer is taken out before onDone runs, so onDone may start a new timer under the same
    /// UID.
    /// </summary>
    private void Complete(string uid)
    {
        TimeActionData timeActionData;
        if (!timeActionsCache.TryGetValue(uid, out timeActionData))
        {
            return;
        }

        timeActionsCache.Remove(uid);

        // The timer and the item it made are ready from now on.
        timeActionData.timeAction.State = TypesData.STATE_READY;
        if (timeActionData.inventoryData != null && timeActionData.inventoryData.TimeAction != null)
        {
            timeActionData.inventoryData.TimeAction.State = TypesData.STATE_READY;
        }

        if (timeActionData.onComplete != null)
        {
            timeActionData.onComplete(timeActionData.inventoryData);
        }
    }
}
