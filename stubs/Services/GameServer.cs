// Stand-in for the game's server: an in-process server that keeps every farm in memory per login
// and answers the game's client (BGClientHandler) from that.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
	/// <summary>
	/// The server. Handle takes a request and answers with JSON text. A log-in without a known login
	/// makes a new farm from server.json; market bots, friends' farms and cloud farms are made at
	/// Reset. Everything is kept in memory until Reset.
	/// Amounts the client has already checked (gold, rubies, goods) are taken as far as the farm has
	/// them; a request is refused (isDone false) when its object or state does not allow it.
	/// </summary>
	public static partial class GameServer
	{
		public const string STATE_BUILT = "BUILT";
		public const string STATE_READY = "READY";
		public const string STATE_IN_PROGRESS = "IN_PROGRESS";
		public const string STATE_STILL_NOT_BUILT = "STILL_NOT_BUILT";
		/// <summary>A decor kept in the store, listed with the map.</summary>
		public const string STATE_STORED = "STORED";

		/// <summary>
		/// A client's timer and the server's start a moment apart, so a collect or claim is
		/// accepted this many milliseconds before the server's end time.
		/// </summary>
		public const long GraceMs = 2000;

		/// <summary>Command codes (10GGCCCC, see ServerRequest).</summary>
		public static class Commands
		{
			public const int LoadUser = 10000001;
			public const int GetUserMap = 10000002;
			public const int SetFarmName = 10000003;
			public const int TutorialProgress = 10000004;
			public const int LoadUserBySocial = 10000005;
			public const int AchievementClaim = 10000006;
			public const int GetFriends = 10200001;

			public const int BuildingPositionOnMap = 10010001;
			public const int BuildingRepositionOnMap = 10010002;
			public const int DecorToStore = 10010003;
			public const int BuildingPositionOnMapDecor = 10010004;
			public const int CheckOnMap = 10010005;
			public const int BuildingSpeedUp = 10010006;
			public const int TutorialBuildingSpeedUp = 10010007;
			public const int BuildingInvert = 10010008;
			public const int ClearMapObject = 10010009;
			public const int DecorFromStore = 10010010;

			public const int FieldCulturePlant = 10020001;
			public const int FieldCultureCollect = 10020002;
			public const int FieldCultureSpeedUp = 10020003;

			public const int AnimalFeed = 10030001;
			public const int AnimalCollect = 10030002;
			public const int AnimalProductSpeedUp = 10030003;
			public const int TutorialAnimalProductSpeedUp = 10030004;

			public const int ProductionBuildingProduceProd = 10040001;
			public const int ProductionBuildingCollectProd = 10040002;
			public const int ProductionBuildingProductSpeedUp = 10040003;
			public const int TutorialProductionBuildingProductSpeedUp = 10040004;
			public const int ProductionBuildingSlotsAdd = 10040005;

			public const int CollectMine = 10050001;

			public const int ShopAddItem = 10060001;
			public const int ShopBuyFromFriend = 10060002;
			public const int ShopCollect = 10060003;
			public const int ShopDelete = 10060004;
			public const int ShopAdvertise = 10060005;
			public const int ShopBuyFromBot = 10060006;
			public const int ShopAddSlot = 10060007;
			public const int ShopSpeedUpAdvertising = 10060008;
			public const int GetMarket = 10060009;
			public const int GetMarketFriend = 10060010;

			public const int GetMagazine = 10070001;

			public const int GetFortuneBox = 10080001;
			public const int GetOpenedFortuneBox = 10080002;

			public const int GetOrderTable = 10120001;
			public const int OrderTableDone = 10120002;
			public const int OrderTableRemove = 10120003;
			public const int OrderTableSpeedUp = 10120004;
			public const int OrderTableCollect = 10120005;

			public const int StorageUpgrade = 10090001;
			public const int BuyGold = 10090002;
			public const int BuyItems = 10090003;

			public const int Crab = 10180001;
			public const int Lily = 10180002;

			public const int NeighbourSale = 10190001;
		}

		private static readonly object sync = new object();
		private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		private static ServerConfig config;
		private static Dictionary<string, Farm> farms;
		private static Random random;
		private static int uidCounter;
		private static readonly List<ServerRequest> requests = new List<ServerRequest>();

		/// <summary>The login the last log-in answered (the farm the game plays).</summary>
		public static string CurrentLogin { get; private set; }

		public static ServerConfig Config
		{
			get { lock (sync) { Init(); return config; } }
		}

		/// <summary>Every request handled since the last Reset, in order.</summary>
		public static List<ServerRequest> Requests
		{
			get { lock (sync) { return new List<ServerRequest>(requests); } }
		}

		/// <summary>Every login the server knows (players, friends, bots, cloud farms).</summary>
		public static List<string> Logins
		{
			get { lock (sync) { Init(); return farms.Keys.ToList(); } }
		}

		/// <summary>
		/// Forgets every farm, reads server.json again and makes the bots, friends and cloud farms.
		/// </summary>
		public static void Reset()
		{
			lock (sync)
			{
				config = ServerConfig.Load();
				farms = new Dictionary<string, Farm>();
				random = new Random(config.seed);
				uidCounter = 0;
				requests.Clear();
				CurrentLogin = null;

				foreach (FarmSpec spec in config.bots)
				{
					Farm bot = CreateFarm(spec, spec.login, spec.pass);
					bot.isBot = true;
				}
				foreach (FarmSpec spec in config.friends)
				{
					CreateFarm(spec, spec.login, spec.pass);
				}
				foreach (FarmSpec spec in config.cloudFarms)
				{
					CreateFarm(spec, spec.login, spec.pass);
				}
			}
		}

		private static void Init()
		{
			if (farms == null)
			{
				Reset();
			}
		}

		/// <summary>The farm of a login (the live state), or null.</summary>
		public static Farm GetFarm(string login)
		{
			lock (sync)
			{
				Init();
				Farm farm;
				return login != null && farms.TryGetValue(login, out farm) ? farm : null;
			}
		}

		/// <summary>The farm the game plays (of CurrentLogin), or null before a log-in.</summary>
		public static Farm CurrentFarm
		{
			get { return GetFarm(CurrentLogin); }
		}

		/// <summary>
		/// Test hook: the bot buys this listing of the farm now (as it would at its own time).
		/// False when there is no such unsold listing.
		/// </summary>
		public static bool SellListingNow(string login, string listingUid)
		{
			lock (sync)
			{
				Farm farm = GetFarm(login);
				Listing listing = farm != null ? farm.Listing(listingUid) : null;
				if (listing == null || listing.sold)
				{
					return false;
				}
				SellToBot(listing, NowMs());
				return true;
			}
		}

		/// <summary>
		/// Handles one request and answers with the JSON text of its reply.
		/// </summary>
		public static string Handle(ServerRequest request)
		{
			lock (sync)
			{
				Init();
				requests.Add(request);

				object reply = Dispatch(request);
				return JsonSerializer.Serialize(reply, reply.GetType(), jsonOptions);
			}
		}

		private static object Dispatch(ServerRequest r)
		{
			switch (r.command)
			{
				case Commands.LoadUser: return LoadUser(r.S(0), r.S(1));
				case Commands.LoadUserBySocial: return LoadUserBySocial(r.S(0));
				case Commands.GetUserMap: return GetUserMap(string.IsNullOrEmpty(r.S(0)) ? r.login : r.S(0), r.login);
			}

			Farm farm = GetFarm(r.login);
			if (farm == null)
			{
				return Refused(r);
			}
			UpdateConstructions(farm);

			switch (r.command)
			{
				case Commands.SetFarmName: return SetFarmName(farm, r.S(0));
				case Commands.TutorialProgress: return TutorialProgress(farm, r.S(0));
				case Commands.AchievementClaim: return AchievementClaim(farm, r.S(0), r.I(0));
				case Commands.GetFriends: return GetFriends(farm);

				case Commands.BuildingPositionOnMap: return BuildingPosition(farm, r.S(0), r.S(1), r.I(0), r.I(1), false);
				case Commands.BuildingPositionOnMapDecor: return BuildingPosition(farm, r.S(0), r.S(1), r.I(0), r.I(1), true);
				case Commands.BuildingRepositionOnMap: return BuildingReposition(farm, r.S(0), r.I(0), r.I(1));
				case Commands.DecorToStore: return DecorToStore(farm, r.S(0));
				case Commands.DecorFromStore: return DecorFromStore(farm, r.S(0), r.I(0), r.I(1));
				case Commands.ClearMapObject: return ClearMapObject(farm, r.S(0), r.S(1));
				case Commands.CheckOnMap: return CheckOnMap(farm, r.S(0));
				case Commands.BuildingSpeedUp: return BuildingSpeedUp(farm, r.S(0), true);
				case Commands.TutorialBuildingSpeedUp: return BuildingSpeedUp(farm, r.S(0), false);
				case Commands.BuildingInvert: return BuildingInvert(farm, r.S(0));

				case Commands.FieldCulturePlant: return FieldPlant(farm, r.S(0), r.S(1), r.S(2));
				case Commands.FieldCultureCollect: return FieldCollect(farm, r.S(0), r.S(1), r.S(2));
				case Commands.FieldCultureSpeedUp: return GoodSpeedUp(farm, r.S(1), r.S(0), true);

				case Commands.AnimalFeed: return AnimalFeed(farm, r.S(0), r.S(2));
				case Commands.AnimalCollect: return AnimalCollect(farm, r.S(0));
				case Commands.AnimalProductSpeedUp: return GoodSpeedUp(farm, r.S(0), null, true);
				case Commands.TutorialAnimalProductSpeedUp: return GoodSpeedUp(farm, r.S(0), null, false);

				case Commands.ProductionBuildingProduceProd: return Produce(farm, r.S(0), r.S(1), r.S(2));
				case Commands.ProductionBuildingCollectProd: return CollectProduct(farm, r.S(0), r.S(1), r.S(2));
				case Commands.ProductionBuildingProductSpeedUp: return GoodSpeedUp(farm, r.S(1), r.S(0), true);
				case Commands.TutorialProductionBuildingProductSpeedUp: return GoodSpeedUp(farm, r.S(1), r.S(0), false);
				case Commands.ProductionBuildingSlotsAdd: return SlotsAdd(farm, r.S(0));

				case Commands.CollectMine: return CollectMine(farm, r.S(0));

				case Commands.ShopAddItem: return ShopAddItem(farm, r.S(0), r.S(1), r.S(2), r.I(0), r.I(1));
				case Commands.ShopBuyFromFriend: return ShopBuy(farm, r.S(0), r.S(1));
				case Commands.ShopBuyFromBot: return ShopBuy(farm, r.S(0), r.S(1));
				case Commands.ShopCollect: return ShopCollect(farm, r.S(0));
				case Commands.ShopDelete: return ShopDelete(farm, r.S(0));
				case Commands.ShopAdvertise: return ShopAdvertise(farm, r.S(0));
				case Commands.ShopAddSlot: return ShopAddSlot(farm);
				case Commands.ShopSpeedUpAdvertising: return ShopSpeedUpAdvertising(farm);
				case Commands.GetMarket: return GetMarket(farm);
				case Commands.GetMarketFriend: return GetMarketFriend(r.S(0));

				case Commands.GetMagazine: return GetMagazine(farm);

				case Commands.GetFortuneBox: return GetFortuneBox(farm);
				case Commands.GetOpenedFortuneBox: return OpenFortuneBox(farm, r.S(0));

				case Commands.GetOrderTable: return GetOrderTable(farm);
				case Commands.OrderTableDone: return OrderDone(farm, r.S(0));
				case Commands.OrderTableRemove: return OrderRemove(farm, r.S(0));
				case Commands.OrderTableSpeedUp: return OrderSpeedUp(farm, r.S(0));
				case Commands.OrderTableCollect: return OrderCollect(farm, r.S(0));

				case Commands.StorageUpgrade: return StorageUpgrade(farm, r.S(0));
				case Commands.BuyGold: return BuyGold(farm, r.I(0));
				case Commands.BuyItems: return BuyItems(farm, r.S(0), r.I(0));

				case Commands.Crab: return MapLife(farm, true);
				case Commands.Lily: return MapLife(farm, false);

				case Commands.NeighbourSale: return NeighbourSale(farm, r.S(0), r.S(1), r.I(0), r.I(1));
			}

			return Refused(r);
		}

		/// <summary>
		/// The reply to a request that cannot be carried out, in the shape its caller reads.
		/// </summary>
		private static object Refused(ServerRequest r)
		{
			switch (r.command)
			{
				case Commands.GetMarket:
				case Commands.GetMarketFriend:
					return new MarketReply();
				case Commands.GetMagazine:
					return new MagazineReply();
				case Commands.CollectMine:
					return new MineReply();
				case Commands.GetFortuneBox:
				case Commands.GetOpenedFortuneBox:
					return new FortuneBoxReply { timeCurrent = NowMs() };
				case Commands.GetOrderTable:
					return new OrderTableReply();
			}
			return Fail(r.S(0));
		}

		#region Account

		private static LoadingReply LoadUser(string login, string pass)
		{
			Farm farm;
			if (string.IsNullOrEmpty(login))
			{
				farm = CreateFarm(config.newFarm, null, null);
			}
			else if (farms.TryGetValue(login, out farm))
			{
				if (farm.isBot || (!string.IsNullOrEmpty(farm.pass) && farm.pass != pass))
				{
					return new LoadingReply();
				}
			}
			else
			{
				farm = CreateFarm(config.newFarm, login, pass);
			}

			CurrentLogin = farm.login;
			return LoadingReplyOf(farm);
		}

		/// <summary>
		/// The farm saved for a linked account, without logging in to it (the reply has its login
		/// and password); empty lists when no farm is linked to that account.
		/// </summary>
		private static LoadingReply LoadUserBySocial(string account)
		{
			Farm farm = string.IsNullOrEmpty(account) ? null : farms.Values.FirstOrDefault(f => f.account == account);
			return farm == null ? new LoadingReply() : LoadingReplyOf(farm);
		}

		/// <summary>
		/// The friends' farms (server.json "friends"), one a line: login, farm name, level, social ID
		/// and "1" when the friend asks for help (else "0"), split by tabs.
		/// </summary>
		private static CommandReply GetFriends(Farm farm)
		{
			List<string> lines = new List<string>();
			foreach (FarmSpec spec in config.friends)
			{
				Farm friend = GetFarm(spec.login);
				if (friend != null && friend != farm)
				{
					lines.Add(string.Join("\t", friend.login, friend.name, friend.level.ToString(), friend.facebookID, spec.needHelp ? "1" : "0"));
				}
			}
			return Done(string.Join("\n", lines));
		}

		private static LoadingReply LoadingReplyOf(Farm farm)
		{
			long now = NowMs();
			LoadingReply reply = new LoadingReply();
			reply.login = farm.login;
			reply.pass = farm.pass;
			reply.crabTime = Math.Max(0, farm.crabAt - now);
			reply.lilyTime = Math.Max(0, farm.lilyAt - now);

			reply.data.name.AddRange(new string[] { farm.name, "ruby", "level", "xp", "", "", "barn", "silo" });
			reply.data.count.AddRange(new int[] { farm.gold, farm.rubies, farm.level, farm.xp, 0, 0, farm.barnMax, farm.siloMax });
			foreach (KeyValuePair<string, int> item in farm.items.OrderBy(p => p.Key, StringComparer.Ordinal))
			{
				reply.data.name.Add(item.Key);
				reply.data.count.Add(item.Value);
			}
			reply.achievements.id_achievement.AddRange(farm.achievements);
			return reply;
		}

		/// <summary>
		/// A farm's map. The farm's own decor kept in the store is listed too, as objects in state
		/// STORED (cell 0, 0), when the farm asks for its own map.
		/// </summary>
		private static UserMapReply GetUserMap(string login, string askedBy)
		{
			long now = NowMs();
			UserMapReply reply = new UserMapReply();
			Farm farm = GetFarm(login);
			if (farm == null)
			{
				return reply;
			}

			foreach (MapObject o in farm.map)
			{
				MapObjectReply item = new MapObjectReply
				{
					id_type = o.id, id_obj = o.uid, x = o.x, y = o.y, invert = o.invert,
					state = (o.state == STATE_IN_PROGRESS && now >= o.timeEnd) ? STATE_READY : o.state,
					timeStart = o.timeStart, slots = o.slots,
				};
				foreach (Good g in o.inventory.OrderBy(g => g.timeStart))
				{
					item.inventory.Add(new MapInventoryReply
					{
						id_type = g.id, id_obj = g.uid, state = g.IsReady(now) ? STATE_READY : STATE_IN_PROGRESS, timeStart = g.timeStart,
					});
				}
				reply.item.Add(item);
			}

			if (login == askedBy)
			{
				foreach (StoredDecor d in farm.storedDecor)
				{
					reply.item.Add(new MapObjectReply { id_type = d.id, id_obj = d.uid, state = STATE_STORED });
				}
			}
			return reply;
		}

		/// <summary>
		/// The client doubles single quotes for the old server's SQL; the name is kept as typed.
		/// Names are at most 32 characters.
		/// </summary>
		private static CommandReply SetFarmName(Farm farm, string name)
		{
			name = (name ?? string.Empty).Replace("''", "'").Trim();
			if (name.Length == 0)
			{
				return Fail();
			}
			if (name.Length > 32)
			{
				name = name.Substring(0, 32);
			}
			farm.name = name;
			return Done(name);
		}

		private static CommandReply TutorialProgress(Farm farm, string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return Fail();
			}
			if (!farm.tutorial.Contains(id))
			{
				farm.tutorial.Add(id);
			}
			return Done(id);
		}

		/// <summary>
		/// A claimed achievement tier is recorded with its rubies (the tier's level, as the client
		/// pays them); a tier claimed before is refused.
		/// </summary>
		private static CommandReply AchievementClaim(Farm farm, string id, int rubies)
		{
			if (string.IsNullOrEmpty(id) || rubies <= 0 || farm.achievements.Contains(id))
			{
				return Fail(id);
			}
			farm.achievements.Add(id);
			farm.rubies += rubies;
			return Done(id);
		}

		private static CommandReply MapLife(Farm farm, bool crab)
		{
			if (TooEarly(crab ? farm.crabAt : farm.lilyAt))
			{
				return Fail();
			}

			AddXp(farm, farm.level);

			MapLifeSpec spec = crab ? config.crab : config.lily;
			long wait = 1000L * RandomRange(spec.minSeconds, spec.maxSeconds);
			long next = NowMs() + wait;
			if (crab)
			{
				farm.crabAt = next;
			}
			else
			{
				farm.lilyAt = next;
			}
			return Done(wait.ToString());
		}

		/// <summary>
		/// The barn (5002) or silo (5003) grows by 25 (by 50 from 1000 on) for its upgrade goods.
		/// The reply's data is the new size.
		/// </summary>
		private static CommandReply StorageUpgrade(Farm farm, string buildingId)
		{
			BuildingSpec spec = config.Building(buildingId);
			if (spec == null || (buildingId != "5002" && buildingId != "5003"))
			{
				return Fail();
			}
			foreach (KeyValuePair<string, int> need in spec.upgradeNeeds)
			{
				TakeItems(farm, need.Key, need.Value);
			}
			if (buildingId == "5002")
			{
				farm.barnMax += farm.barnMax < 1000 ? 25 : 50;
				return Done(farm.barnMax.ToString());
			}
			farm.siloMax += farm.siloMax < 1000 ? 25 : 50;
			return Done(farm.siloMax.ToString());
		}

		/// <summary>
		/// Gold bought for rubies: one ruby per 12 + sqrt(2 * level) gold, rounded up, at least one.
		/// </summary>
		private static CommandReply BuyGold(Farm farm, int gold)
		{
			if (gold <= 0)
			{
				return Fail();
			}
			double goldForRuby = 12.0 + Math.Sqrt(2.0 * farm.level);
			TakeRubies(farm, Math.Max(1, (int)Math.Ceiling(gold / goldForRuby)));
			farm.gold += gold;
			return Done(gold.ToString());
		}

		/// <summary>Goods bought for rubies at the item's ruby price per unit.</summary>
		private static CommandReply BuyItems(Farm farm, string itemId, int count)
		{
			ItemSpec item = config.Item(itemId);
			if (item == null || count <= 0)
			{
				return Fail(itemId);
			}
			TakeRubies(farm, item.rubies * count);
			AddItems(farm, itemId, count);
			return Done(itemId);
		}

		/// <summary>
		/// A visiting neighbour takes count of an item and pays gold for it.
		/// </summary>
		private static CommandReply NeighbourSale(Farm farm, string neighbourUid, string itemId, int count, int gold)
		{
			if (string.IsNullOrEmpty(itemId) || count <= 0 || gold < 0)
			{
				return Fail(neighbourUid);
			}
			TakeItems(farm, itemId, count);
			farm.gold += gold;
			return Done(neighbourUid);
		}

		#endregion

		#region Farms

		private static Farm CreateFarm(FarmSpec spec, string login, string pass)
		{
			long now = NowMs();
			Farm farm = new Farm();
			farm.login = string.IsNullOrEmpty(login) ? NewLogin() : login;
			farm.pass = string.IsNullOrEmpty(pass) ? NewPass() : pass;
			farm.account = spec.account;
			farm.facebookID = spec.facebookID ?? string.Empty;
			farm.name = spec.name ?? string.Empty;
			farm.level = Math.Max(1, spec.level);
			farm.xp = Math.Max(0, spec.xp);
			farm.gold = spec.gold;
			farm.rubies = spec.rubies;
			farm.barnMax = spec.barnMax;
			farm.siloMax = spec.siloMax;
			farm.marketSize = spec.marketSize > 0 ? spec.marketSize : config.shop.slots;
			farm.crabAt = now;
			farm.lilyAt = now;

			foreach (KeyValuePair<string, int> item in spec.items)
			{
				farm.items[item.Key] = item.Value;
			}

			foreach (MapSpec m in spec.map)
			{
				BuildingSpec building = config.Building(m.id);
				MapObject o = new MapObject
				{
					id = m.id, uid = string.IsNullOrEmpty(m.uid) ? NewUid(m.id) : m.uid, x = m.x, y = m.y, invert = m.invert,
					state = string.IsNullOrEmpty(m.state) ? STATE_BUILT : m.state,
					slots = m.slots > 0 ? m.slots : (building != null ? building.slots : 0),
				};
				if (o.state == STATE_IN_PROGRESS)
				{
					o.timeStart = now;
					o.timeEnd = now + 1000L * (building != null ? building.buildSeconds : 0);
				}
				foreach (GoodSpec g in m.inventory)
				{
					long end = now + 1000L * g.secondsLeft;
					o.inventory.Add(NewGood(g.id, g.uid, end - 1000L * ItemSeconds(g.id), end));
				}
				farm.map.Add(o);
			}

			foreach (ListingSpec l in spec.shop)
			{
				// Listings that come with a farm are not bought by the bot.
				Listing listing = new Listing { uid = NewUid("Listing"), item = l.item, count = l.count, price = l.price, sellAt = long.MaxValue };
				if (l.ad)
				{
					listing.ad = true;
					listing.adEnd = now + 1000L * config.shop.adSeconds;
				}
				farm.shop.Add(listing);
			}

			farm.tutorial.AddRange(spec.tutorial);
			farms[farm.login] = farm;
			return farm;
		}

		private static string NewLogin()
		{
			string login;
			do
			{
				login = "farmer" + random.Next(100000, 1000000);
			}
			while (farms.ContainsKey(login));
			return login;
		}

		private static string NewPass()
		{
			return random.Next(0x10000000, int.MaxValue).ToString("x8");
		}

		private static string NewUid(string prefix)
		{
			uidCounter++;
			return (string.IsNullOrEmpty(prefix) ? "obj" : prefix) + "_s" + uidCounter;
		}

		private static int RandomRange(int min, int max)
		{
			if (max < min)
			{
				max = min;
			}
			return random.Next(min, max + 1);
		}

		#endregion

		#region Amounts

		/// <summary>Milliseconds from 1970-01-01 to DateTime.Now (as TimeConverter in the game).</summary>
		public static long NowMs()
		{
			return (long)(DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified)).TotalMilliseconds;
		}

		private static void AddItems(Farm farm, string id, int count)
		{
			if (string.IsNullOrEmpty(id) || count == 0)
			{
				return;
			}
			farm.items[id] = Math.Max(0, farm.Item(id) + count);
		}

		/// <summary>Takes up to count units; false when the farm had fewer.</summary>
		private static bool TakeItems(Farm farm, string id, int count)
		{
			int have = farm.Item(id);
			if (count <= 0)
			{
				return true;
			}
			farm.items[id] = Math.Max(0, have - count);
			return have >= count;
		}

		private static void TakeGold(Farm farm, int gold)
		{
			farm.gold = Math.Max(0, farm.gold - Math.Max(0, gold));
		}

		private static void TakeRubies(Farm farm, int rubies)
		{
			farm.rubies = Math.Max(0, farm.rubies - Math.Max(0, rubies));
		}

		/// <summary>
		/// Adds experience inside the level and raises the level while it reaches the level table's
		/// value (as the game's LevelDataManager does).
		/// </summary>
		private static void AddXp(Farm farm, int amount)
		{
			if (amount <= 0)
			{
				return;
			}
			int[] table = config.levels;
			int maxLevel = Math.Max(1, table.Length - 1);
			farm.xp += amount;
			while (farm.level < maxLevel && farm.xp >= table[farm.level])
			{
				farm.xp -= table[farm.level];
				farm.level++;
				GiveLevelGifts(farm);
			}
			if (farm.level >= maxLevel && farm.xp > table[maxLevel])
			{
				farm.xp = table[maxLevel];
			}
		}

		/// <summary>
		/// The gifts of the level reached (levelGifts): a building goes to the store, to be placed free,
		/// under the UID the client gives it (LevelDataManager.Level_Gifts_Add).
		/// </summary>
		private static void GiveLevelGifts(Farm farm)
		{
			List<RewardSpec> gifts;
			if (!config.levelGifts.TryGetValue(farm.level, out gifts))
			{
				return;
			}
			foreach (RewardSpec gift in gifts)
			{
				if (config.Building(gift.type) == null)
				{
					Give(farm, gift.type, gift.count);
					continue;
				}
				for (int i = 0; i < gift.count; i++)
				{
					farm.storedDecor.Add(new StoredDecor { id = gift.type, uid = gift.type + "_level" + farm.level + "_" + i });
				}
			}
		}

		/// <summary>Ruby price of finishing a timer now (as TimeActionHandler.SpeedUp_Coast).</summary>
		public static int SpeedUpPrice(long remainingMs)
		{
			if (remainingMs <= 0)
			{
				return 0;
			}
			int minutes = (int)Math.Ceiling(remainingMs / 60000.0);
			return Math.Max(1, (int)Math.Pow(minutes, 0.37593984962406));
		}

		/// <summary>A good of a map object, under its UID (a new one when none is given).</summary>
		private static Good NewGood(string id, string uid, long timeStart, long timeEnd)
		{
			return new Good { id = id, uid = string.IsNullOrEmpty(uid) ? NewUid(id) : uid, timeStart = timeStart, timeEnd = timeEnd };
		}

		/// <summary>A timer that ends at end has not yet run out (with the grace of GraceMs).</summary>
		private static bool TooEarly(long end)
		{
			return NowMs() + GraceMs < end;
		}

		/// <summary>A speed-up: paid in rubies for the time left, free as a tutorial step below level 6.</summary>
		private static void PaySpeedUp(Farm farm, bool paid, long remainingMs)
		{
			if (paid || farm.level >= TutorialFreeBelowLevel)
			{
				TakeRubies(farm, SpeedUpPrice(remainingMs));
			}
		}

		/// <summary>Gold, rubies or units of an item.</summary>
		private static void Give(Farm farm, string type, int count)
		{
			if (type == "gold")
			{
				farm.gold += count;
			}
			else if (type == "ruby")
			{
				farm.rubies += count;
			}
			else
			{
				AddItems(farm, type, count);
			}
		}

		private static CommandReply Done(string data = "")
		{
			return new CommandReply { isDone = true, data = data ?? string.Empty };
		}

		private static CommandReply Fail(string data = "")
		{
			return new CommandReply { isDone = false, data = data ?? string.Empty };
		}

		#endregion
	}
}
