using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Reads the binary copy of a data file: a Resources asset with the .bytes extension (the copy of
/// "Data/tutorial" is asked for as "Data/tutorial.bin" and lives in Resources/Data/tutorial.bin.bytes)
/// holding the same List&lt;T&gt; XML as the file it copies.
/// </summary>
public class BGDataSaver<T>
{
	/// <summary>
	/// The rows of the copy. A missing copy gives an empty list.
	/// </summary>
	public List<T> Load(string fileName)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(fileName);

		if (textAsset == null || textAsset.bytes == null || textAsset.bytes.Length == 0)
		{
			return new List<T>();
		}

		XmlSerializer serializer = new XmlSerializer(typeof(List<T>));

		using (MemoryStream stream = new MemoryStream(textAsset.bytes))
		{
			List<T> rows = serializer.Deserialize(stream) as List<T>;

			return rows ?? new List<T>();
		}
	}
}
