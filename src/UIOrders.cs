/*
 * Drives the orders board: a singleton Unity panel that shows up to nine customer orders in a 3×3
 * grid and lets the player pick one, deliver it through the courier character, discard it, or pay
 * rubies to end a discarded slot's cooldown. Server data arrives through
 * BGClientHandler.GetOrderTable callbacks and is copied into parallel per-slot lists (exp, gold,
 * id_customer, id_obj, items, index, timeEnd, isDone). GetOrderTableType turns those lists into
 * OrderTableType records, and InstanceItem draws either an order tile or a cooldown placeholder
 * that runs its own countdown coroutine. ordersTables, ordersObjects and the scene cards in
 * orderTableCards share the same slot numbering 0–8. UI_DoInit or Init_NoUI must run first,
 * because they create the slot records and find the cards that every later redraw touches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;

/// <summary>
/// Several methods are reached through name strings (SelectItem, UI_DoHide) stored on
/// ButtonsHandler and UIButtonSend components, so renaming them breaks those taps.
/// </summary>
public class UIOrders : MonoBehaviour, IUIProvider
{
    /// <summary>
    /// Send button: HighlightButton toggles its collider and child sprite colours, its parent must
    /// also hold a child named Trash, and it is the target of the looping blink tween.
    /// </summary>
    public GameObject ui_send_button;
    public GameObject speedUpButton;
    public GameObject waitLabel;
    public GameObject[] orderTableCards;
    /// <summary>
    /// Set once Init_Order_Cards has looked up the scene cards;
    /// Init_Order_Cards_After_Damn_Neighbour ignores it and looks them up again.
    /// </summary>
    public bool cardsInited;

    public static UIOrders get
    {
        get { return Singleton<UIOrders>.Instance; }
    }

    /// <summary>
    /// Slot count for every per-slot array and list. CalculateItemInTablePosition only maps indices
    /// 0–8 into its 3×3 grid, and indices above 8 reuse the last computed row and column.
    /// </summary>
    public int ordersTableMaxCount = 9;

    public bool inited { get; set; }
    public bool visible { get; set; }
    public bool isFriend;

    public GameObject panel;
    public bool uiResizableByScreenSize;

    public bool resizable
    {
        get { return uiResizableByScreenSize; }
        set { uiResizableByScreenSize = value; }
    }

    public new string name
    {
        get { return transform.name; }
        set { transform.name = value; }
    }

    public GameObject orderPanelTable;
    public GameObject orderItemPrefab;
    public GameObject orderItemGoldenPrefab;
    public GameObject orderItemSecondPrefab;
    public GameObject orderPanelSecondTable;
    public UI2DSprite orderPanelOrderBackground;

    /// <summary>
    /// One OrderTableType per slot. removed == true marks an empty or cooling-down slot, and Send,
    /// SelectItem and the update loop all branch on it.
    /// </summary>
    public List<OrderTableType> ordersTables;
    /// <summary>
    /// Tile GameObject currently drawn for each slot, either an order tile or a cooldown
    /// placeholder; a slot's entry is destroyed before that slot is redrawn.
    /// </summary>
    public GameObject[] ordersObjects;

    /// <summary>
    /// Scratch output of CalculateItemInTablePosition, kept as fields, so an index outside 0–8
    /// reuses the previous values.
    /// </summary>
    public int tableRow;
    public int tableColumn;
    /// <summary>
    /// Slot whose details are shown; Send, SendOrder, RemoveItem and the countdown label all act on
    /// it.
    /// </summary>
    public int selectedItem;
    /// <summary>
    /// Slot that Network_NewItem reads from the server reply; it must be set before
    /// Network_GetDataNewLevel is called.
    /// </summary>
    public int newIndex;
    /// <summary>
    /// Slot being delivered. SendOrder copies it from selectedItem so that the refetch in
    /// Network_UpdateItem replaces that slot even if the selection changes in the meantime.
    /// </summary>
    public int sendIndex;

    public bool ordersTableInstanced;

    public UILabel orderXpCoastSelectedItem;
    public UILabel orderGoldCoastSelectedItem;

    public UILabel orderRemovedTimeLabel;
    public UILabel endPointOrderName;
    public UILabel goldenOrderTimeLabel;

    public UILabel orderDailyCoastSelectedItemLabel;
    public UI2DSprite orderDailyCoastSelectedItemSprite;

    public GameObject orderCoastOnTableParent;
    public GameObject orderRemoveTimeOnTableParent;

    public GameObject orderRemovedItemPrefab;

    /// <summary>
    /// Speed-up price last computed by SelectItemCoroutine for a cooling-down slot;
    /// UI_Button_SpeedUp checks and queues this value.
    /// </summary>
    public int ruby;
    private List<int> rubyGA = new List<int>();
    /// <summary>
    /// Keys are slot indices; entries are overwritten but not removed in this class.
    /// </summary>
    private Dictionary<int, Coroutine> waitCreate = new Dictionary<int, Coroutine>();

    public List<OrdersTableTypeData> ordersTableTypesData;
    /// <summary>
    /// Slots whose wobble tween from RotateItem is running; CompleteRotate removes a slot when its
    /// position tween ends.
    /// </summary>
    public List<int> rotatedItems;

    /// <summary>
    /// Parallel lists filled from BGOrderTable replies: position p in each list describes the same
    /// order, and GetOrderTableType finds p for a slot through index.IndexOf(slot). timeEnd is
    /// divided by 1000 to get seconds, and 0 means the order is live.
    /// </summary>
    private List<int> exp;
    private List<int> gold;
    private List<int> id_customer;
    private List<string> id_obj;
    private List<bool> isDone;
    private List<BGOrderTable.BGOrderTableItem> items;
    private List<int> index;
    private List<long> timeEnd;

    /// <summary>
    /// Display names indexed by id_customer, in the same order as items_who_buys_sprites;
    /// id_customer must therefore be 0–5.
    /// </summary>
    private string[] itemWhoBuysSpriteNames = new string[] {"Hugo's Farm", "Leia's House", "Brog's Cave", "Stein's House", "Eva's Studio", "Post Office"};
    public Sprite[] items_who_buys_sprites = new Sprite[6];
    public bool newItem;

    /// <summary>
    /// Golden order state taken from the reply's itemGold: the UID of the order that pays double,
    /// its expiry, the bonus reward type ("ruby" or an inventory ID) and the bonus count.
    /// </summary>
    public string goldenUID;
    public DateTime goldenTimeEnd;
    public string goldenType;
    public int goldenCount;
    /// <summary>
    /// Seconds until the golden order expires, as read from the reply; WaitToUpdateGoldenOrder
    /// waits this long before refetching.
    /// </summary>
    public int goldenTimeToWait;
    /// <summary>
    /// The gold marker child of the golden order's scene card, hidden when that order is sent or
    /// discarded.
    /// </summary>
    public GameObject goldenCard;

    /// <summary>
    /// Runs once, and only from level 4 up. It builds the panel, registers it and hides it. It then
    /// fills all nine slots with removed placeholders, so lookups by slot stay in range before data
    /// arrives. Finally it requests the table and finds the scene cards.
    /// </summary>
    public void UI_DoInit()
    {
        if (!inited && LevelHandler.get.Level >= 4)
        {
            UIScreenPrefabs.Orders(this);
            UIHanlder.get.UI_Add(this);

            UI_DoHide();

            rotatedItems = new List<int>();

            ordersTables = new List<OrderTableType>();

            for (int i = 0; i < ordersTableMaxCount; i++)
            {
                OrderTableType ord = new OrderTableType();
                ord.removed = true;
                ordersTables.Add(ord);
            }

            ordersObjects = new GameObject[ordersTableMaxCount];

            inited = true;

            Network_GetData();
            Init_Order_Cards();
        }
    }

    public void Init_Order_Cards()
    {
        if (!cardsInited)
        {
            orderTableCards = new GameObject[ordersTableMaxCount];

            for (int k = 0; k < orderTableCards.Length; k++)
            {
                // Card names are 1-based while slots are 0-based: slot 0 is order_1 and slot 8 is
                // order_9. GameObject.Find returns only active objects, so an inactive or missing
                // card gives null here and SetActive throws.
                orderTableCards[k] = GameObject.Find("order_" + (k + 1));
                orderTableCards[k].SetActive(false);
            }

            cardsInited = true;
        }
    }

    /// <summary>
    /// Rebuilds the card references unconditionally, then shows the card of every live slot. It
    /// re-captures goldenCard when the golden order is still running, refreshes the tick marks and
    /// finally re-shows the gold marker.
    /// </summary>
    public void Init_Order_Cards_After_Damn_Neighbour()
    {
        orderTableCards = new GameObject[ordersTableMaxCount];

        for (int k = 0; k < orderTableCards.Length; k++)
        {
            orderTableCards[k] = GameObject.Find("order_" + (k + 1));
            orderTableCards[k].SetActive(false);
        }

        for (int i = 0; i < ordersTables.Count; i++)
        {
            if (!ordersTables[i].removed)
            {
                orderTableCards[i].SetActive(true);
            }

            // Same golden test as in InstanceItem: the UID matches and the expiry is still in the
            // future.
            if (goldenUID.Equals(ordersTables[i].UID) && goldenTimeEnd.CompareTo(DateTime.Now) > 0)
            {
                goldenCard = orderTableCards[i].transform.FindChild("gold").gameObject;
            }
        }

        UI_DoUpdateItems();
        CheckGoldenCard();
    }

    /// <summary>
    /// Opens the panel. Below level 4 it only caches the cards. If the courier is standing with
    /// gold, the tap goes to the courier's state handler instead. Otherwise it initialises on first
    /// use and then either opens or refreshes the panel.
    /// </summary>
    public void UI_DoVisible()
    {
        // Every open cancels any half-finished double tap on the speed-up button.
        canSpeedUp = false;

        if (LevelHandler.get.Level < 4)
        {
            Init_Order_Cards();
        }
        else if (CharacterOrderCourierHandler.get.currentCharacterOrderCourier != null &&
                 CharacterOrderCourierHandler.get.currentCharacterOrderCourier.characterState ==
                 TypesData.CHARACTER_COURIER_STATE_STAND_WITH_GOLD)
        {
            // The courier handles its own gold-carrying state, and the panel is not opened in this
            // case.
            CharacterOrderCourierHandler.get.currentCharacterOrderCourier.Character_State_Handle();
        }
        else
        {
            UI_DoInit();

            if (!visible)
            {
                UI_DarkBackground(true);

                // Closes the other UI providers before this one becomes visible.
                UIHanlder.get.UI_Close_BesidesThis(this);

                UI_DoVisible_Animation();

                if (inited)
                {
                    UI_DoUpdateItems();
                }

                visible = true;
                UIHanlder.get.UI_DoVisibled(this);
            }
            else
            {
                // UI_DoUpdate has an empty body, so reopening an already visible panel changes
                // nothing here.
                UI_DoUpdate();
            }

            // The send button only pulses while the courier stands ready, and only if SelectItem
            // has armed the pulse for a sellable order.
            if (CharacterOrderCourierHandler.get.currentCharacterOrderCourier != null &&
                CharacterOrderCourierHandler.get.currentCharacterOrderCourier.characterState ==
                TypesData.CHARACTER_COURIER_STATE_STAND)
            {
                UI_AnimationBlinkSendButton_Start();
            }
        }
    }

    /// <summary>
    /// Variant of UI_DoInit that does not build or register the panel: it sets up the nine removed
    /// placeholders, finds the cards before requesting data, then refreshes.
    /// </summary>
    public void Init_NoUI()
    {
        rotatedItems = new List<int>();

        ordersTables = new List<OrderTableType>();

        for (int i = 0; i < ordersTableMaxCount; i++)
        {
            OrderTableType ord = new OrderTableType();
            ord.removed = true;
            ordersTables.Add(ord);
        }

        ordersObjects = new GameObject[ordersTableMaxCount];

        inited = true;

        Init_Order_Cards();

        Network_GetData();
        UI_DoUpdateItems();
    }

    /// <summary>
    /// Acts only while visible. It removes the dark backdrop, collapses the panel's scale to zero,
    /// tells UIHanlder, ends a map-tap tutorial step aimed at one specific target, and stops the
    /// speed-up double-tap pulse.
    /// </summary>
    public void UI_DoHide()
    {
        if (visible)
        {
            UI_DarkBackground(false);

            string rId = UnityEngine.Random.Range(0, 10000).ToString();

            panel.transform.localScale = Vector3.zero;
            panel.SetActive(false);

            visible = false;
            UIHanlder.get.UI_Hided(this);

            if (TutorialHandler.get.currentTutorialData != null &&
                TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_TAP_ONMAP &&
                TutorialHandler.get.currentTutorialData.TargetID[0].Equals("5004"))
            {
                TutorialHandler.get.Tutorial_Stop();
            }

            UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
        }
    }

    public void UI_DoUpdate()
    {
    }

    public void UI_DoResizeByScreenSize()
    {
    }

    /// <summary>
    /// Shows the panel and tweens its scale along a curved path through 1.15, ending at 0.8 × 0.8 ×
    /// 1 after 0.45 s. The random ID lets DestroyAnimatedById kill the tween once it completes.
    /// </summary>
    public void UI_DoVisible_Animation()
    {
        string rId = UnityEngine.Random.Range(0, 10000).ToString();

        panel.SetActive(true);

        Vector3[] path = new Vector3[]
        {
            new Vector3(1.15f, 1.15f, 1.15f),
            new Vector3(0.8f, 0.8f, 1f),
        };

        HOTween.To(panel.transform, 0.45f,
            new TweenParms()
                .Prop("localScale", new PlugVector3Path(path, PathType.Curved))
                .Id(rId)
                .Ease(EaseType.EaseInOutCubic)
                .OnComplete(DestroyAnimatedById, new object[] {rId}));
    }

    /// <summary>
    /// Immediate hide with no tween: deactivates the panel and zeroes its scale.
    /// </summary>
    public void UI_DoHide_Animation()
    {
        panel.SetActive(false);
        panel.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Adds or removes a full-screen dimming layer as a sibling panel of this one.
    /// </summary>
    private void UI_DarkBackground(bool doVisible)
    {
        Transform parentPanel = panel.transform.parent;

        if (doVisible)
        {
            GameObject darkBackgroundPanel = GOM.CreateObjectLocal(parentPanel.gameObject, Vector3.zero, Vector3.one,
                GameObjectHandler.get.uiDarkBackgroundPanelName);
            darkBackgroundPanel.layer = parentPanel.gameObject.layer;
            UIPanel panel = darkBackgroundPanel.AddComponent<UIPanel>();
            // One depth below this panel, so the dimmer sits just beneath the order panel.
            panel.depth = this.panel.GetComponent<UIPanel>().depth - 1;

            GameObject darkBackgroundObject = GOM.CreateObjectLocal(darkBackgroundPanel, Vector3.zero, Vector3.one,
                GameObjectHandler.get.uiDarkBackgroundName);
            UI2DSprite darkBackgroundSprite = darkBackgroundObject.AddComponent<UI2DSprite>();
            darkBackgroundSprite.gameObject.layer = panel.gameObject.layer;

            darkBackgroundSprite.sprite2D =
                ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
            darkBackgroundSprite.color = UIHanlder.get.uiDarkBackgroundColor;
            darkBackgroundSprite.width = ResolutionManager.WidthForUI;
            darkBackgroundSprite.height = ResolutionManager.HeightForUI;

            UIStretch darkBackgroundStretch = darkBackgroundObject.AddComponent<UIStretch>();
            darkBackgroundStretch.style = UIStretch.Style.Both;
            darkBackgroundStretch.borderPadding = new Vector2(-200, -200);

            // The collider catches taps anywhere on the backdrop, and the UIButtonSend below turns
            // each such tap into a call to UI_DoHide, so tapping outside the panel closes it.
            BoxCollider darkBackgroundCollider = darkBackgroundObject.AddComponent<BoxCollider>();
            darkBackgroundCollider.size = new Vector3(ResolutionManager.WidthForBoxCollider,
                ResolutionManager.HeightForBoxCollider, 3f);

            UIButtonSend button = darkBackgroundObject.AddComponent<UIButtonSend>();
            UIButtonSendParameters param = new UIButtonSendParameters();
            param.Event = UIButtonSendEvents.CALL_METHOD;
            param.TargetGameObject = this.gameObject;
            param.CallMethod = "UI_DoHide";
            button.parameters = new UIButtonSendParameters[1];
            button.parameters[0] = param;
        }
        else
        {
            // Looked up by the shared backdrop name under this panel's parent.
            GameObject darkBackground = parentPanel.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;

            if (darkBackground != null)
            {
                Destroy(darkBackground);
            }
        }
    }

    /// <summary>
    /// Four ways to refetch the same order table that differ only in the handler: full rebuild,
    /// replace the sent slot, replace the discarded slot, or append a new slot.
    /// </summary>
    public void Network_GetData()
    {
        BGClientHandler.get.GetOrderTable(Network_UpdateData);
    }

    public void Network_GetDataWithSendIndex()
    {
        BGClientHandler.get.GetOrderTable(Network_UpdateItem);
    }

    public void Network_GetDataWithRemovedIndex()
    {
        BGClientHandler.get.GetOrderTable(Network_UpdateRemovedItem);
    }

    public void Network_GetDataNewLevel()
    {
        BGClientHandler.get.GetOrderTable(Network_NewItem);
    }


    /// <summary>
    /// Replaces slot sendIndex with the reply entry whose index equals it, redraws that one tile
    /// and rechecks every slot against inventory. The reply must contain sendIndex; otherwise
    /// IndexOf gives −1 and the list reads throw.
    /// </summary>
    public void Network_UpdateItem(object networkResponseData)
    {
        BGOrderTable.BGOrderTableResponse response = networkResponseData as BGOrderTable.BGOrderTableResponse;

        int entry = response.index.IndexOf(sendIndex);

        exp[sendIndex] = response.exp[entry];
        gold[sendIndex] = response.gold[entry];
        id_customer[sendIndex] = response.id_customer[entry];
        id_obj[sendIndex] = response.id_obj[entry];
        items[sendIndex] = response.item[entry];
        timeEnd[sendIndex] = response.timeEnd[entry];
        index[sendIndex] = response.index[entry];

        // Kills the looping CircleOut/CircleIn tweens on circle_sprite before the old tile is
        // destroyed.
        if (ordersObjects[sendIndex] != null)
        {
            if (circle_sprite != null)
            {
                HOTween.Kill(circle_sprite);
            }

            Destroy(ordersObjects[sendIndex]);
        }

        // GetOrderTableType resolves the slot through index, which was just overwritten with the
        // same value, so it reads the fresh data.
        InstanceItem(sendIndex, GetOrderTableType(sendIndex));

        UI_DoUpdateItems();
    }

    /// <summary>
    /// Handles the refetch after a discard. The slot to replace comes from the reply entry with the
    /// largest timeEnd, the longest remaining cooldown. Example: timeEnd [0, 120000, 30000] gives
    /// indexLast 1. If every timeEnd is 0, the strict comparison keeps indexLast at 0.
    /// </summary>
    public void Network_UpdateRemovedItem(object networkResponseData)
    {
        BGOrderTable.BGOrderTableResponse response = networkResponseData as BGOrderTable.BGOrderTableResponse;

        long tMax = 0;
        int indexLast = 0;
        for (int j = 0; j < response.timeEnd.Count; j++)
        {
            if (response.timeEnd[j] > tMax)
            {
                tMax = response.timeEnd[j];
                indexLast = j;
            }
        }

        // The reply's index value names the slot, and every parallel list is written at that
        // position.
        int slot = response.index[indexLast];

        exp[slot] = response.exp[indexLast];
        gold[slot] = response.gold[indexLast];
        id_customer[slot] = response.id_customer[indexLast];
        id_obj[slot] = response.id_obj[indexLast];
        items[slot] = response.item[indexLast];
        timeEnd[slot] = response.timeEnd[indexLast];
        index[slot] = response.index[indexLast];

        if (ordersObjects[slot] != null)
        {
            Destroy(ordersObjects[slot]);
        }

        // With a non-zero timeEnd, InstanceItem draws a cooldown placeholder; with zero it draws
        // the order.
        InstanceItem(slot, GetOrderTableType(slot));

        UI_DoUpdateItems();
    }

    /// <summary>
    /// Adds one newly unlocked slot by appending the reply entry whose index equals newIndex to the
    /// end of every parallel list, so GetOrderTableType finds it by value rather than by position.
    /// </summary>
    public void Network_NewItem(object networkResponseData)
    {
        BGOrderTable.BGOrderTableResponse response = networkResponseData as BGOrderTable.BGOrderTableResponse;

        int entry = response.index.IndexOf(newIndex);

        exp.Add(response.exp[entry]);
        gold.Add(response.gold[entry]);
        id_customer.Add(response.id_customer[entry]);
        id_obj.Add(response.id_obj[entry]);
        items.Add(response.item[entry]);
        timeEnd.Add(response.timeEnd[entry]);
        index.Add(response.index[entry]);
        isDone.Add(response.isDone[entry]);

        // Only on reaching exactly level 6 does this read the golden fields, rebuild the whole
        // table (any slot may now be the golden one) and start the refresh timer.
        if (LevelHandler.get.Level == 6)
        {
            goldenUID = response.itemGold.id_obj;
            goldenTimeEnd = DateTime.Now;
            goldenTimeEnd = goldenTimeEnd.AddMilliseconds(response.itemGold.timeEnd);
            goldenType = response.itemGold.id_type;
            goldenCount = response.itemGold.count;
            // The cast applies before the division: 90000 ms gives 90 seconds.
            goldenTimeToWait = (int) response.itemGold.timeEnd/1000;
            StartCoroutine(WaitToUpdateGoldenOrder());
            CreateOrdersTable();
        }
        else
        {
            InstanceItem(newIndex, GetOrderTableType(newIndex));
        }
    }

    /// <summary>
    /// Full rebuild from a reply. It recreates the parallel lists, reads the golden order from
    /// level 6 up, copies pending orders in slot order, redraws the grid and starts the golden
    /// refresh timer.
    /// </summary>
    public void Network_UpdateData(object networkResponseData)
    {
        BGOrderTable.BGOrderTableResponse response = networkResponseData as BGOrderTable.BGOrderTableResponse;

        newItem = true;

        exp = new List<int>();
        gold = new List<int>();
        id_customer = new List<int>();
        id_obj = new List<string>();
        items = new List<BGOrderTable.BGOrderTableItem>();
        index = new List<int>();
        timeEnd = new List<long>();
        isDone = new List<bool>();

        // goldenTimeEnd becomes now plus the remaining milliseconds; InstanceItem treats the order
        // as golden only while this time lies in the future.
        if (LevelHandler.get.Level >= 6)
        {
            goldenUID = response.itemGold.id_obj;
            goldenTimeEnd = DateTime.Now;
            goldenTimeEnd = goldenTimeEnd.AddMilliseconds(response.itemGold.timeEnd);
            goldenType = response.itemGold.id_type;
            goldenCount = response.itemGold.count;
            goldenTimeToWait = (int) response.itemGold.timeEnd/1000;
        }
        else
        {
            goldenUID = String.Empty;
        }

        // row counts the orders copied so far and is also the slot number looked up next.
        int row = 0;

        for (int i = 0; i < response.exp.Count; i++)
        {
            if (!response.isDone[i])
            {
                // Each step copies the entry whose index equals row, not entry i, so list position
                // row holds slot row and index[row] equals row. The number of copies equals the
                // number of entries whose isDone is false. Example: three entries with isDone
                // [false, true, false] copy the entries for slots 0 and 1.
                int entry = response.index.IndexOf(row);

                exp.Insert(row, response.exp[entry]);
                gold.Insert(row, response.gold[entry]);
                id_customer.Insert(row, response.id_customer[entry]);
                id_obj.Insert(row, response.id_obj[entry]);
                items.Insert(row, response.item[entry]);
                index.Insert(row, response.index[entry]);
                timeEnd.Insert(row, response.timeEnd[entry]);
                isDone.Insert(row, response.isDone[entry]);
                row++;
            }
        }

        // CreateOrdersTable reads exp.Count, so it must run after the copy loop.
        CreateOrdersTable();
        StartCoroutine(WaitToUpdateGoldenOrder());
    }

    /// <summary>
    /// Destroys every drawn tile, resets all nine slots to removed placeholders, then draws one
    /// tile per copied order and selects slot 0. Slots beyond exp.Count stay removed and get no
    /// tile.
    /// </summary>
    private void CreateOrdersTable()
    {
        //Destroy Old Objects
        foreach (GameObject oObject in ordersObjects)
        {
            if (oObject != null)
            {
                Destroy(oObject);
            }
        }

        ordersTables = new List<OrderTableType>();

        //Instance New
        for (int i = 0; i < ordersTableMaxCount; i++)
        {
            OrderTableType ord = new OrderTableType();
            ord.removed = true;
            ordersTables.Add(ord);
        }

        ordersObjects = new GameObject[ordersTableMaxCount];

        for (int i = 0; i < exp.Count; i++)
        {
            InstanceItem(i, GetOrderTableType(i));
        }

        // Selecting slot 0 refreshes the details view; if slot 0 is cooling down, this shows its
        // speed-up cost.
        SelectItem(0);

        ordersTableInstanced = true;
    }

    /// <summary>
    /// Draws slot i from record ord and stores both. timeEnd[i] is read by list position while ord
    /// was resolved through index, so both expect position and slot to match, as Network_UpdateData
    /// arranges.
    /// </summary>
    private void InstanceItem(int i, OrderTableType ord)
    {
        // A positive remaining time means the slot is cooling down after a discard: it is stored
        // as removed, gets a placeholder and countdown, and its scene card is hidden.
        if (timeEnd[i] > 0)
        {
            ord.removed = true;
            ordersTables[i] = ord;
            CreateRemoveItem(i);

            // While UIRoadsideShop.get.isFriend is set the scene cards are left untouched; the
            // same guard appears at every card access in this method.
            if (!UIRoadsideShop.get.isFriend)
            {
                orderTableCards[i].SetActive(false);
            }

            return;
        }

        GameObject item = null;

        bool isGolden = false;

        // Golden only when this order's UID matches goldenUID and the golden deadline has not
        // passed; such a tile shows the bonus count and icon, and its rewards below are doubled.
        if (goldenUID.Equals(ord.UID) && goldenTimeEnd.CompareTo(DateTime.Now) > 0)
        {
            isGolden = true;

            item = Instantiate(orderItemGoldenPrefab);
            item.transform.FindChild("order_item_label_gold_reward_count").GetComponent<UILabel>().text =
                goldenCount + "";

            UI2DSprite rewardSprite = item.transform.FindChild("order_item_sprite_reward").GetComponent<UI2DSprite>();

            // The bonus type is either the literal "ruby" or an inventory ID whose first
            // InventoryType supplies the sprite name.
            if (goldenType.Equals("ruby"))
            {
                rewardSprite.sprite2D = ObjectPoolHandler.get.GetSprite("preview_icon_coin_ruby");
            }
            else
            {
                rewardSprite.sprite2D =
                    ObjectPoolHandler.get.GetSprite(
                        InventoryHandler.get.data.GetInventoryDataByID(goldenType).InventoryType[0].objectName);
            }

            rewardSprite.material = GOM.MaterialBySpriteName(rewardSprite.sprite2D);
            rewardSprite.SetMiddle(80);

            if (!UIRoadsideShop.get.isFriend)
            {
                goldenCard = orderTableCards[i].transform.FindChild("gold").gameObject;
                goldenCard.SetActive(true);
            }
        }
        else
        {
            item = Instantiate(orderItemPrefab);

            if (!UIRoadsideShop.get.isFriend)
            {
                orderTableCards[i].transform.FindChild("gold").gameObject.SetActive(false);
            }
        }

        item.transform.parent = orderPanelTable.transform;
        item.transform.localScale = orderPanelTable.transform.localScale;
        // Base step (350, −365) per column and per row. Slot 4 sits at row 1, column 1, giving
        // (350, −365); slot 7 sits at row 2, column 1, giving (350, −730).
        item.transform.localPosition = CalculateItemInTablePosition(new Vector3(350, -365, 0), i);

        // Tapping the tile calls SelectItem(i) by name through the ButtonsHandler's second
        // parameter entry, which the prefab must provide.
        item.GetComponent<ButtonsHandler>().param[1].target_object = this.gameObject;
        item.GetComponent<ButtonsHandler>().param[1].nameCallMethod = "SelectItem";
        item.GetComponent<ButtonsHandler>().param[1].valueCallMethod = i;

        // Golden tiles show double gold and XP, while the record keeps the base values.
        item.transform.FindChild("order_item_label_gold").GetComponent<UILabel>().text =
            "" + ord.itemCoastGold*(isGolden ? 2 : 1);
        item.transform.FindChild("order_item_label_xp").GetComponent<UILabel>().text =
            "" + ord.itemAddXp*(isGolden ? 2 : 1);

        if (!UIRoadsideShop.get.isFriend)
        {
            orderTableCards[i].SetActive(true);
        }

        // checkSell comes from GetOrderTableType and is true only when inventory covers every
        // needed item.
        if (ord.checkSell)
        {
            item.transform.FindChild("order_item_sprite_check").gameObject.SetActive(true);

            if (!UIRoadsideShop.get.isFriend)
            {
                orderTableCards[i].transform.FindChild("check_sprite").gameObject.SetActive(true);
            }
        }

        // The record is stored after being marked live and tagged golden; Send, SelectItem and
        // RemoveItem read these flags.
        ord.removed = false;
        ord.isGolden = isGolden;
        ordersTables[i] = ord;

        ord = null;

        ordersObjects[i] = item;
    }

    private void GenerateItems()
    {
    }

    /// <summary>
    /// Maps slot i in 0–8 to row = i / 3 and column = i % 3, then scales the step vector by them.
    /// Example: i = 5 with step (230, −200) gives row 1, column 2, so (460, −200).
    /// </summary>
    private Vector3 CalculateItemInTablePosition(Vector3 position, int i)
    {
        if (i >= 0 && i <= 2)
        {
            tableRow = 0;
            tableColumn = i;
        }
        else if (i >= 3 && i <= 5)
        {
            tableRow = 1;
            tableColumn = i - 3;
        }
        else if (i >= 6 && i <= 8)
        {
            tableRow = 2;
            tableColumn = i - 6;
        }

        position = new Vector3(position.x*tableColumn, position.y*tableRow, 0f);

        return position;
    }

    /// <summary>
    /// Changing the selection cancels a pending speed-up double tap, then redraws the details
    /// through a coroutine.
    /// </summary>
    private void SelectItem(int i)
    {
        canSpeedUp = false;
        UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
        StartCoroutine(SelectItemCoroutine(i));
    }

    /// <summary>
    /// Fills the details for slot i. A live order lists each needed item with held and needed
    /// counts; a cooling-down slot shows the speed-up button and its ruby price. The trash and send
    /// buttons are enabled only for live orders.
    /// </summary>
    private IEnumerator SelectItemCoroutine(int i)
    {
        selectedItem = i;

        GameObject trashButton = ui_send_button.transform.parent.FindChild("Trash").gameObject;
        HighlightButton(trashButton, !ordersTables[i].removed);
        HighlightButton(ui_send_button, !ordersTables[i].removed);

        if (!ordersTables[i].removed)
        {
            speedUpButton.SetActive(false);
            waitLabel.SetActive(false);
            orderCoastOnTableParent.SetActive(true);
            orderRemoveTimeOnTableParent.SetActive(false);

            // Old requirement rows are destroyed before new ones are added; Destroy takes effect
            // at the end of the frame, so both sets exist briefly.
            foreach (Transform trs in orderPanelSecondTable.transform)
            {
                Destroy(trs.gameObject);
            }

            orderPanelOrderBackground.sprite2D = ordersTables[selectedItem].itemWhoBuySprite;

            OrderTableType ord = ordersTables[selectedItem];

            // Rows are laid out with CalculateItemInTablePosition, so a fourth needed item starts
            // a second row.
            for (int j = 0; j <= ord.itemId.Count - 1; j++)
            {
                GameObject orderItem = Instantiate(orderItemSecondPrefab);
                orderItem.transform.parent = orderPanelSecondTable.transform;
                orderItem.transform.localScale = orderPanelSecondTable.transform.localScale;
                orderItem.transform.localPosition = CalculateItemInTablePosition(new Vector3(230, -200, 0), j);


                UI2DSprite sprite = orderItem.transform.FindChild("order_second_item_sprite_need")
                    .GetComponent<UI2DSprite>();

                sprite.sprite2D =
                    ObjectPoolHandler.get.GetSprite(InventoryHandler.get.data.GetInventoryDataByID(ord.itemId[j]).InventoryType[0].objectName);
                sprite.material = GOM.MaterialBySpriteName(sprite.sprite2D);

                sprite.MakePixelPerfect();
                // Scales the icon so its longer side is 150 and keeps the aspect ratio. Example: a
                // 300 × 200 sprite becomes 150 × 100, and a 120 × 240 sprite becomes 75 × 150.
                int middleSize = 150;

                if (sprite.width > sprite.height)
                {
                    float sizeX = ((float) sprite.height/(float) sprite.width)*middleSize;
                    sprite.height = (int) sizeX;
                    sprite.width = middleSize;
                }
                else
                {
                    float sizeX = ((float) sprite.width/(float) sprite.height)*middleSize;
                    sprite.width = (int) sizeX;
                    sprite.height = middleSize;
                }

                orderItem.transform.FindChild("order_second_item_label_has_count").GetComponent<UILabel>().text =
                    InventoryHandler.get.data.GetInventoryDataByID(ord.itemId[j]).Count.ToString();
                orderItem.transform.FindChild("order_second_item_label_need_count").GetComponent<UILabel>().text =
                    "/" + ord.itemNeedCount[j];

                Color color = new Color();

                // The held count is coloured pale yellow with a tick when it meets the need, and
                // red otherwise.
                if (InventoryHandler.get.data.GetInventoryDataByID(ord.itemId[j]).Count >= ord.itemNeedCount[j])
                {
                    color = new Color(191f/255f, 192f/255f, 112f/255f);
                    orderItem.transform.FindChild("order_second_item_sprite_check").gameObject.SetActive(true);
                }
                else
                {
                    color = Color.red;
                }

                orderItem.transform.FindChild("order_second_item_label_has_count").GetComponent<UILabel>().color = color;

                InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(ord.itemId[j]);

                UIOrdersSecondItem ui_oreders_item = orderItem.transform.GetOrAddComponent<UIOrdersSecondItem>();
                ui_oreders_item.inventory_data = inventoryData;
                ui_oreders_item.item_object = orderItem;
            }

            orderXpCoastSelectedItem.text = ord.itemAddXp.ToString();
            orderGoldCoastSelectedItem.text = ord.itemCoastGold.ToString();

            endPointOrderName.text = ord.itemWhoBuys;

            // Golden orders get a fixed title, a gold-coloured name, the bonus reward row, and
            // doubled XP and gold to match the tile.
            if (ord.isGolden)
            {
                endPointOrderName.text = "Daily Golden Order";

                Color endPointColor = new Color(248f/255f, 220f/255f, 52f/255f);
                endPointOrderName.color = endPointColor;
                orderXpCoastSelectedItem.color = Color.white;
                orderGoldCoastSelectedItem.color = Color.white;

                orderDailyCoastSelectedItemLabel.text = goldenCount.ToString();

                if (goldenType.Equals("ruby"))
                {
                    orderDailyCoastSelectedItemSprite.sprite2D = ObjectPoolHandler.get.GetSprite("preview_icon_coin_ruby");
                }
                else
                {
                    orderDailyCoastSelectedItemSprite.sprite2D =
                        ObjectPoolHandler.get.GetSprite(
                            InventoryHandler.get.data.GetInventoryDataByID(goldenType).InventoryType[0].objectName);
                }

                orderDailyCoastSelectedItemSprite.material =
                    GOM.MaterialBySpriteName(orderDailyCoastSelectedItemSprite.sprite2D);
                orderDailyCoastSelectedItemSprite.SetMiddle(100);

                orderDailyCoastSelectedItemSprite.gameObject.SetActive(true);
                orderDailyCoastSelectedItemLabel.gameObject.SetActive(true);

                orderXpCoastSelectedItem.text = (ord.itemAddXp*2).ToString();
                orderGoldCoastSelectedItem.text = (ord.itemCoastGold*2).ToString();
            }
            else
            {
                endPointOrderName.color = Color.white;

                orderDailyCoastSelectedItemSprite.gameObject.SetActive(false);
                orderDailyCoastSelectedItemLabel.gameObject.SetActive(false);

                orderXpCoastSelectedItem.color = new Color(228f/255f, 229f/255f, 174f/255f);
                orderGoldCoastSelectedItem.color = new Color(228f/255f, 229f/255f, 174f/255f);
            }

            // A sellable order re-arms the send-button pulse: any current tween is stopped, the
            // target flag is set, and pulsing starts only if the courier stands ready.
            if (ord.checkSell)
            {
                UI_AnimationBlinkSendButton_Stop();
                UI_AnimationBlinkSendButton_Add();

                if (CharacterOrderCourierHandler.get.currentCharacterOrderCourier != null &&
                    CharacterOrderCourierHandler.get.currentCharacterOrderCourier.characterState ==
                    TypesData.CHARACTER_COURIER_STATE_STAND)
                {
                    UI_AnimationBlinkSendButton_Start();
                }
            }
            else if (!ord.checkSell)
            {
                UI_AnimationBlinkSendButton_Stop();
            }
        }
        else
        {
            orderCoastOnTableParent.SetActive(false);
            orderRemoveTimeOnTableParent.SetActive(true);
            waitLabel.SetActive(true);
            speedUpButton.SetActive(true);
            speedUpButton.GetComponent<ButtonsHandler>().param[1].valueCallMethod = i;

            UILabel speedUpCost = speedUpButton.FindInChild<UILabel>("ui_progress_bar_object_speed_up_ruby_label");

            // The price comes from the stored cooldown, not the time left: minutes = timeEnd /
            // 1000 / 60, and ruby = (int)(minutes ^ 0.37593984962406), at least 1. Example:
            // 3,600,000 ms is 60 minutes; 60 ^ 0.376 ≈ 4.66, so the cost is 4 rubies. Anything
            // under 7 minutes costs 1.
            int span = ((int) ordersTables[i].timeEnd/1000)/60;
            ruby = (int) Math.Pow(span, 0.37593984962406f);
            if (ruby < 1) ruby = 1;
            speedUpCost.text = string.Empty + ruby;

            foreach (Transform trs in orderPanelSecondTable.transform)
            {
                Destroy(trs.gameObject);
            }

            UI_AnimationBlinkSendButton_Stop();
        }

        yield return null;
    }

    /// <summary>
    /// Enables or disables the button's collider and tints each direct child's UI2DSprite white or
    /// 50% grey; every direct child must carry a UI2DSprite.
    /// </summary>
    private void HighlightButton(GameObject button, bool active)
    {
        button.GetComponent<BoxCollider>().enabled = active;

        Color color = new Color();

        if (active)
        {
            color = Color.white;
        }
        else
        {
            color = new Color(0.5f, 0.5f, 0.5f);
        }

        foreach (Transform trans in button.transform)
        {
            trans.GetComponent<UI2DSprite>().color = color;
        }
    }

    /// <summary>
    /// Wobbles a tile once: over 1.5 s it moves 10 units down and up along a curved path while
    /// tilting ±45° about z. rotatedItems blocks a second start until the position tween completes.
    /// </summary>
    private void RotateItem(int i)
    {
        if (!rotatedItems.Contains(i))
        {
            rotatedItems.Add(i);

            Transform orderTransform = ordersObjects[i].transform;

            Vector3[] path = new Vector3[]
            {
                orderTransform.localPosition + new Vector3(0f, -10f, 0f),
                orderTransform.localPosition + new Vector3(0f, 0f, 0f),
                orderTransform.localPosition + new Vector3(0f, 10f, 0f),
                orderTransform.localPosition + new Vector3(0f, 0f, 0f)
            };

            HOTween.To(orderTransform, 1.5f, new TweenParms()
                .Prop("localPosition", new PlugVector3Path(path, PathType.Curved))
                .OnComplete(CompleteRotate, new object[] {i})
                );

            Vector3[] path2 = new Vector3[]
            {
                new Vector3(0f, 0f, -45f),
                new Vector3(0f, 0f, 0f),
                new Vector3(0f, 0f, 45f),
                new Vector3(0f, 0f, 0f)
            };

            HOTween.To(orderTransform, 1.5f, new TweenParms()
                .Prop("localEulerAngles", new PlugVector3Path(path2, PathType.Curved))
                );
        }
    }

    /// <summary>
    /// Takes the slot from the tween's parameter array and frees it for another wobble.
    /// </summary>
    private void CompleteRotate(TweenEvent e)
    {
        if (e.parms != null && ((object[]) e.parms).Length > 0)
        {
            int i = (int) ((object[]) e.parms)[0];

            rotatedItems.Remove(i);
        }
    }

    /// <summary>
    /// OnComplete handler that kills every tween registered under the ID passed as its first
    /// parameter.
    /// </summary>
    private void DestroyAnimatedById(TweenEvent e)
    {
        if (e.parms != null)
        {
            string id = ((object[]) e.parms)[0].ToString();

            if (id != null)
            {
                foreach (Tweener tweener in HOTween.GetTweensById(id, false))
                {
                    tweener.Kill();
                }
            }
        }
    }


    /// <summary>
    /// Send-button handler. It requires the courier to exist and stand ready and the selected slot
    /// to be live. A fully stocked order goes through the last-crop check; otherwise the shortfall
    /// dialog opens with SendOrder as its continuation. Each refusal shows a popup.
    /// </summary>
    public void Send()
    {
        if (CharacterOrderCourierHandler.get.currentCharacterOrderCourier != null)
        {
            if (CharacterOrderCourierHandler.get.currentCharacterOrderCourier.characterState ==
                TypesData.CHARACTER_COURIER_STATE_STAND)
            {
                if (!ordersTables[selectedItem].removed)
                {
                    if (ordersTables[selectedItem].canBuy)
                    {
                        CheckLastCrop();
                    }
                    else
                    {
                        // Collects every item that RemoveInventoryCheck rejects, with Count set to
                        // the full needed amount rather than the difference.
                        List<InventoryTypeData> itemsNoEnought = new List<InventoryTypeData>();

                        for (int i = 0; i < ordersTables[selectedItem].itemId.Count; i++)
                        {
                            if (!InventoryHandler.get.data.RemoveInventoryCheck(ordersTables[selectedItem].itemId[i],
                                ordersTables[selectedItem].itemNeedCount[i]))
                            {
                                InventoryTypeData itd = new InventoryTypeData();
                                itd.ID = ordersTables[selectedItem].itemId[i];
                                itd.Count = ordersTables[selectedItem].itemNeedCount[i];

                                itemsNoEnought.Add(itd);
                            }
                        }

                        UINotEnoughInventory.get.UI_DoVisible_ByData(itemsNoEnought, SendOrder, null);
                    }
                }
                else
                {
                    UIPopupMessage.get.UI_DoVisible("Item removed!");
                }
            }
            else
            {
                UIPopupMessage.get.UI_DoVisible("Wait till your dinosaur come back");
            }
        }
        else
        {
            UIPopupMessage.get.UI_DoVisible("Wait till your dinosaur come back");
        }
    }

    /// <summary>
    /// Delivers the selected order. It hides the golden marker if needed, hands the order to the
    /// courier, and refetches so Network_UpdateItem can refill the slot. It also ends a send-order
    /// tutorial step, disarms the send pulse and rechecks all slots.
    /// </summary>
    public void SendOrder(InventoryData inventoryData)
    {
        sendIndex = selectedItem;

        // goldenCard must be non-null for a golden order; InstanceItem sets it unless isFriend is
        // set.
        if (ordersTables[sendIndex].isGolden)
        {
            goldenCard.SetActive(false);
            goldenCard = null;
        }

        CharacterOrderCourierHandler.get.currentCharacterOrderCourier.DoYes(ordersTables[sendIndex]);
        Network_GetDataWithSendIndex();

        if (TutorialHandler.get.currentTutorialData != null &&
            TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_SEND_ORDER)
        {
            TutorialHandler.get.Tutorial_Stop();
        }

        UI_AnimationBlinkSendButton_Remove();
        UI_AnimationBlinkSendButton_Stop();
        UI_DoUpdateItems();
    }

    /// <summary>
    /// CircleOut and CircleIn chain each other, each taking 2 s with invert flipped: one empties
    /// circle_sprite and the other refills it. The loop runs until the tweens are killed, as
    /// Network_UpdateItem does.
    /// </summary>
    public void CircleOut()
    {
        circle_sprite.invert = false;
        HOTween.To(circle_sprite, 2f,
            new TweenParms().Prop("fillAmount", 0f).Ease(EaseType.Linear).OnComplete(CircleIn));
    }

    public void CircleIn()
    {
        circle_sprite.invert = true;
        HOTween.To(circle_sprite, 2f,
            new TweenParms().Prop("fillAmount", 1f).Ease(EaseType.Linear).OnComplete(CircleOut));
    }

    private UI2DSprite circle_sprite;

    /// <summary>
    /// Collects the needed items for which IsLastCrop reports true at the needed count. If there
    /// are any, UINotEnough.LastCrop asks first, with SendOrder as the confirm action; otherwise
    /// the order is sent at once with no inventory data.
    /// </summary>
    public void CheckLastCrop()
    {
        List<string> itemCheck = new List<string>();
        bool check = false;

        for (int i = 0; i < ordersTables[selectedItem].itemId.Count; i++)
        {
            if (InventoryHandler.get.data.IsLastCrop(ordersTables[selectedItem].itemId[i],
                ordersTables[selectedItem].itemNeedCount[i]))
            {
                itemCheck.Add(ordersTables[selectedItem].itemId[i]);
                check = true;
            }
        }

        if (check)
        {
            UINotEnough.get.LastCrop(itemCheck, SendOrder, null);
        }
        else
        {
            SendOrder(null);
        }
    }

    /// <summary>
    /// Golden flags for analytics: rGoldenGA is captured at discard time for
    /// Network_RemoveComplete, and goldenGA picks the label in Network_DoneComplete.
    /// </summary>
    private bool rGoldenGA;
    public bool goldenGA;

    /// <summary>
    /// Discards the selected live order. It hides the golden marker, records the golden flag for
    /// analytics and marks the slot removed at once so Send and SelectItem refuse it. It then drops
    /// the tile to y −1000 over 0.5 s before ReplaceOrderItem contacts the server.
    /// </summary>
    private void RemoveItem()
    {
        int oldSelectItem = selectedItem;

        if (!ordersTables[oldSelectItem].removed)
        {
            if (ordersTables[oldSelectItem].isGolden)
            {
                goldenCard.SetActive(false);
                goldenCard = null;
            }

            rGoldenGA = ordersTables[oldSelectItem].isGolden;

            //Removed
            ordersTables[oldSelectItem].removed = true;

            //Animated Remove Order
            HOTween.To(ordersObjects[oldSelectItem].transform, 0.5f,
                new TweenParms().Prop("localPosition",
                    new Vector3(ordersObjects[oldSelectItem].transform.localPosition.x, -1000f, 0f)).Ease(EaseType.EaseInSine)
                    .OnComplete(ReplaceOrderItem, new object[] {oldSelectItem})
                );
        }
    }

    private void ReplaceOrderItem(TweenEvent e)
    {
        // −1000 marks that the tween event carried no slot, in which case nothing is done.
        int i = -1000;

        if (e.parms != null && ((object[]) e.parms)[0] != null)
        {
            i = (int) ((object[]) e.parms)[0];
        }

        if (i != -1000)
        {
            if (ordersObjects[i] != null)
            {
                Destroy(ordersObjects[i]);
            }

            if (!UIRoadsideShop.get.isFriend)
            {
                orderTableCards[i].SetActive(false);
            }

            // The remove command and the refetch are issued one after the other; the remove reply
            // only feeds analytics, and Network_UpdateRemovedItem redraws the slot from the
            // refetch.
            BGClientHandler.get.OrderTableRemove(id_obj[i], Network_RemoveComplete);

            Network_GetDataWithRemovedIndex();
        }
    }

    /// <summary>
    /// Reply to an order-done command. On success it logs analytics, labelled golden when goldenGA
    /// is set, and counts one sent order towards achievements; on failure it shows the
    /// connection-lost dialog.
    /// </summary>
    public void Network_DoneComplete(object networkResponseData)
    {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;

        if (response.isDone)
        {
            BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_INTERACTION", "EVENT_INTERACTION_ORDER_DONE_STRING",
                LevelHandler.get.Level.ToString());

            if (goldenGA)
            {
                BGGoogleAnalytics.Instance.Order("Golden done", LevelHandler.get.Level);
            }
            else
            {
                BGGoogleAnalytics.Instance.Order("Done", LevelHandler.get.Level);
            }

            OrdersUpdateSent();
        }
        else
        {
            UIConnectionLost.get.UI_DoVisible();
        }
    }

    /// <summary>
    /// Reply to the discard command. On success it logs analytics labelled by rGoldenGA from
    /// RemoveItem; on failure it shows the connection-lost dialog. The slot itself is redrawn by
    /// the separate refetch.
    /// </summary>
    public void Network_RemoveComplete(object networkResponseData)
    {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;

        if (response.isDone)
        {
            BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_INTERACTION", "EVENT_INTERACTION_ORDER_REMOVE_STRING",
                LevelHandler.get.Level.ToString());

            if (rGoldenGA)
            {
                BGGoogleAnalytics.Instance.Order("Golden remove", LevelHandler.get.Level);
            }
            else
            {
                BGGoogleAnalytics.Instance.Order("Remove", LevelHandler.get.Level);
            }
        }
        else
        {
            UIConnectionLost.get.UI_DoVisible();
        }
    }

    /// <summary>
    /// Reply to a speed-up for slot i. On success it reports how much of the cooldown was skipped,
    /// charges the queued price and ends the cooldown at once through CreateRemovedItem.
    /// </summary>
    public void Network_SpeedUpComplete(object networkResponseData, int i)
    {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;

        if (response.isDone)
        {
            int timeLeft = (int) ordersTables[i].timeEnd/1000;
            DateTime timeEnd = DateTime.Now;
            timeEnd = timeEnd.AddMinutes(-LevelHandler.get.Level).AddSeconds(timeLeft);
            TimeAction ta = new TimeAction("BUILD", timeLeft, timeEnd, "");
            // Share of the cooldown not yet elapsed, in percent: PercentageComplete 0.25 gives 75.
            int percent = (int) (100.0f * (1f - ta.PercentageComplete));

            BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_CONSUME_RUBY", "EVENT_SPEEDUP_ORDER_STRING",
                GameLogic.get.FloatToPercentRange(percent), "PARAMETER_LEVEL_STRING",
                LevelHandler.get.Level.ToString());

            // rubyGA is a queue of prices, one per pending speed-up request in order. The head
            // entry belongs to this reply: it is charged on success and removed either way.
            BGGoogleAnalytics.Instance.SpeedUp("Order", LevelHandler.get.Level, rubyGA[0]);

            // A stored Purchase key marks the first spend after a purchase; it is reported once
            // and then deleted.
            if (PlayerPrefs.HasKey("Purchase"))
            {
                BGUnityAnalytics.Instance.SubmitFirstBuyEvent("CATEGORY_IAB", "EVENT_IAB_FIRST_BUY_AFTER_PURCHASE",
                    "EVENT_SPEEDUP_ORDER_STRING");
                BGGoogleAnalytics.Instance.FBAfterPurchase("Speedup-Order", LevelHandler.get.Level, rubyGA[0]);
                PlayerPrefs.DeleteKey("Purchase");
            }

            ResourceHandler.get.data.RemoveRuby(rubyGA[0]);

            // CreateRemovedItem zeroes timeEnd and redraws the slot as a live order.
            CreateRemovedItem(i);
        }

        rubyGA.RemoveAt(0);
    }

    //Instantiate Item
    private void CreateRemoveItem(int i)
    {
        // Draws the cooldown placeholder for slot i at step (350, −350), wires it to SelectItem
        // like an order tile, and starts the slot's countdown.
        GameObject item = Instantiate(orderRemovedItemPrefab);

        item.transform.parent = orderPanelTable.transform;
        item.transform.localScale = orderPanelTable.transform.localScale;
        item.transform.localPosition = CalculateItemInTablePosition(new Vector3(350, -350, 0), i);

        item.GetComponent<ButtonsHandler>().param[1].target_object = this.gameObject;
        item.GetComponent<ButtonsHandler>().param[1].nameCallMethod = "SelectItem";
        item.GetComponent<ButtonsHandler>().param[1].valueCallMethod = i;

        ordersObjects[i] = item;

        // One countdown per slot: a new wait stops the one left from the slot's last discard.
        Coroutine wait;
        if (waitCreate.TryGetValue(i, out wait))
        {
            StopCoroutine(wait);
        }

        waitCreate[i] = StartCoroutine(CoroutineWaitCreate(i));

        // If this slot is selected, the details switch to the speed-up view straight away.
        if (selectedItem == i)
        {
            SelectItem(i);
        }
    }

    /// <summary>
    /// Counts down the slot's stored cooldown, updating the timer label every 0.25 s while the slot
    /// is selected, then turns the slot back into an order.
    /// </summary>
    private IEnumerator CoroutineWaitCreate(int i)
    {
        // The span is the full stored timeEnd in seconds, started from DateTime.Now, so each new
        // placeholder restarts the full wait.
        int span = (int) (ordersTables[i].timeEnd/1000);
        TimeAction activity = new TimeAction("BUILD", span, DateTime.Now, "");

        while (activity.PercentageComplete < 1f)
        {
            if (selectedItem == i)
            {
                orderRemovedTimeLabel.text = TimeActionHandler.get.TimeToString(activity.RemainingTime);
            }

            yield return new WaitForSeconds(0.25f);
        }

        CreateRemovedItem(i);
    }

    /// <summary>
    /// Golden refresh timer: from level 6 up it waits goldenTimeToWait seconds, then refetches the
    /// whole table. Network_UpdateData then starts a new timer, so the refresh repeats for each
    /// golden period.
    /// </summary>
    private IEnumerator WaitToUpdateGoldenOrder()
    {
        // Below level 6 the coroutine ends after one frame.
        if (LevelHandler.get.Level < 6)
        {
            yield return null;
            yield break;
        }

        TimeAction activity = new TimeAction("BUILD", goldenTimeToWait, DateTime.Now, "");
        while (activity.PercentageComplete < 1f)
        {
            yield return new WaitForSeconds(0.25f);
        }

        Network_GetData();
    }

    /// <summary>
    /// Ends a slot's cooldown: removes its placeholder, zeroes its remaining time so InstanceItem
    /// takes the order branch, and refreshes the details if the slot is selected.
    /// </summary>
    private void CreateRemovedItem(int i)
    {
        if (ordersObjects[i] != null)
        {
            Destroy(ordersObjects[i]);
        }

        timeEnd[i] = 0L;

        InstanceItem(i, GetOrderTableType(i));

        if (selectedItem == i)
        {
            SelectItem(i);
        }
    }

    /// <summary>
    /// Builds a fresh OrderTableType for slot i from the parallel lists. The slot is first mapped
    /// to its list position through index; it must be present, otherwise IndexOf returns −1 and the
    /// list reads throw.
    /// </summary>
    private OrderTableType GetOrderTableType(int i)
    {
        int cOrd = 0;

        i = index.IndexOf(i);

        OrderTableType ord = new OrderTableType();
        ord.itemId = new List<string>();
        ord.itemNeedCount = new List<int>();
        ord.itemState = true;
        ord.itemNumber = i;
        // checkSell and canBuy start true and drop to false at the first item the inventory does
        // not cover.
        ord.checkSell = true;
        ord.canBuy = true;
        ord.UID = id_obj[i];
        // id_customer selects both the display name and the sprite, so it must be within 0–5.
        ord.itemWhoBuys = itemWhoBuysSpriteNames[id_customer[i]];
        ord.itemWhoBuySprite = items_who_buys_sprites[id_customer[i]];
        ord.itemAddXp = exp[i];
        ord.itemCoastGold = gold[i];
        ord.removed = false;

        ord.isDone = isDone[i];
        ord.timeEnd = timeEnd[i];

        // Empty id_type entries are skipped, so itemId and itemNeedCount stay parallel but may be
        // shorter than items[i]; itemsCountGen records how many were kept.
        for (int j = 0; j < items[i].id_type.Count; j++)
        {
            if (!String.IsNullOrEmpty(items[i].id_type[j]))
            {
                InventoryData iData = InventoryHandler.get.data.GetInventoryDataByID(items[i].id_type[j]);

                ord.itemId.Add(iData.ID);
                ord.itemNeedCount.Add(items[i].count[j]);

                cOrd++;

                if (iData.Count < items[i].count[j])
                {
                    ord.checkSell = false;
                    ord.canBuy = false;
                }
            }
        }

        ord.itemsCountGen = cOrd;

        return ord;
    }

    /// <summary>
    /// Rechecks every live slot against current inventory and redraws the ticks, through a
    /// coroutine.
    /// </summary>
    public void UI_DoUpdateItems()
    {
        StartCoroutine(UI_DoUpdateItemsCoroutine());
    }

    private IEnumerator UI_DoUpdateItemsCoroutine()
    {
        // Skipped while isFriend is set or before initialisation, because it touches the scene
        // cards and tiles.
        if (!UIRoadsideShop.get.isFriend && inited)
        {
            int i = 0;

            while (i < ordersTables.Count)
            {
                if (!ordersTables[i].removed)
                {
                    OrderTableType orderTableType = ordersTables[i];

                    orderTableType.itemState = true;

                    // The flags are reset and recomputed the same way as in GetOrderTableType, but
                    // in place on the stored record.
                    orderTableType.checkSell = true;
                    orderTableType.canBuy = true;

                    int j = 0;

                    while (j < orderTableType.itemNeedCount.Count)
                    {
                        if (InventoryHandler.get.data.GetInventoryDataByID(orderTableType.itemId[j]).Count <
                            orderTableType.itemNeedCount[j])
                        {
                            orderTableType.checkSell = false;
                            orderTableType.canBuy = false;
                        }

                        j++;
                    }

                    if (orderTableType.checkSell)
                    {
                        ordersObjects[i].transform.FindChild("order_item_sprite_check").gameObject.SetActive(true);
                        orderTableCards[i].transform.FindChild("check_sprite").gameObject.SetActive(true);
                    }
                    else
                    {
                        ordersObjects[i].transform.FindChild("order_item_sprite_check").gameObject.SetActive(false);
                        orderTableCards[i].transform.FindChild("check_sprite").gameObject.SetActive(false);
                    }

                    orderTableType.removed = false;
                    ordersTables[i] = orderTableType;
                    orderTableType = null;
                }

                i++;
            }

            // Reselecting redraws the details with the new counts, which also cancels a pending
            // speed-up double tap.
            SelectItem(selectedItem);

            yield return null;
        }
    }

    /// <summary>
    /// Speed-up button for slot i, which needs two taps. The first tap arms canSpeedUp, shows a
    /// hint and pulses the button. The next tap queues the price and sends the speed-up command if
    /// rubies suffice, and otherwise opens the ruby shop.
    /// </summary>
    public void UI_Button_SpeedUp(int i)
    {
        if (canSpeedUp)
        {
            if (ResourceHandler.get.data.RubyCheckPrice(ruby))
            {
                UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop();
                rubyGA.Add(ruby);
                // The order UID goes with the command, the slot with the reply's callback, and the
                // price is queued in rubyGA until the reply arrives.
                BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10120004, ordersTables[i].UID, "", "", 0,
                    0);
                BGClientHandler.get.SendCommand(response => Network_SpeedUpComplete(response, i));
            }
            else
            {
                UIInAppPurchase.get.UI_DoOpenRuby();
            }
        }
        else
        {
            UIPopupMessage.get.UI_DoVisible("Tap again to speed up!");
            canSpeedUp = true;
            UI_AnimationBlinkSpeedUpButton_Double_Tap_Start();
        }
    }

    private void OrdersUpdateAdd()
    {
    }

    private void OrdersUpdateRemove()
    {
    }

    /// <summary>
    /// Counts one sent order towards the order achievements.
    /// </summary>
    private void OrdersUpdateSent()
    {
        AchievementHandler.get.Orders(AchievementHandler.get.achievActionTypeOrdersSent, 1);
    }

    public void CharacterOrderCourierMoveToComplete()
    {
    }


    public void CharacterOrderCourierMoveOut()
    {
    }

    public void Network_OrderTableCollect_Complete(object responseNetworkData)
    {
    }

    #region AnimationBlink

    /// <summary>
    /// uiAnimationBlinkTargetID arms the send-button pulse (set by _Add, cleared by _Remove);
    /// uiAnimationHTID holds the running tween's ID and is empty while no pulse runs.
    /// </summary>
    public string uiAnimationBlinkTargetID;
    public string uiAnimationHTID;

    /// <summary>
    /// Starts the pulse only when it is armed, not already running and the slot list exists. The
    /// send button then scales between 1 and 1.15 every 0.5 s, looping back and forth until _Stop
    /// kills it by ID.
    /// </summary>
    public void UI_AnimationBlinkSendButton_Start()
    {
        if (string.IsNullOrEmpty(uiAnimationBlinkTargetID))
        {
            return;
        }

        if (!string.IsNullOrEmpty(uiAnimationHTID))
        {
            return;
        }

        if (ordersTables == null)
        {
            return;
        }

        uiAnimationHTID = GOM.RandomString();

        Vector3[] path = new Vector3[]
        {
            new Vector3(1f, 1f, 1f),
            new Vector3(1.15f, 1.15f, 1.15f)
        };

        HOTween
            .To(ui_send_button.transform, 0.5f,
                new TweenParms().Prop("localScale", new PlugVector3Path(path, PathType.Curved))
                    .Id(uiAnimationHTID).Loops(-1, LoopType.YoyoInverse));
    }

    /// <summary>
    /// Kills the pulse by ID, clears the ID so _Start can run again, and restores scale 1.
    /// </summary>
    public void UI_AnimationBlinkSendButton_Stop()
    {
        if (!string.IsNullOrEmpty(uiAnimationHTID))
        {
            GOM.HTIDKill(uiAnimationHTID);
            uiAnimationHTID = "";
            ui_send_button.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }

    public void UI_AnimationBlinkSendButton_Add()
    {
        uiAnimationBlinkTargetID = "ok";
    }

    public void UI_AnimationBlinkSendButton_Remove()
    {
        uiAnimationBlinkTargetID = "";
    }

    #endregion

    /// <summary>
    /// Armed by the first tap of UI_Button_SpeedUp; SelectItem and UI_DoVisible clear it, so a
    /// fresh selection needs two taps again.
    /// </summary>
    public bool canSpeedUp;

    /// <summary>
    /// Re-shows the golden marker if one is known.
    /// </summary>
    public void CheckGoldenCard()
    {
        if (goldenCard != null)
        {
            goldenCard.SetActive(true);
        }
    }

    #region Notification      

    /// <summary>
    /// Schedules at most one ORDERS_COMPLETED notification. For each order not yet sellable it
    /// looks at the items still short and finds the pending time actions producing them. It takes
    /// the action with the longest remaining time per item, keeps the longest across that order's
    /// items, and finally keeps the shortest of these across orders.
    /// </summary>
    public void NotificationOrders()
    {
        var timeActionsCache = TimeActionHandler.get.timeActionsCache;

        OrderTableType orderToComplete = null;
        TimeAction minimalTimeAction = null;

        foreach (OrderTableType order in ordersTables)
        {
            if (!order.checkSell)
            {
                // Records with no item list are skipped.
                if (order.itemId == null)
                    continue;

                TimeActionData minimalTimeActionDataForOrder = null;

                for (int i = 0; i < order.itemId.Count; i++)
                {
                    string inventoryId = order.itemId[i];
                    int inventoryNeedCount = order.itemNeedCount[i];
                    int inventoryHasCount = InventoryHandler.get.data.InventoriesTypeData[inventoryId].Count;

                    if (inventoryHasCount >= inventoryNeedCount)
                        continue;

                    var timeActionsForProducingInventory =
                        timeActionsCache.Values.Where((q) => q.inventoryData != null && q.inventoryData.ID == inventoryId)
                            .ToArray();

                    // Each pending action counts as one unit. If pending plus held is still below
                    // the need, only this item is ignored, and the order's other items are still
                    // considered. Example: need 3, hold 1, with two pending actions, gives 3, so
                    // the item counts.
                    if ((timeActionsForProducingInventory.Length + inventoryHasCount) < inventoryNeedCount)
                    {
                        continue;
                    }

                    // Takes the action with the most remaining time for this item.
                    var currentTimeAction =
                        timeActionsForProducingInventory.OrderByDescending(c => c.timeAction.RemainingTime.TotalSeconds)
                            .First();

                    if (minimalTimeActionDataForOrder != null)
                    {
                        if (currentTimeAction.timeAction.RemainingTime.TotalSeconds >
                            minimalTimeActionDataForOrder.timeAction.RemainingTime.TotalSeconds)
                        {
                            orderToComplete = order;
                            minimalTimeActionDataForOrder = currentTimeAction;
                        }
                    }
                    else
                    {
                        orderToComplete = order;
                        minimalTimeActionDataForOrder = currentTimeAction;
                    }
                }

                if (minimalTimeActionDataForOrder == null)
                    continue;

                if (minimalTimeAction == null)
                {
                    minimalTimeAction = minimalTimeActionDataForOrder.timeAction;
                }
                else
                {
                    if (minimalTimeActionDataForOrder.timeAction.RemainingTime.TotalSeconds <
                        minimalTimeAction.RemainingTime.TotalSeconds)
                    {
                        minimalTimeAction = minimalTimeActionDataForOrder.timeAction;
                    }
                }
            }
        }

        // orderToComplete only signals that some order produced a time; the notification carries
        // just the chosen time action.
        if (orderToComplete != null && minimalTimeAction != null)
        {
            BGNotificationPooler.get.AddNotification(BGNotificationPooler.NotificationEvent.ORDERS_COMPLETED,
                minimalTimeAction);
        }
    }

    #endregion

    #region AnimationBlinkSpeedUp

    /// <summary>
    /// Tween ID of the speed-up button's double-tap pulse.
    /// </summary>
    private string uiAnimationHTIDDT;

    /// <summary>
    /// Pulses the speed-up button between scale 1.5 and 1.65 every 0.5 s until stopped; each call
    /// draws a new ID and overwrites the stored one.
    /// </summary>
    public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Start()
    {
        uiAnimationHTIDDT = GOM.RandomString();

        Vector3[] path = new Vector3[]
        {
            new Vector3(1.5f, 1.5f, 1.5f),
            new Vector3(1.65f, 1.65f, 1.65f)
        };

        HOTween
            .To(speedUpButton.transform, 0.5f,
                new TweenParms().Prop("localScale", new PlugVector3Path(path, PathType.Curved))
                    .Id(uiAnimationHTIDDT).Loops(-1, LoopType.YoyoInverse));
    }

    /// <summary>
    /// Kills the pulse by its stored ID and resets the button to its resting scale of 1.5; it is
    /// also called when no pulse is running.
    /// </summary>
    public void UI_AnimationBlinkSpeedUpButton_Double_Tap_Stop()
    {
        GOM.HTIDKill(uiAnimationHTIDDT);
        uiAnimationHTIDDT = "";
        speedUpButton.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
    }

    #endregion
}
