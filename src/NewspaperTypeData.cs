/*
 * Describes one newspaper: its number and name, the roadside sale offers it lists, and the scene
 * object that shows it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class NewspaperTypeData {
	public int PaperNumber { get; set; }
	public string PaperName { get; set; }
	public List<RoadSideTypeData> PaperOnSales { get; set; }
	public GameObject paperObject;
}
