// Stand-in for the game's server: the replies it writes as JSON (the same field names as the
// game's reply types BGCommand.BGCommandResponse, BGLoadingData..., BGOrderTable..., BGMarket...,
// BGMagazine..., BGMine..., BGFortuneBox...).
using System.Collections.Generic;

namespace GameServerStandIn
{
	public class CommandReply
	{
		public bool isDone;
		public string data = string.Empty;
	}

	public class LoadingReply
	{
		public string login = string.Empty;
		public string pass = string.Empty;
		public long crabTime;
		public long lilyTime;
		public LoadingData data = new LoadingData();
		public AchievementsReply achievements = new AchievementsReply();
	}

	public class AchievementsReply
	{
		public List<string> id_achievement = new List<string>();
	}

	public class LoadingData
	{
		public List<string> name = new List<string>();
		public List<int> count = new List<int>();
	}

	public class UserMapReply
	{
		public List<MapObjectReply> item = new List<MapObjectReply>();
	}

	public class MapObjectReply
	{
		public string id_type;
		public string id_obj;
		public int x;
		public int y;
		public bool invert;
		public string state;
		public long timeStart;
		public List<MapInventoryReply> inventory = new List<MapInventoryReply>();
		public int slots;
	}

	public class MapInventoryReply
	{
		public string id_type;
		public string id_obj;
		public string state;
		public long timeStart;
	}

	public class OrderTableReply
	{
		public string userID = string.Empty;
		public List<int> exp = new List<int>();
		public List<int> gold = new List<int>();
		public List<int> id_customer = new List<int>();
		public List<string> id_obj = new List<string>();
		public List<bool> isDone = new List<bool>();
		public List<OrderItemReply> item = new List<OrderItemReply>();
		public List<int> index = new List<int>();
		public List<long> timeEnd = new List<long>();
		public OrderGoldReply itemGold = new OrderGoldReply();
	}

	public class OrderItemReply
	{
		public List<string> id_type = new List<string>();
		public List<int> count = new List<int>();
	}

	public class OrderGoldReply
	{
		public string id_obj = string.Empty;
		public string id_type = string.Empty;
		public int count;
		public long timeEnd;
	}

	public class MarketReply
	{
		public int marketSize;
		public string userID = string.Empty;
		public string frienID = string.Empty;
		public List<string> id_obj = new List<string>();
		public List<string> id_type = new List<string>();
		public List<int> count = new List<int>();
		public List<int> price = new List<int>();
		public List<bool> sold = new List<bool>();
		public List<long> timeEnd = new List<long>();
		public List<bool> isAd = new List<bool>();
		public List<string> id_buyer = new List<string>();
		public List<string> farmName = new List<string>();
		public List<string> facebookID = new List<string>();
	}

	public class MagazineReply
	{
		public List<string> id_obj = new List<string>();
		public List<string> typeID = new List<string>();
		public List<int> count = new List<int>();
		public List<int> price = new List<int>();
		public List<string> userID = new List<string>();
		public List<string> farmName = new List<string>();
	}

	public class MineReply
	{
		public List<string> id_type = new List<string>();
		public List<string> id_obj = new List<string>();
	}

	public class FortuneBoxReply
	{
		public string id_obj = string.Empty;
		public int iteration;
		public List<FortuneReply> item = new List<FortuneReply>();
		public string state = string.Empty;
		public long timeCurrent;
		public long timeStart;
		public long timeEnd;
	}

	public class FortuneReply
	{
		public string id_sub;
		public string id_type;
		public int count;
		public string state;
	}
}
