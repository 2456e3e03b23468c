/*
 * Exercises the roadside shop window, for the player's own shop and for a friend's. OpenShop taps
 * the shop building and waits until there is one item object per slot sent by the server;
 * PutOnSale taps the first slot, picks a good and presses plus a given number of times. The tests
 * list and sell wheat, buy from friend_anna's shop and cap a listing at the stock held, comparing
 * the client with the server farm after each step.
 */
using GameServerStandIn;
using UnityEngine;
using Xunit;

// J9: the roadside shop, the player's own and a friend's.
public class RoadsideShopTests : GameTest
{
	static UIRoadsideShop Shop { get { return UIRoadsideShop.get; } }

	// A tap on the shop building opens it with the server's slots.
	static void OpenShop()
	{
		Click("Roadside Shop");
		Assert.True(Shop.visible);
		// The slots come from the server, so the wait covers their load and the objects built for
		// them.
		Assert.True(Until(() => Shop.itemObjects != null && Shop.itemObjects.Count == Shop.itemsData.Count && Shop.itemsData.Count > 0));
	}

	static void PutOnSale(string itemId, int plus)
	{
		// PutOnSale always fills the first slot.
		Click(Shop.itemObjects[0]);
		Assert.True(UIPutOnSale.get.visible);
		Click("UIPutOnSale/panel/ui_put_on_sale_items/ui_put_on_sale_item_" + itemId);
		for (int i = 0; i < plus; i++)
		{
			Click("UIPutOnSale/panel/ui_put_on_sale_button_count_plus");
		}
	}

	[Fact]
	public void ListSellAndCollectTheEarnings()
	{
		OpenShop();
		int wheat = Count("7001");
		int gold = ResourceHandler.get.Gold;
		PutOnSale("7001", 1);
		int price = UIPutOnSale.get.price;

		// One plus tap puts two wheat on sale, so the count starts at one.
		Click("UIPutOnSale/panel/ui_put_on_sale_button_sell");
		Assert.Equal(wheat - 2, Count("7001"));
		RoadSideTypeData listed = Shop.itemsData[0];
		Assert.Equal(TypesData.TYPE_RSSHOP_TO_SELL, listed.State);
		Assert.True(Until(() => Farm.Listing(listed.UID) != null));
		Assert.Equal(2, Farm.Listing(listed.UID).count);
		Assert.Equal(wheat - 2, Farm.Item("7001"));

		// SellListingNow has the server sell the listing; reopening the shop reloads the slots,
		// which then show it sold.
		Assert.True(GameServer.SellListingNow(Farm.login, listed.UID));
		Click("UIRoadsideShop/panel/uiButtonClose");
		OpenShop();
		Assert.Equal(TypesData.TYPE_RSSHOP_SOLD, Shop.itemsData[0].State);

		// A tap on the sold slot collects the earnings: the slot frees up, gold rises by the
		// price, and the server drops the listing.
		Click(Shop.itemObjects[0]);
		Assert.Equal(TypesData.TYPE_RSSHOP_AVAILABLE, Shop.itemsData[0].State);
		Assert.True(Until(() => ResourceHandler.get.Gold == gold + price && Farm.Listing(listed.UID) == null));
		Assert.Equal(Farm.gold, ResourceHandler.get.Gold);
		NoErrors();
	}

	[Fact]
	public void BuyFromAFriendsShop()
	{
		Click("UIFriends/ui_friends_button_open");
		Click("ui_friends_item_friend_anna");
		Assert.True(Until(() => UIUserMap.get.visible && Shop.friendData != null));
		OpenShop();
		// A good of the player's level.
		int i = Shop.itemsData.FindIndex(d => d.State == TypesData.TYPE_RSSHOP_TO_SELL && Item(d.ID).RequireLevel <= LevelHandler.get.Level);
		Listing listing = GameServer.GetFarm("friend_anna").Listing(Shop.itemsData[i].UID);
		int stock = Count(listing.item);
		int gold = ResourceHandler.get.Gold;

		// Buying adds the listing's whole count to stock, marks the slot sold out, pays its price,
		// and records the player as buyer on the server.
		Click(Shop.itemObjects[i]);
		Assert.Equal(stock + listing.count, Count(listing.item));
		Assert.Equal(TypesData.TYPE_RSSHOP_SOLD_OUT, Shop.itemsData[i].State);
		Assert.True(Until(() => ResourceHandler.get.Gold == gold - listing.price));
		Assert.True(listing.sold);
		Assert.Equal(Farm.login, listing.buyerId);
		Assert.Equal(Farm.gold, ResourceHandler.get.Gold);
		Assert.Equal(Farm.Item(listing.item), Count(listing.item));
		NoErrors();
	}

	[Fact]
	public void NoMoreThanTheStockGoesOnSale()
	{
		OpenShop();
		int soybeans = Count("7009");
		// Three plus taps past the stock leave the count at the stock held.
		PutOnSale("7009", soybeans + 3);
		Assert.Equal(soybeans, UIPutOnSale.get.count);

		Click("UIPutOnSale/panel/ui_put_on_sale_button_sell");
		Assert.Equal(0, Count("7009"));
		Assert.True(Until(() => Farm.shop.Count == 1));
		Assert.Equal(soybeans, Farm.shop[0].count);

		// Nothing left to sell: the next free slot offers no soybeans.
		Click(Shop.itemObjects[1]);
		Assert.Null(GameObject.Find("UIPutOnSale/panel/ui_put_on_sale_items/ui_put_on_sale_item_7009"));
		NoErrors();
	}
}
