using System.Collections.Generic;

using ProtoBuf;

/// <summary>
/// What one dig in the mine found: item IDs with the UID each find keeps in the mine until it
/// is collected. Both lists have the same length; they are empty when the dig was refused.
/// </summary>
public partial class BGMine
{
	#region ProtoType Mine Response

	[ProtoContract()]
	public class BGMineResponse
	{
		[ProtoMember(1)]
		public List<string> id_type = new List<string>();

		[ProtoMember(2)]
		public List<string> id_obj = new List<string>();
	}

	#endregion
}
