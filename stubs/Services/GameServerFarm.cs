// Stand-in for the game's server: what it keeps of one farm (tests read it through GameServer.GetFarm).
using System.Collections.Generic;

namespace GameServerStandIn
{
	/// <summary>
	/// One farm as the server keeps it. Times are milliseconds of DateTime.Now (GameServer.NowMs).
	/// The fields are public so that tests can read (and, for setting up, change) them.
	/// </summary>
	public class Farm
	{
		public string login;
		public string pass;
		/// <summary>Linked social or play-services account, if any.</summary>
		public string account;
		public string facebookID = string.Empty;
		/// <summary>A market bot: only its shop is used; it restocks.</summary>
		public bool isBot;

		public string name = string.Empty;
		public int level = 1;
		/// <summary>Experience inside the current level.</summary>
		public int xp;
		public int gold;
		public int rubies;
		public int barnMax;
		public int siloMax;

		/// <summary>Item ID to count.</summary>
		public Dictionary<string, int> items = new Dictionary<string, int>();
		public List<MapObject> map = new List<MapObject>();
		/// <summary>Decor taken off the map (or won) and not placed again.</summary>
		public List<StoredDecor> storedDecor = new List<StoredDecor>();

		public List<Order> orders = new List<Order>();
		public GoldenOrder golden;

		public int marketSize;
		/// <summary>Listings in slot order.</summary>
		public List<Listing> shop = new List<Listing>();
		/// <summary>When the last advertisement was put up (the free-ad cooldown runs from it).</summary>
		public long lastAdAt;

		public FortuneRound fortune;

		/// <summary>Tutorial step IDs reported done, in order.</summary>
		public List<string> tutorial = new List<string>();

		/// <summary>Achievement tier IDs claimed, in order.</summary>
		public List<string> achievements = new List<string>();

		/// <summary>When the crab and the lily may come back.</summary>
		public long crabAt;
		public long lilyAt;

		public int Item(string id)
		{
			int count;
			return id != null && items.TryGetValue(id, out count) ? count : 0;
		}

		public MapObject Find(string uid)
		{
			return map.Find(o => o.uid == uid);
		}

		public Listing Listing(string uid)
		{
			return shop.Find(l => l.uid == uid);
		}

		public Order Order(string uid)
		{
			return orders.Find(o => o.uid == uid);
		}
	}

	/// <summary>
	/// An object on the map. state: BUILT, IN_PROGRESS (being built until timeEnd; reported READY
	/// after it) or STILL_NOT_BUILT.
	/// </summary>
	public class MapObject
	{
		public string id;
		public string uid;
		public int x;
		public int y;
		public bool invert;
		public string state = GameServer.STATE_BUILT;
		public long timeStart;
		public long timeEnd;
		public int slots;
		public List<Good> inventory = new List<Good>();
		/// <summary>The experience of its construction has been given.</summary>
		public bool xpGiven;

		public Good Good(string uid)
		{
			return inventory.Find(g => g.uid == uid);
		}
	}

	/// <summary>
	/// A good in a map object: ready from timeEnd on.
	/// </summary>
	public class Good
	{
		public string id;
		public string uid;
		public long timeStart;
		public long timeEnd;

		public bool IsReady(long now)
		{
			return now >= timeEnd;
		}
	}

	public class StoredDecor
	{
		public string id;
		public string uid;
	}

	/// <summary>
	/// An order: goods asked, reward, customer, board slot (-1 once done), the wait after a discard
	/// (waitUntil), and once done whether it was golden with its bonus.
	/// </summary>
	public class Order
	{
		public string uid;
		public List<string> items = new List<string>();
		public List<int> counts = new List<int>();
		public int xp;
		public int gold;
		public int customer;
		public int slot;
		public long waitUntil;
		public bool done;
		public long doneAt;
		public bool golden;
		public string bonusType = string.Empty;
		public int bonusCount;
	}

	public class GoldenOrder
	{
		public string uid;
		public long endsAt;
		public string type;
		public int count;
	}

	/// <summary>
	/// A roadside shop listing. A player's listing sells to the bot at sellAt.
	/// </summary>
	public class Listing
	{
		public string uid;
		public string item;
		public int count;
		public int price;
		public bool ad;
		public long adEnd;
		public long sellAt;
		public bool sold;
		public long soldAt;
		public string buyerId = string.Empty;
		public string buyerName = string.Empty;
		public string buyerFacebookID = string.Empty;
	}

	/// <summary>
	/// A round of the fortune cube: READY (first box free), BUILT (open until timeEnd), or
	/// IN_PROGRESS (closed until the next round at nextRoundAt).
	/// </summary>
	public class FortuneRound
	{
		public string uid;
		public int iteration = 1;
		public string state;
		public long timeStart;
		public long timeEnd;
		public long nextRoundAt;
		/// <summary>The next open costs nothing (the first of a round, or after gold).</summary>
		public bool freeOpen = true;
		public List<FortuneBoxState> boxes = new List<FortuneBoxState>();
	}

	public class FortuneBoxState
	{
		public string uid;
		/// <summary>"star", an item ID or a decor building ID.</summary>
		public string type;
		/// <summary>Prize count; for the star box the stars taken plus one.</summary>
		public int count;
		public bool opened;
	}
}
