using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One order on the order board, built from the server's order table: the items asked for
/// (itemId with itemNeedCount, itemsCountGen of them), the reward (itemCoastGold, itemAddXp), the
/// customer (itemWhoBuys, itemWhoBuySprite) and its state. checkSell and canBuy are true while the
/// barn and silo hold every item; removed marks a discarded order whose wait (timeEnd, ms) runs.
/// </summary>
public class OrderTableType
{
	public string UID;
	public List<string> itemId;
	public List<int> itemNeedCount;
	public int itemsCountGen;
	public int itemNumber;
	public bool itemState;
	public string itemWhoBuys;
	public Sprite itemWhoBuySprite;
	public int itemAddXp;
	public int itemCoastGold;
	public bool checkSell;
	public bool canBuy;
	public bool removed;
	public bool isDone;
	public bool isGolden;
	public long timeEnd;
}
