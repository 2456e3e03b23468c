/*
 * Holds one tutorial step: its identity and gating values, the event that starts and counts it,
 * the objects it targets, the camera cells it shows, and the UI text and element it points at.
 */
using System.Collections.Generic;

public class TutorialData
{
    // System
    public string ID;
    public string Name;
    public string Type;
    public int RequireLevel;
    public int Priority;
    public bool Disabled;

    // Event
    public string StartEvent, EventGame;
    public int EventCount, EventCounter;
    public List<string> EventOrderFrom;

    // Action
    public string TargetType;
    public List<string> TargetID;
    public List<string> TargetUID;
    public List<CellVector> CameraTarget;

    // UI
    public string UIType, UIEvent, UIEventTarget, UIName, UIMessage, UITarget, UITargetValue, ArrowTarget;

}
