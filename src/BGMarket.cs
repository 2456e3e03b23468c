using System.Collections.Generic;

using ProtoBuf;

namespace BGMarket
{
	/// <summary>
	/// A roadside shop: its paid slots (marketSize) and its listings as parallel lists, in slot
	/// order: listing UID, item ID, count, price, sold, the end of its advertisement (ms of
	/// DateTime.Now, 0 when not advertised), advertised, and the buyer's ID, farm name and social
	/// ID once sold. userID is the shop owner's ID, frienID the ID a visitor buys from.
	/// </summary>
	[ProtoContract()]
	public class BGMarketResponse
	{
		[ProtoMember(1)]
		public int marketSize;

		[ProtoMember(2)]
		public string userID;

		[ProtoMember(3)]
		public string frienID;

		[ProtoMember(4)]
		public List<string> id_obj = new List<string>();

		[ProtoMember(5)]
		public List<string> id_type = new List<string>();

		[ProtoMember(6)]
		public List<int> count = new List<int>();

		[ProtoMember(7)]
		public List<int> price = new List<int>();

		[ProtoMember(8)]
		public List<bool> sold = new List<bool>();

		[ProtoMember(9)]
		public List<long> timeEnd = new List<long>();

		[ProtoMember(10)]
		public List<bool> isAd = new List<bool>();

		[ProtoMember(11)]
		public List<string> id_buyer = new List<string>();

		[ProtoMember(12)]
		public List<string> farmName = new List<string>();

		[ProtoMember(13)]
		public List<string> facebookID = new List<string>();
	}
}
