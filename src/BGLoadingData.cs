using System.Collections.Generic;

using ProtoBuf;

/// <summary>
/// Replies of the log-in and of the map request. Times are milliseconds of DateTime.Now
/// (TimeConverter).
/// </summary>
public partial class BGLoadingData
{
	#region ProtoType Loading Response

	/// <summary>
	/// The log-in reply. data.name and data.count are parallel lists: name[0] is the farm name,
	/// count[0] gold, count[1] rubies, count[2] level, count[3] experience inside the level,
	/// count[6] and count[7] the barn and silo maximum (name[1..7] hold their labels), and from
	/// index 8 on each entry is an item ID with its count. crabTime and lilyTime are the
	/// milliseconds until the crab and the lily may come back (0: at once). achievements holds the
	/// IDs of the achievement tiers claimed on the farm. A refused log-in has empty lists.
	/// </summary>
	[ProtoContract()]
	public class BGLoadingDataResponse
	{
		[ProtoMember(1)]
		public string login;

		[ProtoMember(2)]
		public string pass;

		[ProtoMember(4)]
		public long crabTime;

		[ProtoMember(5)]
		public long lilyTime;

		[ProtoMember(6)]
		public Data data;

		[ProtoMember(7)]
		public BGPlayServices.AchievementsLoadingData achievements;

		[ProtoContract()]
		public class Data
		{
			[ProtoMember(1)]
			public List<string> name = new List<string>();

			[ProtoMember(2)]
			public List<int> count = new List<int>();
		}
	}

	/// <summary>
	/// A farm's map: every object on it, with what it holds.
	/// </summary>
	[ProtoContract()]
	public class BGUserMapResponse
	{
		[ProtoMember(2)]
		public List<BGMapObject> item = new List<BGMapObject>();
	}

	/// <summary>
	/// One object on the map: building ID (id_type), its UID (id_obj), its bottom-left cell,
	/// whether it is mirrored, its state (TypesData.STATE_IN_PROGRESS while being built,
	/// STATE_READY when the building is finished but not yet opened, STATE_BUILT after; a mine
	/// not yet bought is "STILL_NOT_BUILT"), the construction start, the goods in it and its
	/// production slots.
	/// </summary>
	[ProtoContract()]
	public class BGMapObject
	{
		[ProtoMember(1)]
		public string id_type;

		[ProtoMember(2)]
		public string id_obj;

		[ProtoMember(3)]
		public int x;

		[ProtoMember(4)]
		public int y;

		[ProtoMember(5)]
		public bool invert;

		[ProtoMember(6)]
		public string state;

		[ProtoMember(7)]
		public long timeStart;

		[ProtoMember(9)]
		public List<BGMapInventory> inventory = new List<BGMapInventory>();

		[ProtoMember(10)]
		public int slots;
	}

	/// <summary>
	/// One good in a map object: a crop on a field, a product of an animal, an item queued in or
	/// finished by a production building, a find in the mine. state is STATE_IN_PROGRESS (growing,
	/// or waiting in the queue) or STATE_READY.
	/// </summary>
	[ProtoContract()]
	public class BGMapInventory
	{
		[ProtoMember(1)]
		public string id_type;

		[ProtoMember(2)]
		public string id_obj;

		[ProtoMember(3)]
		public string state;

		[ProtoMember(4)]
		public long timeStart;
	}

	#endregion
}
