using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;

using GameServerStandIn;

/// <summary>
/// The game's client for its server. Every call builds a request (the login, a command code, its
/// string and int parameters) and hands it to the server; the reply (JSON text) is read into the
/// reply type the caller expects and given to the callback on a later frame, in the order the
/// requests were sent. The command codes are the server's (GameServer.Commands, see ServerRequest).
/// </summary>
public class BGClientHandler : MonoBehaviour
{
	public static BGClientHandler get { get { return Singleton<BGClientHandler>.Instance; } }

	/// <summary>
	/// The account this client plays, taken from the log-in reply.
	/// </summary>
	public string login = string.Empty;

	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	/// <summary>
	/// A reply waiting for its callback, with the frame it came in; it is handed on from a later
	/// frame.
	/// </summary>
	private class PendingReply
	{
		public object reply;
		public Action<object> callback;
		public int frame;
	}

	private readonly Queue<PendingReply> replies = new Queue<PendingReply>();

	// The command set by SetCommand and sent by SendCommand.
	private ServerRequest command;

	void Update()
	{
		while (replies.Count > 0 && replies.Peek().frame < Time.frameCount)
		{
			PendingReply pending = replies.Dequeue();
			if (pending.callback != null)
			{
				pending.callback(pending.reply);
			}
		}
	}

	#region Requests

	private T Request<T>(string requestLogin, int code, string[] strings, int[] ints) where T : class
	{
		string json = GameServer.Handle(new ServerRequest(requestLogin, code, strings, ints));
		return JsonSerializer.Deserialize<T>(json, jsonOptions);
	}

	private void Send<T>(int code, string[] strings, int[] ints, Action<object> callback) where T : class
	{
		Reply(Request<T>(login, code, strings, ints), callback);
	}

	private void Reply(object reply, Action<object> callback)
	{
		PendingReply pending = new PendingReply();
		pending.reply = reply;
		pending.callback = callback;
		pending.frame = Time.frameCount;
		replies.Enqueue(pending);
	}

	private void Command(int code, string[] strings, int[] ints, Action<object> callback)
	{
		Send<BGCommand.BGCommandResponse>(code, strings, ints, callback);
	}

	#endregion

	#region Account

	/// <summary>
	/// Logs in (an empty login makes a new farm with a new login and password) and loads the
	/// farm's name, resources, level and items. A successful reply sets this client's login.
	/// Reply: BGLoadingData.BGLoadingDataResponse (empty lists when refused).
	/// </summary>
	public void LoadUser(string userLogin, string userPass, Action<object> callback)
	{
		BGLoadingData.BGLoadingDataResponse reply = Request<BGLoadingData.BGLoadingDataResponse>(
			userLogin, GameServer.Commands.LoadUser, new string[] { userLogin, userPass }, null);

		if (reply.data != null && reply.data.name.Count > 0)
		{
			login = reply.login;
		}
		Reply(reply, callback);
	}

	/// <summary>
	/// The farm saved for a linked account (e.g. "google:" or "facebook:" and the account's ID),
	/// without logging in to it: the reply holds its login and password, or empty lists when no
	/// farm is linked. Reply: BGLoadingData.BGLoadingDataResponse.
	/// </summary>
	public void LoadUserBySocial(string accountID, Action<object> callback)
	{
		Send<BGLoadingData.BGLoadingDataResponse>(GameServer.Commands.LoadUserBySocial, new string[] { accountID }, null, callback);
	}

	/// <summary>
	/// The map of a farm (the player's own or a friend's). Reply: BGLoadingData.BGUserMapResponse.
	/// </summary>
	public void GetUserMap(string userLogin, Action<object> callback)
	{
		Send<BGLoadingData.BGUserMapResponse>(GameServer.Commands.GetUserMap, new string[] { userLogin }, null, callback);
	}

	public void SetFarmName(string farmName, Action<object> callback)
	{
		Command(GameServer.Commands.SetFarmName, new string[] { farmName }, null, callback);
	}

	public void TutorialProgress(string tutorialID, Action<object> callback)
	{
		Command(GameServer.Commands.TutorialProgress, new string[] { tutorialID }, null, callback);
	}

	/// <summary>
	/// A claimed achievement tier with the rubies it pays (its level); the server records both.
	/// </summary>
	public void AchievementClaim(string achievementID, int rubies, Action<object> callback)
	{
		Command(GameServer.Commands.AchievementClaim, new string[] { achievementID }, new int[] { rubies }, callback);
	}

	#endregion

	#region Generic command

	/// <summary>
	/// Sets a command (code, three strings, two ints) that SendCommand sends.
	/// </summary>
	public void SetCommand(string commandLogin, int commandCode, string s1, string s2, string s3, int i1, int i2)
	{
		command = new ServerRequest(commandLogin, commandCode, new string[] { s1, s2, s3 }, new int[] { i1, i2 });
	}

	/// <summary>
	/// Sends the command set by SetCommand. Reply: BGCommand.BGCommandResponse.
	/// </summary>
	public void SendCommand(Action<object> callback)
	{
		if (command == null)
		{
			Reply(new BGCommand.BGCommandResponse(), callback);
			return;
		}

		ServerRequest request = command;
		command = null;
		Reply(Request<BGCommand.BGCommandResponse>(request.login, request.command, request.s, request.i), callback);
	}

	#endregion

	#region Buildings

	public void BuildingPositionOnMap(string buildingUID, string buildingID, CellVector position, Action<object> callback)
	{
		Command(GameServer.Commands.BuildingPositionOnMap, new string[] { buildingUID, buildingID }, new int[] { position.x, position.y }, callback);
	}

	public void BuildingPositionOnMapDecor(string buildingUID, string buildingID, CellVector position, Action<object> callback)
	{
		Command(GameServer.Commands.BuildingPositionOnMapDecor, new string[] { buildingUID, buildingID }, new int[] { position.x, position.y }, callback);
	}

	public void BuildingRepositionOnMap(string buildingUID, string buildingID, CellVector position, Action<object> callback)
	{
		Command(GameServer.Commands.BuildingRepositionOnMap, new string[] { buildingUID, buildingID }, new int[] { position.x, position.y }, callback);
	}

	/// <summary>
	/// Opens a finished building (it becomes built and gives its experience).
	/// </summary>
	public void CheckOnMap(string buildingUID, Action<object> callback)
	{
		Command(GameServer.Commands.CheckOnMap, new string[] { buildingUID }, null, callback);
	}

	public void BuildingSpeedUp(string buildingUID, Action<object> callback)
	{
		Command(GameServer.Commands.BuildingSpeedUp, new string[] { buildingUID }, null, callback);
	}

	public void TutorialBuildingSpeedUp(string buildingUID, Action<object> callback)
	{
		Command(GameServer.Commands.TutorialBuildingSpeedUp, new string[] { buildingUID }, null, callback);
	}

	#endregion

	#region Fields

	public void FieldCulturePlant(string cultureUID, string fieldUID, string cultureID, Action<object> callback)
	{
		Command(GameServer.Commands.FieldCulturePlant, new string[] { cultureUID, fieldUID, cultureID }, null, callback);
	}

	/// <summary>
	/// Harvests a field. The reply's data is the ID of a gift the field gave, or empty.
	/// </summary>
	public void FieldCultureCollect(string cultureUID, string fieldUID, string cultureID, Action<object> callback)
	{
		Command(GameServer.Commands.FieldCultureCollect, new string[] { cultureUID, fieldUID, cultureID }, null, callback);
	}

	public void FieldCultureSpeedUp(string cultureUID, string fieldUID, Action<object> callback)
	{
		Command(GameServer.Commands.FieldCultureSpeedUp, new string[] { cultureUID, fieldUID }, null, callback);
	}

	#endregion

	#region Animals

	public void AnimalFeed(string animalUID, string paddockUID, string animalID, Action<object> callback)
	{
		Command(GameServer.Commands.AnimalFeed, new string[] { animalUID, paddockUID, animalID }, null, callback);
	}

	public void AnimalCollect(string animalUID, string paddockUID, string animalID, Action<object> callback)
	{
		Command(GameServer.Commands.AnimalCollect, new string[] { animalUID, paddockUID, animalID }, null, callback);
	}

	public void AnimalProductSpeedUp(string animalUID, string paddockUID, Action<object> callback)
	{
		Command(GameServer.Commands.AnimalProductSpeedUp, new string[] { animalUID, paddockUID }, null, callback);
	}

	public void TutorialAnimalProductSpeedUp(string animalUID, string paddockUID, Action<object> callback)
	{
		Command(GameServer.Commands.TutorialAnimalProductSpeedUp, new string[] { animalUID, paddockUID }, null, callback);
	}

	#endregion

	#region Production

	public void ProductionBuildingProduceProd(string productUID, string buildingUID, string productID, Action<object> callback)
	{
		Command(GameServer.Commands.ProductionBuildingProduceProd, new string[] { productUID, buildingUID, productID }, null, callback);
	}

	public void ProductionBuildingCollectProd(string productUID, string buildingUID, string productID, Action<object> callback)
	{
		Command(GameServer.Commands.ProductionBuildingCollectProd, new string[] { productUID, buildingUID, productID }, null, callback);
	}

	public void ProductionBuildingProductSpeedUp(string productUID, string buildingUID, Action<object> callback)
	{
		Command(GameServer.Commands.ProductionBuildingProductSpeedUp, new string[] { productUID, buildingUID }, null, callback);
	}

	public void TutorialProductionBuildingProductSpeedUp(string productUID, string buildingUID, Action<object> callback)
	{
		Command(GameServer.Commands.TutorialProductionBuildingProductSpeedUp, new string[] { productUID, buildingUID }, null, callback);
	}

	public void ProductionBuildingSlotsAdd(string buildingUID, Action<object> callback)
	{
		Command(GameServer.Commands.ProductionBuildingSlotsAdd, new string[] { buildingUID }, null, callback);
	}

	/// <summary>
	/// Digs in the mine with a tool. Reply: BGMine.BGMineResponse (the finds, waiting in the mine).
	/// </summary>
	public void CollectMine(string toolID, Action<object> callback)
	{
		Send<BGMine.BGMineResponse>(GameServer.Commands.CollectMine, new string[] { toolID }, null, callback);
	}

	#endregion

	#region Roadside shop

	/// <summary>
	/// The player's own shop. Reply: BGMarket.BGMarketResponse.
	/// </summary>
	public void GetMarket(Action<object> callback)
	{
		Send<BGMarket.BGMarketResponse>(GameServer.Commands.GetMarket, null, null, callback);
	}

	/// <summary>
	/// Another farmer's (or a bot's) shop. Reply: BGMarket.BGMarketResponse.
	/// </summary>
	public void GetMarketFriend(string friendID, Action<object> callback)
	{
		Send<BGMarket.BGMarketResponse>(GameServer.Commands.GetMarketFriend, new string[] { friendID }, null, callback);
	}

	/// <summary>
	/// Puts goods up for sale under the listing UID; advertised is "true" or "false".
	/// </summary>
	public void RoadsideShopAddItem(string listingUID, string advertised, string itemID, int count, int price, Action<object> callback)
	{
		Command(GameServer.Commands.ShopAddItem, new string[] { listingUID, advertised, itemID }, new int[] { count, price }, callback);
	}

	public void RoadsideShopAdvertise(string listingUID)
	{
		Command(GameServer.Commands.ShopAdvertise, new string[] { listingUID }, null, null);
	}

	public void RoadsideShopAddSlotsCount(Action<object> callback)
	{
		Command(GameServer.Commands.ShopAddSlot, null, null, callback);
	}

	public void SpeedUpAdvertisingTime(Action<object> callback)
	{
		Command(GameServer.Commands.ShopSpeedUpAdvertising, null, null, callback);
	}

	/// <summary>
	/// The newspaper: other farmers' listings. Reply: BGMagazine.BGMagazineResponse.
	/// </summary>
	public void GetMagazine(string userLogin, Action<object> callback)
	{
		Reply(Request<BGMagazine.BGMagazineResponse>(userLogin, GameServer.Commands.GetMagazine, new string[] { userLogin }, null), callback);
	}

	#endregion

	#region Fortune cube

	/// <summary>
	/// The current round of the fortune cube. Reply: BGFortuneBox.BGFortuneBoxResponse.
	/// </summary>
	public void GetFortuneBox(Action<object> callback)
	{
		Send<BGFortuneBox.BGFortuneBoxResponse>(GameServer.Commands.GetFortuneBox, null, null, callback);
	}

	/// <summary>
	/// Opens a box of the round id_obj; item[0] of the reply is what was won.
	/// Reply: BGFortuneBox.BGFortuneBoxResponse.
	/// </summary>
	public void GetOpenedFortuneBox(string id_obj, Action<object> callback)
	{
		Send<BGFortuneBox.BGFortuneBoxResponse>(GameServer.Commands.GetOpenedFortuneBox, new string[] { id_obj }, null, callback);
	}

	#endregion

	#region Orders

	/// <summary>
	/// The order board. Reply: BGOrderTable.BGOrderTableResponse.
	/// </summary>
	public void GetOrderTable(Action<object> callback)
	{
		Send<BGOrderTable.BGOrderTableResponse>(GameServer.Commands.GetOrderTable, null, null, callback);
	}

	public void OrderTableDone(string orderUID, Action<object> callback)
	{
		Command(GameServer.Commands.OrderTableDone, new string[] { orderUID }, null, callback);
	}

	public void OrderTableCollect(string orderUID, Action<object> callback)
	{
		Command(GameServer.Commands.OrderTableCollect, new string[] { orderUID }, null, callback);
	}

	public void OrderTableRemove(string orderUID, Action<object> callback)
	{
		Command(GameServer.Commands.OrderTableRemove, new string[] { orderUID }, null, callback);
	}

	#endregion
}
