// Stand-in for the game's server: its data (stubs/Data/server.json) — new-farm values, the
// catalogue values the server needs, orders, mine, fortune cube, shop, bots, friends, cloud farm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServerStandIn
{
	/// <summary>
	/// The content of server.json. Times are in seconds; building and item IDs are the
	/// catalogue's (src/Resources).
	/// </summary>
	public class ServerConfig
	{
		/// <summary>Seed of the server's random numbers (orders, finds, prizes, gifts).</summary>
		public int seed = 1;
		/// <summary>A log-in without a known login gets a farm made from this.</summary>
		public FarmSpec newFarm = new FarmSpec();
		public Dictionary<string, BuildingSpec> buildings = new Dictionary<string, BuildingSpec>();
		public Dictionary<string, ItemSpec> items = new Dictionary<string, ItemSpec>();
		/// <summary>levels[L] = experience needed to go from level L to L + 1 (entry 0 unused).</summary>
		public int[] levels = new int[] { 0, 10 };
		/// <summary>What reaching a level gives (as the game's level_gifts.xml), by level.</summary>
		public Dictionary<int, List<RewardSpec>> levelGifts = new Dictionary<int, List<RewardSpec>>();
		public OrderSpec orders = new OrderSpec();
		public MineSpec mine = new MineSpec();
		public FortuneSpec fortune = new FortuneSpec();
		public ShopSpec shop = new ShopSpec();
		public GiftSpec harvestGift = new GiftSpec();
		public MapLifeSpec crab = new MapLifeSpec();
		public MapLifeSpec lily = new MapLifeSpec();
		/// <summary>Market bots: a shop that restocks, under the bot's ID as login.</summary>
		public List<FarmSpec> bots = new List<FarmSpec>();
		/// <summary>Other farmers with their maps and shops.</summary>
		public List<FarmSpec> friends = new List<FarmSpec>();
		/// <summary>Farms saved for a linked social or play-services account (FarmSpec.account).</summary>
		public List<FarmSpec> cloudFarms = new List<FarmSpec>();

		private static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			PropertyNameCaseInsensitive = true,
			ReadCommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true,
		};

		/// <summary>
		/// Reads Data/server.json beside the running program (or beside this assembly).
		/// </summary>
		public static ServerConfig Load()
		{
			string path = ServiceStandIns.DataFile("server.json");
			if (path == null)
			{
				throw new FileNotFoundException("server.json of the server stand-in not found", Path.Combine(AppContext.BaseDirectory, "Data", "server.json"));
			}
			return JsonSerializer.Deserialize<ServerConfig>(File.ReadAllText(path), options);
		}

		public BuildingSpec Building(string id)
		{
			BuildingSpec spec;
			return id != null && buildings.TryGetValue(id, out spec) ? spec : null;
		}

		public ItemSpec Item(string id)
		{
			ItemSpec spec;
			return id != null && items.TryGetValue(id, out spec) ? spec : null;
		}
	}

	public class FarmSpec
	{
		public string login;
		public string pass;
		/// <summary>For a cloud farm: the linked account ID it is found by.</summary>
		public string account;
		public string facebookID = string.Empty;
		/// <summary>For a friend: asks the player for help (listed on the friends menu's need-help tab).</summary>
		public bool needHelp;
		public string name = string.Empty;
		public int level = 1;
		public int xp;
		public int gold;
		public int rubies;
		public int barnMax = 50;
		public int siloMax = 50;
		/// <summary>Roadside shop slots (0: the shop default).</summary>
		public int marketSize;
		public Dictionary<string, int> items = new Dictionary<string, int>();
		public List<MapSpec> map = new List<MapSpec>();
		public List<ListingSpec> shop = new List<ListingSpec>();
		/// <summary>Tutorial steps already reported done.</summary>
		public List<string> tutorial = new List<string>();
	}

	public class MapSpec
	{
		public string id;
		public string uid;
		public int x;
		public int y;
		public bool invert;
		/// <summary>BUILT (default), STILL_NOT_BUILT, or IN_PROGRESS (construction started now).</summary>
		public string state;
		/// <summary>Production slots (0: the building's default).</summary>
		public int slots;
		public List<GoodSpec> inventory = new List<GoodSpec>();
	}

	public class GoodSpec
	{
		public string id;
		public string uid;
		/// <summary>Seconds until ready, counted from the farm's creation (0: ready).</summary>
		public int secondsLeft;
	}

	public class ListingSpec
	{
		public string item;
		public int count;
		public int price;
		public bool ad;
	}

	public class BuildingSpec
	{
		/// <summary>production, field, paddock, animal, tree, obstacle, decor, special or mine.</summary>
		public string kind = "special";
		public int gold;
		public int ruby;
		/// <summary>Experience when the finished building is opened (decor: when placed).</summary>
		public int xp;
		public int buildSeconds;
		public int slots;
		/// <summary>Units a production building gives per collected item (0: the item's own yield).</summary>
		public int yield;
		/// <summary>Animal: the feed it eats and the product it gives.</summary>
		public string eats;
		public string makes;
		/// <summary>Barn or silo: what one upgrade of its size uses up.</summary>
		public Dictionary<string, int> upgradeNeeds = new Dictionary<string, int>();
	}

	public class ItemSpec
	{
		/// <summary>Time to grow or make it.</summary>
		public int seconds;
		/// <summary>Experience when collected.</summary>
		public int xp;
		/// <summary>Units per harvest or collect (0 means 1).</summary>
		public int yield;
		/// <summary>Rubies one unit costs when bought.</summary>
		public int rubies;
		/// <summary>What planting or making one takes.</summary>
		public Dictionary<string, int> needs = new Dictionary<string, int>();
	}

	public class OrderSpec
	{
		public int firstLevel = 4;
		/// <summary>Board slots at firstLevel; one more per level after, up to maxSlots.</summary>
		public int firstSlots = 3;
		public int maxSlots = 9;
		public int minItems = 1;
		public int maxItems = 3;
		/// <summary>Wait before a discarded order's slot can be filled again.</summary>
		public int removeWaitSeconds = 10;
		public int customers = 6;
		public int goldenLevel = 6;
		public int goldenSeconds = 120;
		public List<OrderItemSpec> pool = new List<OrderItemSpec>();
		public List<RewardSpec> goldenRewards = new List<RewardSpec>();
	}

	public class OrderItemSpec
	{
		public string item;
		public int level = 1;
		public int min = 1;
		public int max = 1;
		/// <summary>Reward per unit asked.</summary>
		public int xp;
		public int gold;
	}

	public class RewardSpec
	{
		/// <summary>"ruby", "gold", an item ID or a decor building ID.</summary>
		public string type;
		public int count = 1;
	}

	public class MineSpec
	{
		public string tool = "7301";
		public int minFinds = 1;
		public int maxFinds = 2;
		public List<WeightSpec> finds = new List<WeightSpec>();
	}

	public class WeightSpec
	{
		public string item;
		public int weight = 1;
	}

	public class FortuneSpec
	{
		/// <summary>How long the cube stays open after each box opened.</summary>
		public int openSeconds = 300;
		/// <summary>Pause after a round ends by time before the next one starts.</summary>
		public int closedSeconds = 10;
		/// <summary>Stars the star box gives before it is done.</summary>
		public int stars = 3;
		/// <summary>The eight other boxes are drawn from these.</summary>
		public List<RewardSpec> prizes = new List<RewardSpec>();
	}

	public class ShopSpec
	{
		public int slots = 4;
		public int maxSlots = 12;
		public int slotRubies = 14;
		public int deleteRubies = 1;
		public int adRubies = 1;
		public int adSeconds = 10800;
		public int adCooldownSeconds = 300;
		/// <summary>A listing sells to the bot this long after it was put up (advertised: botAdSeconds).</summary>
		public int botSeconds = 60;
		public int botAdSeconds = 20;
		/// <summary>The bot that buys from players' shops.</summary>
		public string botId = "CL1:I01:Stein";
		/// <summary>A bot's sold listing is put up again after this long.</summary>
		public int botRestockSeconds = 60;
	}

	public class GiftSpec
	{
		/// <summary>Chance of a gift per harvest, 0..1.</summary>
		public double chance;
		public List<string> items = new List<string>();
	}

	public class MapLifeSpec
	{
		public int minSeconds = 60;
		public int maxSeconds = 240;
	}
}
