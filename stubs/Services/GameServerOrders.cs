// Stand-in for the game's server: the order board (orders, discards with their wait, golden order).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public static partial class GameServer
	{
		/// <summary>
		/// Board slots for a level: none below orders.firstLevel, then firstSlots and one more per
		/// level, up to maxSlots.
		/// </summary>
		public static int OrderSlots(int level)
		{
			OrderSpec spec = config.orders;
			if (level < spec.firstLevel)
			{
				return 0;
			}
			return Math.Min(spec.maxSlots, spec.firstSlots + level - spec.firstLevel);
		}

		/// <summary>
		/// Fills every free slot of the board with a new order, and keeps a golden order from
		/// orders.goldenLevel on: when the golden window has run out (or its order is gone), another
		/// pending order becomes golden for goldenSeconds.
		/// </summary>
		private static void UpdateBoard(Farm farm)
		{
			long now = NowMs();
			int slots = OrderSlots(farm.level);
			for (int slot = 0; slot < slots; slot++)
			{
				if (!farm.orders.Any(o => !o.done && o.slot == slot))
				{
					farm.orders.Add(NewOrder(farm, slot, 0));
				}
			}

			OrderSpec spec = config.orders;
			if (farm.level < spec.goldenLevel)
			{
				farm.golden = null;
				return;
			}

			if (farm.golden != null)
			{
				Order current = farm.Order(farm.golden.uid);
				if (current == null || farm.golden.endsAt <= now)
				{
					farm.golden = null;
				}
			}
			if (farm.golden == null)
			{
				List<Order> candidates = farm.orders.Where(o => !o.done && o.waitUntil <= now).ToList();
				if (candidates.Count > 0 && spec.goldenRewards.Count > 0)
				{
					Order chosen = candidates[random.Next(candidates.Count)];
					RewardSpec bonus = spec.goldenRewards[random.Next(spec.goldenRewards.Count)];
					farm.golden = new GoldenOrder
					{
						uid = chosen.uid,
						endsAt = now + 1000L * spec.goldenSeconds,
						type = bonus.type,
						count = bonus.count,
					};
				}
			}
		}

		/// <summary>
		/// A new order for a slot: one to maxItems different goods of the farm's level from the
		/// pool, each asked in its range; the reward is the sum of the goods' per-unit rewards.
		/// </summary>
		private static Order NewOrder(Farm farm, int slot, long waitUntil)
		{
			OrderSpec spec = config.orders;
			List<OrderItemSpec> pool = spec.pool.Where(p => p.level <= farm.level).ToList();

			Order order = new Order();
			order.uid = NewUid("Order");
			order.slot = slot;
			order.waitUntil = waitUntil;
			order.customer = random.Next(Math.Max(1, spec.customers));

			int wanted = Math.Min(pool.Count, RandomRange(spec.minItems, spec.maxItems));
			for (int n = 0; n < wanted; n++)
			{
				OrderItemSpec pick = pool[random.Next(pool.Count)];
				pool.Remove(pick);
				int count = RandomRange(pick.min, pick.max);
				order.items.Add(pick.item);
				order.counts.Add(count);
				order.xp += pick.xp * count;
				order.gold += pick.gold * count;
			}
			return order;
		}

		private static OrderTableReply GetOrderTable(Farm farm)
		{
			UpdateBoard(farm);
			long now = NowMs();

			OrderTableReply reply = new OrderTableReply();
			reply.userID = farm.login;

			IEnumerable<Order> listed = farm.orders.Where(o => o.done).OrderBy(o => o.doneAt)
				.Concat(farm.orders.Where(o => !o.done).OrderBy(o => o.slot));
			foreach (Order o in listed)
			{
				reply.exp.Add(o.xp);
				reply.gold.Add(o.gold);
				reply.id_customer.Add(o.customer);
				reply.id_obj.Add(o.uid);
				reply.isDone.Add(o.done);
				reply.item.Add(new OrderItemReply { id_type = new List<string>(o.items), count = new List<int>(o.counts) });
				reply.index.Add(o.done ? -1 : o.slot);
				reply.timeEnd.Add(o.done ? 0 : Math.Max(0, o.waitUntil - now));
			}

			if (farm.golden != null)
			{
				reply.itemGold.id_obj = farm.golden.uid;
				reply.itemGold.id_type = farm.golden.type;
				reply.itemGold.count = farm.golden.count;
				reply.itemGold.timeEnd = Math.Max(0, farm.golden.endsAt - now);
			}
			else
			{
				// No golden order now: the client asks again after this wait.
				reply.itemGold.timeEnd = 1000L * config.orders.goldenSeconds;
			}
			return reply;
		}

		/// <summary>
		/// An order is sent: its goods are used up, it leaves its slot and waits for its reward to be
		/// collected; a new order takes the slot. A golden order keeps its bonus.
		/// </summary>
		private static CommandReply OrderDone(Farm farm, string uid)
		{
			Order order = farm.Order(uid);
			if (order == null || order.done || TooEarly(order.waitUntil))
			{
				return Fail(uid);
			}
			long now = NowMs();
			for (int n = 0; n < order.items.Count; n++)
			{
				TakeItems(farm, order.items[n], order.counts[n]);
			}

			if (farm.golden != null && farm.golden.uid == uid && farm.golden.endsAt > now)
			{
				order.golden = true;
				order.bonusType = farm.golden.type;
				order.bonusCount = farm.golden.count;
			}

			int slot = order.slot;
			order.done = true;
			order.doneAt = now;
			order.slot = -1;
			farm.orders.Add(NewOrder(farm, slot, 0));
			return Done(uid);
		}

		/// <summary>
		/// The reward of a sent order: experience and gold, twice for a golden order plus its bonus.
		/// </summary>
		private static CommandReply OrderCollect(Farm farm, string uid)
		{
			Order order = farm.Order(uid);
			if (order == null || !order.done)
			{
				return Fail(uid);
			}
			int times = order.golden ? 2 : 1;
			farm.gold += order.gold * times;
			AddXp(farm, order.xp * times);
			if (order.golden && order.bonusCount > 0)
			{
				Give(farm, order.bonusType, order.bonusCount);
			}
			RemoveOrder(farm, order);
			return Done(uid);
		}

		/// <summary>
		/// An order is discarded: a new order takes its slot after orders.removeWaitSeconds.
		/// </summary>
		private static CommandReply OrderRemove(Farm farm, string uid)
		{
			Order order = farm.Order(uid);
			if (order == null || order.done)
			{
				return Fail(uid);
			}
			RemoveOrder(farm, order);
			farm.orders.Add(NewOrder(farm, order.slot, NowMs() + 1000L * config.orders.removeWaitSeconds));
			return Done(uid);
		}

		/// <summary>The order leaves the board (and stops being the golden one).</summary>
		private static void RemoveOrder(Farm farm, Order order)
		{
			farm.orders.Remove(order);
			if (farm.golden != null && farm.golden.uid == order.uid)
			{
				farm.golden = null;
			}
		}

		/// <summary>
		/// The wait of a discarded slot is skipped for rubies: the wait's whole minutes raised to
		/// about 0.376, at least one (as the board prices it).
		/// </summary>
		private static CommandReply OrderSpeedUp(Farm farm, string uid)
		{
			Order order = farm.Order(uid);
			if (order == null || order.done)
			{
				return Fail(uid);
			}
			long now = NowMs();
			if (order.waitUntil > now)
			{
				int minutes = (int)((order.waitUntil - now) / 1000 / 60);
				TakeRubies(farm, Math.Max(1, (int)Math.Pow(minutes, 0.37593984962406)));
				order.waitUntil = now;
			}
			return Done(uid);
		}
	}
}
