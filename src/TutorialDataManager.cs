/*
 * Builds a TutorialData from a TutorialTypeData loaded elsewhere by copying the fields the two
 * types share.
 */
using System;
using UnityEngine;

public class TutorialDataManager : MonoBehaviour
{
    public TutorialHandler tutorialHandler;

    /// <summary>
    /// Fields are copied one by one; EventCounter is left at 0, while EventOrderFrom and
    /// ArrowTarget are left null, so callers that need them must set them afterwards.
    /// </summary>
    public TutorialData GetDataFromTypeData(TutorialTypeData typeData)
    {
        return new TutorialData()
        {
            ID              = typeData.ID,
            Name            = typeData.Name,
            Type            = typeData.Type,
            RequireLevel    = typeData.RequireLevel,
            Priority        = typeData.Priority,
            Disabled        = typeData.Disabled,
            StartEvent      = typeData.StartEvent,
            EventGame       = typeData.EventGame,
            EventCount      = typeData.EventCount,
            TargetType      = typeData.TargetType,
            TargetID        = typeData.TargetID,
            TargetUID       = typeData.TargetUID,
            UIType          = typeData.UIType,
            UIEvent         = typeData.UIEvent,
            UIEventTarget   = typeData.UIEventTarget,
            UIName          = typeData.UIName,
            UIMessage       = typeData.UIMessage,
            UITarget        = typeData.UITarget,
            UITargetValue   = typeData.UITargetValue,
            CameraTarget    = typeData.CameraTarget
        };
    }
}
