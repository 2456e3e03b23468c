// Stand-in for the game's server: the fortune cube (nine prize boxes per round).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServerStandIn
{
	public static partial class GameServer
	{
		/// <summary>
		/// Brings the farm's round up to date: a new round (READY) when there is none, when all its
		/// boxes are done, or when its pause after running out of time is over. The round after a
		/// full one while the cube is still open is open too (BUILT, its time left): the client
		/// buys a try at the iteration for its first box. An open round (BUILT) whose time has run
		/// out closes (IN_PROGRESS) for fortune.closedSeconds.
		/// </summary>
		private static FortuneRound UpdateFortune(Farm farm, long now)
		{
			FortuneRound round = farm.fortune;
			if (round == null || round.boxes.All(b => b.opened))
			{
				round = NewFortuneRound(now);
				if (farm.fortune != null && farm.fortune.state == STATE_BUILT && now < farm.fortune.timeEnd)
				{
					round.state = STATE_BUILT;
					round.timeEnd = farm.fortune.timeEnd;
					round.freeOpen = false;
				}
			}
			else if (round.state == STATE_BUILT && now >= round.timeEnd)
			{
				round.state = STATE_IN_PROGRESS;
				round.nextRoundAt = round.timeEnd + 1000L * config.fortune.closedSeconds;
			}
			if (round.state == STATE_IN_PROGRESS && now >= round.nextRoundAt)
			{
				round = NewFortuneRound(now);
			}
			farm.fortune = round;
			return round;
		}

		/// <summary>
		/// Nine boxes in random places: the star box and eight prizes drawn from fortune.prizes.
		/// </summary>
		private static FortuneRound NewFortuneRound(long now)
		{
			FortuneRound round = new FortuneRound();
			round.uid = NewUid("Fortune");
			round.iteration = 1;
			round.state = STATE_READY;
			round.timeStart = now;
			round.timeEnd = 0;
			round.freeOpen = true;

			round.boxes.Add(new FortuneBoxState { uid = NewUid("FortuneBox"), type = "star", count = 1 });
			List<RewardSpec> prizes = new List<RewardSpec>(config.fortune.prizes);
			for (int n = 0; n < 8 && config.fortune.prizes.Count > 0; n++)
			{
				if (prizes.Count == 0)
				{
					prizes.AddRange(config.fortune.prizes);
				}
				RewardSpec prize = prizes[random.Next(prizes.Count)];
				prizes.Remove(prize);
				round.boxes.Add(new FortuneBoxState { uid = NewUid("FortuneBox"), type = prize.type, count = Math.Max(1, prize.count) });
			}
			round.boxes = round.boxes.OrderBy(b => random.Next()).ToList();
			return round;
		}

		private static FortuneBoxReply FortuneReplyOf(FortuneRound round, long now)
		{
			FortuneBoxReply reply = new FortuneBoxReply();
			reply.id_obj = round.uid;
			reply.iteration = round.iteration;
			reply.state = round.state;
			reply.timeCurrent = now;
			reply.timeStart = round.state == STATE_IN_PROGRESS ? round.nextRoundAt : round.timeStart;
			reply.timeEnd = round.state == STATE_IN_PROGRESS ? round.nextRoundAt : round.timeEnd;
			return reply;
		}

		private static FortuneReply BoxReplyOf(FortuneBoxState box)
		{
			return new FortuneReply
			{
				id_sub = box.uid,
				id_type = box.type,
				count = box.count,
				state = box.opened ? STATE_BUILT : STATE_READY,
			};
		}

		private static FortuneBoxReply GetFortuneBox(Farm farm)
		{
			long now = NowMs();
			FortuneRound round = UpdateFortune(farm, now);
			FortuneBoxReply reply = FortuneReplyOf(round, now);
			foreach (FortuneBoxState box in round.boxes)
			{
				reply.item.Add(BoxReplyOf(box));
			}
			return reply;
		}

		/// <summary>
		/// Opens a box of the round: the server draws one of the boxes not done. Each open restarts the
		/// cube's time (fortune.openSeconds), as the client's close timer does. The first open of a
		/// new cube is free; later ones cost the round's iteration in rubies, except right after gold.
		/// The star box gives the gold that the window's star labels show, (10 + 5 * stars taken) *
		/// (12 + sqrt(2 * level)), and a star (the next open stays free until fortune.stars stars
		/// are taken); any other box, and the star box done, gives its prize (an item to the barn or
		/// silo, a decor to the store under the box's UID) and raises the iteration. The reply's
		/// item[0] is what was won.
		/// </summary>
		private static FortuneBoxReply OpenFortuneBox(Farm farm, string roundUid)
		{
			long now = NowMs();
			FortuneRound round = farm.fortune;
			if (round == null || round.uid != roundUid || round.state == STATE_IN_PROGRESS
				|| (round.state == STATE_BUILT && now > round.timeEnd + GraceMs))
			{
				return new FortuneBoxReply { timeCurrent = now };
			}
			List<FortuneBoxState> closed = round.boxes.Where(b => !b.opened).ToList();
			if (closed.Count == 0)
			{
				return new FortuneBoxReply { timeCurrent = now };
			}

			if (!round.freeOpen)
			{
				TakeRubies(farm, round.iteration);
			}
			round.state = STATE_BUILT;
			round.timeStart = now;
			round.timeEnd = now + 1000L * config.fortune.openSeconds;

			FortuneBoxState box = closed[random.Next(closed.Count)];
			FortuneReply won;
			if (box.type == "star")
			{
				int gold = (int)((10 + 5 * (box.count - 1)) * (12f + MathF.Sqrt(2f * farm.level)));
				farm.gold += gold;
				box.count++;
				box.opened = box.count > config.fortune.stars;
				// The star box done is paid on as any other box; a star before that leaves the next open free.
				round.freeOpen = !box.opened;
				if (box.opened)
				{
					round.iteration++;
				}
				won = new FortuneReply { id_sub = box.uid, id_type = "gold", count = gold, state = box.opened ? STATE_BUILT : STATE_READY };
			}
			else
			{
				box.opened = true;
				GivePrize(farm, box);
				round.iteration++;
				round.freeOpen = false;
				won = BoxReplyOf(box);
			}

			FortuneBoxReply reply = FortuneReplyOf(round, now);
			reply.item.Add(won);
			return reply;
		}

		/// <summary>Gold, rubies, an item (a known item ID, or an ID 7...) or, for any other ID, a decor to the store.</summary>
		private static void GivePrize(Farm farm, FortuneBoxState box)
		{
			if (box.type != "gold" && box.type != "ruby" && config.Item(box.type) == null && !box.type.StartsWith("7"))
			{
				farm.storedDecor.Add(new StoredDecor { id = box.type, uid = box.uid });
			}
			else
			{
				Give(farm, box.type, box.count);
			}
		}
	}
}
