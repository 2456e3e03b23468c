using System.Collections.Generic;

using ProtoBuf;

/// <summary>
/// The newspaper: other farmers' unsold listings as parallel lists (listing UID, item ID, count,
/// price, the seller's ID and farm name), advertised ones first.
/// </summary>
public partial class BGMagazine
{
	#region ProtoType Magazine Response

	[ProtoContract()]
	public class BGMagazineResponse
	{
		[ProtoMember(1)]
		public List<string> id_obj = new List<string>();

		[ProtoMember(2)]
		public List<string> typeID = new List<string>();

		[ProtoMember(3)]
		public List<int> count = new List<int>();

		[ProtoMember(4)]
		public List<int> price = new List<int>();

		[ProtoMember(5)]
		public List<string> userID = new List<string>();

		[ProtoMember(6)]
		public List<string> farmName = new List<string>();
	}

	#endregion
}
