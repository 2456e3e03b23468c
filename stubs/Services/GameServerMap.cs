// Stand-in for the game's server: the map — buildings, decor, fields, animals, production, mine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public static partial class GameServer
	{
		private const int MapSize = 40;

		/// <summary>The tutorial's speed-ups are free below this level.</summary>
		public const int TutorialFreeBelowLevel = 6;

		private static bool OnGrid(int x, int y)
		{
			return x >= 0 && y >= 0 && x < MapSize && y < MapSize;
		}

		#region Buildings

		/// <summary>
		/// A bought building is placed: its price is taken and a building with a construction time
		/// starts being built. Decor gives its experience at once. An object already on the map is
		/// moved instead; one not yet bought (a mine) is bought and starts being built.
		/// </summary>
		private static CommandReply BuildingPosition(Farm farm, string uid, string id, int x, int y, bool decor)
		{
			if (string.IsNullOrEmpty(uid) || !OnGrid(x, y))
			{
				return Fail();
			}

			MapObject o = farm.Find(uid);
			if (o != null)
			{
				if (o.state == STATE_STILL_NOT_BUILT)
				{
					BuildingSpec owned = SpecOf(o);
					if (owned == null)
					{
						return Fail();
					}
					Buy(farm, o, owned);
				}
				o.x = x;
				o.y = y;
				return Done(uid);
			}

			BuildingSpec spec = config.Building(id);
			if (spec == null)
			{
				return Fail();
			}

			o = new MapObject { id = id, uid = uid, x = x, y = y, slots = spec.slots };
			Buy(farm, o, spec);
			farm.map.Add(o);

			if (decor || spec.kind == "decor")
			{
				AddXp(farm, spec.xp);
			}
			return Done(uid);
		}

		/// <summary>The building's price is taken and its construction starts now (built at once without a construction time).</summary>
		private static void Buy(Farm farm, MapObject o, BuildingSpec spec)
		{
			TakeGold(farm, spec.gold);
			TakeRubies(farm, spec.ruby);
			o.state = spec.buildSeconds > 0 ? STATE_IN_PROGRESS : STATE_BUILT;
			o.timeStart = NowMs();
			o.timeEnd = o.timeStart + 1000L * spec.buildSeconds;
		}

		private static CommandReply BuildingReposition(Farm farm, string uid, int x, int y)
		{
			MapObject o = farm.Find(uid);
			if (o == null || !OnGrid(x, y))
			{
				return Fail();
			}
			o.x = x;
			o.y = y;
			return Done(uid);
		}

		private static CommandReply BuildingInvert(Farm farm, string uid)
		{
			MapObject o = farm.Find(uid);
			if (o == null)
			{
				return Fail();
			}
			o.invert = !o.invert;
			return Done(uid);
		}

		/// <summary>Decor goes back to the store, kept with its UID.</summary>
		private static CommandReply DecorToStore(Farm farm, string uid)
		{
			MapObject o = farm.Find(uid);
			if (!IsKind(o, "decor"))
			{
				return Fail();
			}
			farm.map.Remove(o);
			farm.storedDecor.Add(new StoredDecor { id = o.id, uid = o.uid });
			return Done(uid);
		}

		/// <summary>
		/// A stored decor is placed again, free. The command names only a UID: the stored decor of
		/// that UID, else the one stored first.
		/// </summary>
		private static CommandReply DecorFromStore(Farm farm, string uid, int x, int y)
		{
			if (string.IsNullOrEmpty(uid) || !OnGrid(x, y) || farm.Find(uid) != null)
			{
				return Fail();
			}
			StoredDecor stored = farm.storedDecor.Find(d => d.uid == uid);
			if (stored == null && farm.storedDecor.Count > 0)
			{
				stored = farm.storedDecor[0];
			}
			if (stored == null)
			{
				return Fail();
			}
			farm.storedDecor.Remove(stored);

			long now = NowMs();
			farm.map.Add(new MapObject { id = stored.id, uid = uid, x = x, y = y, timeStart = now, timeEnd = now });
			return Done(uid);
		}

		/// <summary>
		/// An obstacle, or a tree without fruit, is cleared with one destroyer tool: it leaves the
		/// map and gives its experience.
		/// </summary>
		private static CommandReply ClearMapObject(Farm farm, string uid, string toolId)
		{
			MapObject o = farm.Find(uid);
			BuildingSpec spec = SpecOf(o);
			if (spec == null || !(spec.kind == "obstacle" || (spec.kind == "tree" && o.inventory.Count == 0)) || config.Item(toolId) == null)
			{
				return Fail(uid);
			}
			TakeItems(farm, toolId, 1);
			farm.map.Remove(o);
			AddXp(farm, spec.xp);
			return Done(uid);
		}

		/// <summary>
		/// The mine gives its experience when its construction ends (as the game does when its
		/// timer runs out), before the request that comes after.
		/// </summary>
		private static void UpdateConstructions(Farm farm)
		{
			long now = NowMs();
			foreach (MapObject o in farm.map)
			{
				if (o.state == STATE_IN_PROGRESS && !o.xpGiven && now >= o.timeEnd && IsKind(o, "mine"))
				{
					o.xpGiven = true;
					AddXp(farm, config.Building(o.id).xp);
				}
			}
		}

		/// <summary>
		/// A finished building is opened: it becomes BUILT and gives its experience (unless given
		/// when its construction ended).
		/// </summary>
		private static CommandReply CheckOnMap(Farm farm, string uid)
		{
			MapObject o = farm.Find(uid);
			if (o == null || o.state != STATE_IN_PROGRESS || TooEarly(o.timeEnd))
			{
				return Fail(uid);
			}
			o.state = STATE_BUILT;
			if (!o.xpGiven)
			{
				o.xpGiven = true;
				BuildingSpec spec = SpecOf(o);
				AddXp(farm, spec != null ? spec.xp : 0);
			}
			return Done(uid);
		}

		private static CommandReply BuildingSpeedUp(Farm farm, string uid, bool paid)
		{
			MapObject o = farm.Find(uid);
			if (o == null || o.state != STATE_IN_PROGRESS)
			{
				return Fail(uid);
			}
			long now = NowMs();
			PaySpeedUp(farm, paid, o.timeEnd - now);
			if (o.timeEnd > now)
			{
				o.timeEnd = now;
			}
			return Done(uid);
		}

		#endregion

		#region Goods

		/// <summary>
		/// Finishes a growing good now (paid in rubies, or free as a tutorial step below level 6): the crop of a field, the product of an animal, or a queued
		/// item of a production building (the items queued after it move up).
		/// </summary>
		private static CommandReply GoodSpeedUp(Farm farm, string objectUid, string goodUid, bool paid)
		{
			MapObject o = farm.Find(objectUid);
			if (o == null)
			{
				return Fail();
			}
			long now = NowMs();
			Good good = string.IsNullOrEmpty(goodUid) ? o.inventory.FirstOrDefault(g => !g.IsReady(now)) : o.Good(goodUid);
			if (good == null)
			{
				return Fail();
			}
			if (good.IsReady(now))
			{
				return Done(good.uid);
			}
			PaySpeedUp(farm, paid, good.timeEnd - now);

			long shift = good.timeEnd - now;
			good.timeEnd = now;
			foreach (Good later in o.inventory.Where(g => g != good && g.timeStart >= good.timeStart && !g.IsReady(now)))
			{
				later.timeStart = Math.Max(now, later.timeStart - shift);
				later.timeEnd -= shift;
			}
			return Done(good.uid);
		}

		private static BuildingSpec SpecOf(MapObject o)
		{
			return o != null ? config.Building(o.id) : null;
		}

		private static bool IsKind(MapObject o, string kind)
		{
			BuildingSpec spec = SpecOf(o);
			return spec != null && spec.kind == kind;
		}

		private static int ItemSeconds(string id)
		{
			ItemSpec item = config.Item(id);
			return item != null ? item.seconds : 0;
		}

		private static void TakeNeeds(Farm farm, string id)
		{
			ItemSpec item = config.Item(id);
			if (item == null)
			{
				return;
			}
			foreach (KeyValuePair<string, int> need in item.needs)
			{
				TakeItems(farm, need.Key, need.Value);
			}
		}

		private static void Collected(Farm farm, string id, int units)
		{
			ItemSpec item = config.Item(id);
			AddItems(farm, id, units);
			AddXp(farm, item != null ? item.xp : 0);
		}

		private static int ItemYield(string id)
		{
			ItemSpec item = config.Item(id);
			return item != null && item.yield > 0 ? item.yield : 1;
		}

		#endregion

		#region Fields

		private static CommandReply FieldPlant(Farm farm, string cropUid, string fieldUid, string cropId)
		{
			MapObject field = farm.Find(fieldUid);
			if (!IsKind(field, "field") || field.state != STATE_BUILT || field.inventory.Count > 0 || config.Item(cropId) == null)
			{
				return Fail();
			}
			TakeNeeds(farm, cropId);

			long now = NowMs();
			Good crop = NewGood(cropId, cropUid, now, now + 1000L * ItemSeconds(cropId));
			field.inventory.Add(crop);
			return Done(crop.uid);
		}

		/// <summary>
		/// Harvest: the crop's yield goes to the silo with its experience. Now and then the field
		/// gives a gift; its item ID is the reply's data (empty when none).
		/// </summary>
		private static CommandReply FieldCollect(Farm farm, string cropUid, string fieldUid, string cropId)
		{
			MapObject field = farm.Find(fieldUid);
			if (!IsKind(field, "field"))
			{
				return Fail();
			}
			Good crop = field.Good(cropUid) ?? field.inventory.FirstOrDefault(g => g.id == cropId);
			if (crop == null || TooEarly(crop.timeEnd))
			{
				return Fail();
			}
			field.inventory.Remove(crop);
			Collected(farm, crop.id, ItemYield(crop.id));

			string gift = string.Empty;
			if (config.harvestGift.items.Count > 0 && random.NextDouble() < config.harvestGift.chance)
			{
				gift = config.harvestGift.items[random.Next(config.harvestGift.items.Count)];
				AddItems(farm, gift, 1);
			}
			return Done(gift);
		}

		#endregion

		#region Animals

		private static CommandReply AnimalFeed(Farm farm, string animalUid, string animalId)
		{
			MapObject animal = farm.Find(animalUid);
			BuildingSpec spec = SpecOf(animal);
			if (spec == null || spec.kind != "animal" || animal.inventory.Count > 0 || string.IsNullOrEmpty(spec.makes))
			{
				return Fail();
			}
			TakeItems(farm, spec.eats, 1);

			long now = NowMs();
			Good product = NewGood(spec.makes, null, now, now + 1000L * ItemSeconds(spec.makes));
			animal.inventory.Add(product);
			return Done(product.uid);
		}

		private static CommandReply AnimalCollect(Farm farm, string animalUid)
		{
			MapObject animal = farm.Find(animalUid);
			if (!IsKind(animal, "animal") || animal.inventory.Count == 0)
			{
				return Fail();
			}
			Good product = animal.inventory[0];
			if (TooEarly(product.timeEnd))
			{
				return Fail();
			}
			animal.inventory.Remove(product);
			Collected(farm, product.id, 1);
			return Done(product.id);
		}

		#endregion

		#region Production

		/// <summary>
		/// An item is queued in a production building: what it takes is used up, and it is made
		/// after the items queued before it. The queue holds at most the building's slots.
		/// </summary>
		private static CommandReply Produce(Farm farm, string itemUid, string buildingUid, string itemId)
		{
			MapObject building = farm.Find(buildingUid);
			if (SpecOf(building) == null || building.state != STATE_BUILT || config.Item(itemId) == null)
			{
				return Fail();
			}
			long now = NowMs();
			List<Good> queued = building.inventory.Where(g => !g.IsReady(now)).ToList();
			if (queued.Count >= Math.Max(1, building.slots))
			{
				return Fail();
			}
			TakeNeeds(farm, itemId);

			long start = queued.Count > 0 ? Math.Max(now, queued.Max(g => g.timeEnd)) : now;
			Good good = NewGood(itemId, itemUid, start, start + 1000L * ItemSeconds(itemId));
			building.inventory.Add(good);
			return Done(good.uid);
		}

		/// <summary>
		/// A finished item is taken from a production building (or a find from the mine): the
		/// building's yield (else the item's) goes to the barn with the item's experience.
		/// </summary>
		private static CommandReply CollectProduct(Farm farm, string itemUid, string buildingUid, string itemId)
		{
			MapObject building = farm.Find(buildingUid);
			if (building == null)
			{
				return Fail();
			}
			Good good = building.Good(itemUid);
			if (good == null || TooEarly(good.timeEnd))
			{
				return Fail();
			}
			building.inventory.Remove(good);

			BuildingSpec spec = SpecOf(building);
			int units = spec != null && spec.yield > 0 ? spec.yield : ItemYield(good.id);
			Collected(farm, good.id, units);
			return Done(good.uid);
		}

		/// <summary>One more production slot (at most 7); it costs 3 rubies per slot the building has.</summary>
		private static CommandReply SlotsAdd(Farm farm, string buildingUid)
		{
			MapObject building = farm.Find(buildingUid);
			if (building == null || building.slots >= 7)
			{
				return Fail();
			}
			TakeRubies(farm, building.slots * 3);
			building.slots++;
			return Done(building.slots.ToString());
		}

		#endregion

		#region Mine

		/// <summary>
		/// A dig: one mine tool is used up, and one or more finds (weighted draw) wait in the mine,
		/// ready, until collected through the production collect.
		/// </summary>
		private static MineReply CollectMine(Farm farm, string toolId)
		{
			MineReply reply = new MineReply();
			MapObject mine = farm.map.Find(o => IsKind(o, "mine"));
			if (mine == null || mine.state != STATE_BUILT || toolId != config.mine.tool || config.mine.finds.Count == 0)
			{
				return reply;
			}
			TakeItems(farm, toolId, 1);

			long now = NowMs();
			int finds = RandomRange(config.mine.minFinds, config.mine.maxFinds);
			int total = config.mine.finds.Sum(f => Math.Max(0, f.weight));
			for (int n = 0; n < finds && total > 0; n++)
			{
				int pick = random.Next(total);
				WeightSpec found = config.mine.finds.First(f => (pick -= Math.Max(0, f.weight)) < 0);

				Good good = NewGood(found.item, null, now, now);
				mine.inventory.Add(good);

				reply.id_type.Add(good.id);
				reply.id_obj.Add(good.uid);
			}
			return reply;
		}

		#endregion
	}
}
