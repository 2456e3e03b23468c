using System;
using System.Xml.Serialization;

/// <summary>
/// A point as data files write it: &lt;Name x="1.5" y="-2" z="0"/&gt; (left-out attributes are 0).
/// GOM turns lists of them into engine vectors.
/// </summary>
[Serializable]
public class SerializableVector
{
	[XmlAttribute]
	public float x;

	[XmlAttribute]
	public float y;

	[XmlAttribute]
	public float z;
}
