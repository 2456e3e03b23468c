/*
 * Drives the newspaper window by taps and checks it against the server's farms. BeforeStart adds
 * six listings to the market bot's shop before the game loads, so the unsold goods of the other
 * farms spread over a front page and two pages of goods. The test opens the newspaper, matches its
 * listing UIDs and page layout to the server data, turns right and back left, and taps a good to
 * reach its seller's roadside shop. ItemsOnPage reads the goods under a page's paper object, so it
 * needs newspaperData to be filled by the network load first.
 */
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// J10: the newspaper, other farmers' goods on sale.
public class NewspaperTests : GameTest
{
	// The market bot has more goods up, so that they fill two pages after the front page.
	protected override void BeforeStart()
	{
		// Each extra listing has its own uid, a count of i + 1 and a price of three times that;
		// for example, i = 2 gives three items for 9. A sellAt of long.MaxValue keeps them unsold
		// while the test runs.
		Farm bot = GameServer.GetFarm(GameServer.Config.shop.botId);
		for (int i = 0; i < 6; i++)
		{
			bot.shop.Add(new Listing { uid = "Extra_" + i, item = "7001", count = i + 1, price = 3 * (i + 1), sellAt = long.MaxValue });
		}
		// marketSize is raised to the new listing count so that the size matches the shop with the
		// extras in it.
		bot.marketSize = bot.shop.Count;
	}

	static UIGiftCards Newspaper { get { return UIGiftCards.get; } }

	static List<GameObject> ItemsOnPage(int page)
	{
		// A page's goods hang under its paper_item_sell_items_parent child; page 0, the front
		// page, is expected to hold none.
		Transform parent = Newspaper.newspaperData[page].paperObject.transform.FindChild("paper_item_sell_items_parent");
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject).ToList();
	}

	[Fact]
	public void PagesHoldTheGoodsOnSaleAndLeadToTheSellersShop()
	{
		Click("UIGiftCards/ui_newspaper_button_open");
		Assert.True(Newspaper.visible);
		// Pages are numbered downward: after the load the view stands at -1, the first page of
		// goods, and one turn right gives -2.
		Assert.True(Until(() => Newspaper.networkLoadComplete && Newspaper.currentPage == -1), "the newspaper did not turn to its first page of goods");

		// Every unsold listing of the other farms, nine to a page after the front page.
		List<string> onSale = GameServer.Logins.Where(l => l != Farm.login).SelectMany(l => GameServer.GetFarm(l).shop).Where(l => !l.sold).Select(l => l.uid).ToList();
		// Both sides are sorted, so the newspaper may list the goods in any order.
		Assert.Equal(onSale.OrderBy(u => u), Newspaper.newspaperItems.Select(d => d.UID).OrderBy(u => u));
		Assert.Equal(3, Newspaper.maxPageCount);
		Assert.Equal(3, Newspaper.newspaperData.Count);
		Assert.Empty(ItemsOnPage(0));
		Assert.Equal(9, ItemsOnPage(1).Count);
		// Page 2 holds whatever page 1's nine leave, so the count on sale must lie between 10 and
		// 18 for three pages.
		Assert.Equal(onSale.Count - 9, ItemsOnPage(2).Count);
		RoadSideTypeData first = Newspaper.newspaperItems[0];
		Farm seller = GameServer.GetFarm(first.UserID);
		Listing listing = seller.Listing(first.UID);
		GameObject item = ItemsOnPage(1)[0];
		// The first entry of newspaperItems is the first card on page 1; its count reads as the
		// listing count followed by "x".
		Assert.Equal(listing.count + "x", item.transform.FindChild("paper_item_on_sale_count").GetComponent<UILabel>().text);
		Assert.Equal(listing.price.ToString(), item.transform.FindChild("paper_item_on_sale_price").GetComponent<UILabel>().text);
		Assert.Equal(seller.name, item.transform.FindChild("paper_item_on_sale_seller").GetComponent<UILabel>().text);

		Click("UIGiftCards/panel/uiButtonRight");
		Assert.Equal(-2, Newspaper.currentPage);
		// Page -2 is the last of the three, so the right button hides there.
		Assert.False(Newspaper.uiButtonRight.activeSelf);
		Click("UIGiftCards/panel/uiButtonLeft");
		Assert.Equal(-1, Newspaper.currentPage);
		// Turning back left centres page 1's paper object, which holds the card tapped next.
		Assert.Same(Newspaper.newspaperData[1].paperObject, Newspaper.centering.centeredObject);

		Click(item);
		// The seller's shop loads from the server, so the wait covers it opening as a friend's
		// shop for the seller's login.
		Assert.True(Until(() => UIRoadsideShop.get.visible && UIRoadsideShop.get.isFriend && UIRoadsideShop.get.friendData.frienID == seller.login));
		Assert.True(UserHandler.get.fromNewspaper);
		Assert.Contains(UIRoadsideShop.get.itemsData, d => d.UID == first.UID);
		NoErrors();
	}
}
