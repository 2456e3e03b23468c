using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// How a thing looks on the map: the pooled prefab (objectName) with its local position and scale,
/// the animation names it plays, and the state it stands for (a growth stage "1".."4" of a crop,
/// for example). Data files write the names as attributes and the vectors as elements:
/// &lt;BuildingType objectName="building_bakery" click="click" work="work"&gt;&lt;Vector&gt;&lt;x&gt;0&lt;/x&gt;&lt;y&gt;0.5&lt;/y&gt;&lt;z&gt;0&lt;/z&gt;&lt;/Vector&gt;&lt;/BuildingType&gt;.
/// A zero ScaleVector means unit scale.
/// </summary>
[Serializable]
public class GameObjectType
{
	[XmlAttribute]
	public string objectName;

	/// <summary>The scene object an effect attaches to (the water splash effect).</summary>
	[XmlAttribute]
	public string targetObjectName;

	[XmlAttribute]
	public string state;

	public Vector3 Vector;
	public Vector3 ScaleVector;

	// Animation names.
	[XmlAttribute]
	public string idle;

	[XmlAttribute]
	public string click;

	[XmlAttribute]
	public string work;

	[XmlAttribute]
	public string done;

	[XmlAttribute]
	public string walk;

	[XmlAttribute]
	public string eating;

	[XmlAttribute]
	public string happy;

	[XmlAttribute]
	public string base_idle;

	[XmlAttribute]
	public string special_Idle_1;
}
