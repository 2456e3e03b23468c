using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads a data file of rows of T. The file is a Resources text asset (fileName is its path under
/// Resources without extension) holding the XML form of List&lt;T&gt;:
/// &lt;ArrayOfT&gt;&lt;T&gt;...&lt;/T&gt;...&lt;/ArrayOfT&gt;, where T is the row class name (for example
/// &lt;ArrayOfVFXTypeData&gt;&lt;VFXTypeData&gt;...). A public field is an element of the same name;
/// a missing element keeps the field's default.
/// </summary>
public class XMLManager<T>
{
	/// <summary>
	/// The rows of the file, in file order. A missing file gives an empty list; a file that is not
	/// valid XML of this form throws.
	/// </summary>
	public List<T> Load(string fileName)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(fileName);

		if (textAsset == null || string.IsNullOrEmpty(textAsset.text))
		{
			return new List<T>();
		}

		XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

		using (StringReader reader = new StringReader(textAsset.text))
		{
			List<T> rows = serializer.Deserialize(reader) as List<T>;

			return rows ?? new List<T>();
		}
	}
}
