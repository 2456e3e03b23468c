using System;
using System.Xml.Serialization;

/// <summary>
/// One price entry of a building or an item: &lt;ResourceType Type="TYPE_RESOURCE_GOLD" Value="40"/&gt;
/// (Type is TypesData.TYPE_RESOURCE_GOLD or TYPE_RESOURCE_RUBY).
/// </summary>
[Serializable]
public class ResourceType
{
	[XmlAttribute]
	public string Type;

	[XmlAttribute]
	public int Value;
}
