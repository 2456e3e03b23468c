/*
 * Static definition of one tutorial step that TutorialInit loads as a list and turns into run-time
 * tutorial data. It names the start and game events with their count, the required level and
 * priority, and the UI text, targets and camera targets.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
[System.Serializable]
public class TutorialTypeData {

	public string ID;

	public string Name;

	public string Type;

	public int RequireLevel;

	public int Priority;

	public bool Disabled;

	public string StartEvent;
	public string EventGame;
	public int EventCount;

	public string TargetType;
	public List<string> TargetID;
	public List<string> TargetUID;

	public string UIType;
	public string UIEvent;
	public string UIEventTarget;

	public string UIName;
	public string UIMessage;

	public string UITarget;
	public string UITargetValue;

	public string ArrowTarget;

	public int EventCounter;

	public List<CellVector> CameraTarget;

	//###########################   methods   ###########################
	public TutorialTypeData() {
	}
}
