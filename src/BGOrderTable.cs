using System.Collections.Generic;

using ProtoBuf;

/// <summary>
/// The order board reply. The lists are parallel, one entry per order: reward experience and
/// gold, customer (0..5), UID, whether it is done and waits for its reward, the goods asked, the
/// board slot (index; -1 for a done order, which has left its slot) and the milliseconds left of
/// the wait after a discard (0: the order can be filled). Done orders come first. itemGold is the
/// golden order (from level 6): its UID, the milliseconds left and its bonus ("ruby" or an item ID).
/// </summary>
public partial class BGOrderTable
{
	#region ProtoType Order Table Response

	[ProtoContract()]
	public class BGOrderTableResponse
	{
		[ProtoMember(1)]
		public string userID;

		[ProtoMember(2)]
		public List<int> exp = new List<int>();

		[ProtoMember(3)]
		public List<int> gold = new List<int>();

		[ProtoMember(4)]
		public List<int> id_customer = new List<int>();

		[ProtoMember(5)]
		public List<string> id_obj = new List<string>();

		[ProtoMember(6)]
		public List<bool> isDone = new List<bool>();

		[ProtoMember(7)]
		public List<BGOrderTableItem> item = new List<BGOrderTableItem>();

		[ProtoMember(8)]
		public List<int> index = new List<int>();

		[ProtoMember(9)]
		public List<long> timeEnd = new List<long>();

		[ProtoMember(10, IsRequired = true)]
		public BGOrderTableGoldItem itemGold = new BGOrderTableGoldItem();
	}

	/// <summary>
	/// The goods of one order: item IDs and the count of each.
	/// </summary>
	[ProtoContract()]
	public class BGOrderTableItem
	{
		[ProtoMember(1)]
		public List<string> id_type = new List<string>();

		[ProtoMember(2)]
		public List<int> count = new List<int>();
	}

	[ProtoContract()]
	public class BGOrderTableGoldItem
	{
		[ProtoMember(1)]
		public string id_obj = string.Empty;

		[ProtoMember(2)]
		public string id_type = string.Empty;

		[ProtoMember(3)]
		public int count;

		[ProtoMember(4)]
		public long timeEnd;
	}

	#endregion
}
