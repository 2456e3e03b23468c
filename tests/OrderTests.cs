/*
 * Exercises the order board through its courier. BeforeStart sets the new farm's level and rubies,
 * a two-second discard wait, and twenty of every item the order pool can ask for, so that orders
 * can be filled from stock. OpenBoard waits for the courier to stand, shortens its walks and taps
 * it to open UIOrders. Discard selects a slot's card, trashes it and waits until that slot holds a
 * new order that is still waiting. The tests fill and collect an order, buy missing goods with
 * rubies, check the reminder scheduled on quit, and follow the discard wait and its paid speed-up,
 * comparing client values with the server farm after each change.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using Xunit;

// J8: the order board and the courier.
public class OrderTests : GameTest
{
	// Level 5 has the board, no golden order yet and room for any order's experience.
	protected override void BeforeStart()
	{
		// The config is changed before the game starts, so the new farm is made with these values.
		ServerConfig config = GameServer.Config;
		config.newFarm.level = 5;
		config.newFarm.rubies = 200;
		config.orders.removeWaitSeconds = 2;
		foreach (OrderItemSpec item in config.orders.pool)
		{
			// Every item the pool can ask for is stocked at twenty.
			config.newFarm.items[item.item] = 20;
		}
	}

	static CharacterOrderCourier Courier { get { return CharacterOrderCourierHandler.get.currentCharacterOrderCourier; } }

	static bool CourierIs(string state) { return Courier != null && Courier.characterState == state; }

	// The courier stands at the board (walking quickly); a tap on it opens the board.
	static void OpenBoard()
	{
		Assert.True(Until(() => CourierIs(TypesData.CHARACTER_COURIER_STATE_STAND)));
		// The courier data under key "1" has its walk-in and walk-out times cut to 0.3 seconds, so
		// a delivery round trip fits within the waits below.
		CharacterOrderCourierData data = CharacterOrderCourierHandler.get.characterOrderCouriersData["1"];
		data.CharacterLocalMoveToTime = data.CharacterLocalMoveOutTime = 0.3f;
		Click(Courier.gameObject);
		Assert.True(UIOrders.get.visible);
	}

	// The card of the slot is selected and discarded; the slot's placeholder shows its wait.
	static void Discard(int slot)
	{
		// The old UID is kept because the slot gets its next order at once; the wait ends only
		// when the slot shows a different UID that is still marked removed.
		string uid = UIOrders.get.ordersTables[slot].UID;
		Click(UIOrders.get.ordersObjects[slot]);
		Click("UIOrders/panel/Trash");
		Assert.True(Until(() => UIOrders.get.ordersTables[slot].UID != uid && UIOrders.get.ordersTables[slot].removed));
	}

	[Fact]
	public void FillAnOrderAndCollectTheReward()
	{
		OpenBoard();
		OrderTableType order = UIOrders.get.ordersTables[1];
		Click(UIOrders.get.ordersObjects[1]);
		Assert.Equal(order.itemCoastGold.ToString(), UIOrders.get.orderGoldCoastSelectedItem.text);
		// Stock is read per wanted item, so its index lines up with itemId and itemNeedCount.
		List<int> before = order.itemId.Select(Count).ToList();
		int gold = ResourceHandler.get.Gold;
		int xp = LevelHandler.get.Experience;

		Click("UIOrders/panel/ui_send_button");
		for (int i = 0; i < order.itemId.Count; i++)
		{
			// The goods leave stock as soon as the order is sent, before the courier comes back.
			Assert.Equal(before[i] - order.itemNeedCount[i], Count(order.itemId[i]));
		}
		// The walk out and back takes time, so this wait allows eight seconds; by then the server
		// marks the order done and slot 1 shows the next order.
		Assert.True(Until(() => CourierIs(TypesData.CHARACTER_COURIER_STATE_STAND_WITH_GOLD), 8f), "the courier did not come back with gold");
		Assert.True(Farm.Order(order.UID).done);
		Assert.NotEqual(order.UID, UIOrders.get.ordersTables[1].UID);

		// Tapping the courier takes the gold and experience; afterwards the server has dropped the
		// order and the client's gold and experience match the farm's.
		Click(Courier.gameObject);
		Assert.True(Until(() => ResourceHandler.get.Gold == gold + order.itemCoastGold && LevelHandler.get.Experience == xp + order.itemAddXp));
		Assert.Null(Farm.Order(order.UID));
		Assert.Equal(Farm.gold, ResourceHandler.get.Gold);
		Assert.Equal(Farm.xp, LevelHandler.get.Experience);
		Assert.True(CourierIs(TypesData.CHARACTER_COURIER_STATE_STAND));
		NoErrors();
	}

	[Fact]
	public void SendingWithoutTheGoodsOffersToBuyThem()
	{
		OpenBoard();
		OrderTableType order = UIOrders.get.ordersTables[0];
		foreach (string id in order.itemId)
		{
			// Each wanted good is removed from both client stock and the server farm, so all of
			// them are missing on both sides.
			RemoveAll(id);
			Farm.items.Remove(id);
		}

		Click("UIOrders/panel/ui_send_button");
		Assert.True(UINotEnoughInventory.get.visible);
		// With nothing in stock, the window lists each missing good in the order's own sequence
		// with its full needed count.
		Assert.Equal(order.itemId, UINotEnoughInventory.get.missingInventories.Select(m => m.ID));
		Assert.Equal(order.itemNeedCount, UINotEnoughInventory.get.missingInventories.Select(m => m.Count));
		Assert.False(Farm.Order(order.UID).done);
		Assert.True(CourierIs(TypesData.CHARACTER_COURIER_STATE_STAND));

		// Bought with rubies, the goods go with the courier at once.
		Click("UINotEnoughInventory/panel/ui_not_enough_inventory_button_buy");
		// The goods bought with rubies go straight out, so none of them stays in stock.
		Assert.True(Until(() => Farm.Order(order.UID).done));
		Assert.All(order.itemId, id => Assert.Equal(0, Count(id)));
		NoErrors();
	}

	// The first order wants a bread: with none in stock and one baking, closing the game schedules its reminder.
	[Fact]
	public void ClosingTheGameRemindsOfAnOrderThatRunningProductionFills()
	{
		// With no bread in stock and one queued in Bakery_0, that TimeAction's EndTime is the time
		// the reminder should fire.
		RemoveAll("7101");
		Click("Bakery_0");
		Drag(Find("UI Root/UICMProductionBuilding/uiCMInventoriesParent/ITEM_[7101]"), Find("Bakery_0"));
		TimeAction bread = TimeActionHandler.get.GetTimeActionByUID(Find("Bakery_0").GetComponent<BuildingTypeProductionBuilding>().inventoryCurrent.UID);

		// The back key closes the bakery's menu, then asks to quit.
		for (int i = 0; i < 2; i++) { UnityEngine.Input.TapKey(UnityEngine.KeyCode.Escape); Frames(0.1f); }
		Click("UI Root/UIExitGameHandler/panel/ui_exit_game_button_confirm");
		Assert.Contains(LocalNotifications.Scheduled, n => n.Text == "The goods for an order are ready!" && n.FireTime == bread.EndTime);
		NoErrors();
	}

	[Fact]
	public void ADiscardedOrderLeavesItsSlotWaitingThenANewOneComes()
	{
		OpenBoard();
		string uid = UIOrders.get.ordersTables[0].UID;

		Click("UIOrders/panel/Trash");
		// No card was tapped, and slot 0 is the one that gets discarded, as these checks show.
		Assert.True(Until(() => Farm.Order(uid) == null && UIOrders.get.ordersTables[0].UID != uid));
		Assert.True(UIOrders.get.ordersTables[0].removed);
		// While the slot waits, its send button's collider is off.
		Assert.False(UIOrders.get.ui_send_button.GetComponent<UnityEngine.BoxCollider>().enabled);
		// The server already holds slot 0's next order; after the two-second wait the slot shows
		// it, well inside the four seconds allowed.
		Order next = Farm.orders.Single(o => o.slot == 0);

		Assert.True(Until(() => !UIOrders.get.ordersTables[0].removed, 4f));
		Assert.Equal(next.uid, UIOrders.get.ordersTables[0].UID);
		Assert.True(UIOrders.get.ui_send_button.GetComponent<UnityEngine.BoxCollider>().enabled);
		NoErrors();
	}

	// A two-minute wait costs one ruby, an hour's four.
	[Fact]
	public void ASpeedUpRestoresAndChargesTheSlotItWasAskedFor()
	{
		OpenBoard();
		// Each discard takes the wait in force when it is made, so slot 1 waits 120 seconds and
		// slot 0 an hour.
		GameServer.Config.orders.removeWaitSeconds = 120;
		Discard(1);
		GameServer.Config.orders.removeWaitSeconds = 3600;
		Discard(0);
		int rubies = ResourceHandler.get.Ruby;

		// The speed-up needs two taps and concerns slot 0, the card selected last; tapping slot 1
		// before the reply must not move it to that slot.
		Click(UIOrders.get.speedUpButton);
		UICamera.Click(UIOrders.get.speedUpButton);
		// The other card is tapped before the reply comes.
		UICamera.Press(UIOrders.get.ordersObjects[1]);
		UICamera.Release(UIOrders.get.ordersObjects[1]);
		Assert.True(Until(() => !UIOrders.get.ordersTables[0].removed, 2f), "the slot paid for still waits");
		Assert.True(UIOrders.get.ordersTables[1].removed);
		// Only slot 0's hour-long wait is charged, four rubies, and the server's count agrees.
		Assert.Equal(rubies - 4, ResourceHandler.get.Ruby);
		Assert.Equal(Farm.rubies, ResourceHandler.get.Ruby);
		NoErrors();
	}

	[Fact]
	public void ADiscardAfterASpeedUpWaitsItsOwnTime()
	{
		OpenBoard();
		// The first discard waits four seconds but is sped up at once.
		GameServer.Config.orders.removeWaitSeconds = 4;
		Discard(0);
		Click(UIOrders.get.speedUpButton);
		Click(UIOrders.get.speedUpButton);
		Assert.True(Until(() => !UIOrders.get.ordersTables[0].removed));

		// The second discard of the same slot waits 60 seconds; after four seconds, when the first
		// wait would have ended, the slot must still wait.
		GameServer.Config.orders.removeWaitSeconds = 60;
		Discard(0);
		Frames(4f);
		Assert.True(UIOrders.get.ordersTables[0].removed, "the first wait's end restored the slot");
		NoErrors();
	}
}
