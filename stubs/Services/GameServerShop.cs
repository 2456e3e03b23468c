// Stand-in for the game's server: roadside shops (own, friends', bots'), advertising, the newspaper.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public static partial class GameServer
	{
		/// <summary>
		/// The player's listings whose own time has come are bought by the bot.
		/// </summary>
		private static void UpdateShop(Farm farm)
		{
			long now = NowMs();
			foreach (Listing listing in farm.shop)
			{
				if (!listing.sold && listing.sellAt <= now)
				{
					SellToBot(listing, listing.sellAt);
				}
			}
		}

		private static void SellToBot(Listing listing, long at)
		{
			Farm bot = GetFarm(config.shop.botId);
			SetBuyer(listing, at, config.shop.botId, bot != null ? bot.name : null, null);
		}

		/// <summary>The listing is sold at that time to that buyer (unsold again for a null buyer).</summary>
		private static void SetBuyer(Listing listing, long at, string id, string name, string facebookID)
		{
			listing.sold = id != null;
			listing.soldAt = at;
			listing.buyerId = id ?? string.Empty;
			listing.buyerName = name ?? string.Empty;
			listing.buyerFacebookID = facebookID ?? string.Empty;
		}

		/// <summary>Brings a shop up to date before it is shown: a bot puts its sold listings up again after
		/// botRestockSeconds; a player's listings whose time has come are bought by the bot.</summary>
		private static void RefreshShop(Farm farm)
		{
			if (!farm.isBot)
			{
				UpdateShop(farm);
				return;
			}
			long now = NowMs();
			foreach (Listing listing in farm.shop)
			{
				if (listing.sold && now - listing.soldAt >= 1000L * config.shop.botRestockSeconds)
				{
					listing.uid = NewUid("Listing");
					SetBuyer(listing, 0, null, null, null);
				}
			}
		}

		private static MarketReply MarketOf(Farm farm)
		{
			MarketReply reply = new MarketReply();
			reply.marketSize = farm.marketSize;
			reply.userID = farm.login;
			reply.frienID = farm.login;
			foreach (Listing l in farm.shop)
			{
				reply.id_obj.Add(l.uid);
				reply.id_type.Add(l.item);
				reply.count.Add(l.count);
				reply.price.Add(l.price);
				reply.sold.Add(l.sold);
				reply.timeEnd.Add(l.ad ? l.adEnd : 0);
				reply.isAd.Add(l.ad);
				reply.id_buyer.Add(l.buyerId);
				reply.farmName.Add(l.buyerName);
				reply.facebookID.Add(l.buyerFacebookID);
			}
			return reply;
		}

		private static MarketReply GetMarket(Farm farm)
		{
			UpdateShop(farm);
			return MarketOf(farm);
		}

		private static MarketReply GetMarketFriend(string friendId)
		{
			Farm friend = GetFarm(friendId);
			if (friend == null)
			{
				return new MarketReply();
			}
			RefreshShop(friend);
			return MarketOf(friend);
		}

		/// <summary>
		/// A listing is put up in a free slot: its goods leave the barn or silo. It sells to the bot
		/// after botSeconds (advertised: botAdSeconds). The reply's data is the listing UID.
		/// </summary>
		private static CommandReply ShopAddItem(Farm farm, string uid, string isAd, string itemId, int count, int price)
		{
			if (string.IsNullOrEmpty(uid) || farm.Listing(uid) != null || string.IsNullOrEmpty(itemId) || count <= 0 || price < 0
				|| farm.shop.Count >= farm.marketSize)
			{
				return Fail(uid);
			}
			TakeItems(farm, itemId, count);

			long now = NowMs();
			Listing listing = new Listing { uid = uid, item = itemId, count = count, price = price, sellAt = now + 1000L * config.shop.botSeconds };
			farm.shop.Add(listing);

			if (string.Equals(isAd, "true", StringComparison.OrdinalIgnoreCase))
			{
				Advertise(farm, listing, now);
			}
			return Done(uid);
		}

		/// <summary>
		/// An advertisement runs adSeconds and makes the listing sell sooner. One is free every
		/// adCooldownSeconds; during the cooldown it costs adRubies.
		/// </summary>
		private static void Advertise(Farm farm, Listing listing, long now)
		{
			if (now < farm.lastAdAt + 1000L * config.shop.adCooldownSeconds)
			{
				TakeRubies(farm, config.shop.adRubies);
			}
			farm.lastAdAt = now;
			listing.ad = true;
			listing.adEnd = now + 1000L * config.shop.adSeconds;
			listing.sellAt = Math.Min(listing.sellAt, now + 1000L * config.shop.botAdSeconds);
		}

		private static CommandReply ShopAdvertise(Farm farm, string uid)
		{
			Listing listing = farm.Listing(uid);
			if (listing == null || listing.sold || listing.ad)
			{
				return Fail(uid);
			}
			Advertise(farm, listing, NowMs());
			return Done(uid);
		}

		/// <summary>The free-ad cooldown is skipped for adRubies.</summary>
		private static CommandReply ShopSpeedUpAdvertising(Farm farm)
		{
			long now = NowMs();
			if (now >= farm.lastAdAt + 1000L * config.shop.adCooldownSeconds)
			{
				return Fail();
			}
			TakeRubies(farm, config.shop.adRubies);
			farm.lastAdAt = 0;
			return Done();
		}

		private static CommandReply ShopAddSlot(Farm farm)
		{
			if (farm.marketSize >= config.shop.maxSlots)
			{
				return Fail();
			}
			TakeRubies(farm, config.shop.slotRubies);
			farm.marketSize++;
			return Done(farm.marketSize.ToString());
		}

		/// <summary>
		/// A listing of another farm (a friend's or a bot's) is bought: the goods go to the buyer,
		/// the price leaves the buyer's gold, and the listing shows the buyer until its owner
		/// collects. The reply's data is the listing UID, also when refused.
		/// </summary>
		private static CommandReply ShopBuy(Farm buyer, string uid, string sellerId)
		{
			Farm seller = GetFarm(sellerId);
			Listing listing = seller != null ? seller.Listing(uid) : null;
			if (listing == null)
			{
				seller = farms.Values.FirstOrDefault(f => f.Listing(uid) != null);
				listing = seller != null ? seller.Listing(uid) : null;
			}
			if (listing == null || listing.sold || seller == buyer)
			{
				return Fail(uid);
			}

			SetBuyer(listing, NowMs(), buyer.login, buyer.name, buyer.facebookID);

			AddItems(buyer, listing.item, listing.count);
			TakeGold(buyer, listing.price);
			return Done(uid);
		}

		/// <summary>The earnings of a sold listing: its price in gold; the slot becomes free.</summary>
		private static CommandReply ShopCollect(Farm farm, string uid)
		{
			UpdateShop(farm);
			Listing listing = farm.Listing(uid);
			if (listing == null || !listing.sold)
			{
				return Fail(uid);
			}
			farm.gold += listing.price;
			farm.shop.Remove(listing);
			return Done(uid);
		}

		/// <summary>An unsold listing is taken down for deleteRubies; its goods are lost.</summary>
		private static CommandReply ShopDelete(Farm farm, string uid)
		{
			UpdateShop(farm);
			Listing listing = farm.Listing(uid);
			if (listing == null || listing.sold)
			{
				return Fail(uid);
			}
			TakeRubies(farm, config.shop.deleteRubies);
			farm.shop.Remove(listing);
			return Done(uid);
		}

		/// <summary>
		/// The newspaper: the unsold listings of every other farm, advertised ones first.
		/// </summary>
		private static MagazineReply GetMagazine(Farm reader)
		{
			MagazineReply reply = new MagazineReply();
			List<KeyValuePair<Farm, Listing>> offers = new List<KeyValuePair<Farm, Listing>>();
			foreach (Farm farm in farms.Values)
			{
				if (farm == reader)
				{
					continue;
				}
				RefreshShop(farm);
				foreach (Listing listing in farm.shop)
				{
					if (!listing.sold)
					{
						offers.Add(new KeyValuePair<Farm, Listing>(farm, listing));
					}
				}
			}

			long now = NowMs();
			foreach (KeyValuePair<Farm, Listing> offer in offers.OrderByDescending(o => o.Value.ad && o.Value.adEnd > now))
			{
				reply.id_obj.Add(offer.Value.uid);
				reply.typeID.Add(offer.Value.item);
				reply.count.Add(offer.Value.count);
				reply.price.Add(offer.Value.price);
				reply.userID.Add(offer.Key.login);
				reply.farmName.Add(offer.Key.name);
			}
			return reply;
		}
	}
}
