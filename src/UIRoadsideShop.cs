/*
 * Runs the roadside shop window: it requests market listings from the server, turns each reply
 * into a list of slot records, builds one item object per record and sends taps on those objects
 * to buy, collect, list, advertise, delete or buy-slot actions. The same window serves the
 * player's own shop and a visited friend's shop, switched by isFriend, which changes which reply
 * fields are read, which slot states appear and which tap actions apply. itemsData and itemObjects
 * are parallel lists, so tap handlers and server replies reach a slot's record and its object by
 * the same index. Server commands carry a callback, and uids maps a listing UID to its slot index
 * until that reply arrives. A pulsing glow on the shop building and a strip of two friend avatars
 * are refreshed as the window opens and closes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Facebook.MiniJSON;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

using BGCommand;
using BGMarket;

using UnityEngine;

public class UIRoadsideShop : MonoBehaviour,IUIProvider
{
	#region Singletone
	/// <summary>
	/// Static accessor for the shared instance kept by Singleton&lt;T&gt;; other members reach this
	/// component through it, e.g. get.AvailableToSale().
	/// </summary>
	public static UIRoadsideShop get 
	{
		get 
		{
			return Singleton<UIRoadsideShop>.Instance;
		}
	}
	#endregion

	/// <summary>
	/// Glow object on the map building; HighlightRoadsideShop shows it and pulses its scale, or
	/// hides it.
	/// </summary>
	public GameObject roadsideShopGlowObject;

    /// <summary>
    /// The left avatar shows the friend at currentIndex and the right one the next friend; each
    /// holds a UIButtonSend whose first parameter is set to the index it shows.
    /// </summary>
    public GameObject leftFriendObject;
    public GameObject rightFriendObject;

    /// <summary>
    /// Index into friends of the friend on the left avatar; SetupFriendsIcons clamps it to the last
    /// entry, and UI_GoToFriendWithIndex sets it when moving to a friend.
    /// </summary>
    public int currentIndex = 0;

    /// <summary>
    /// Stays null until the first SetupFriendsIcons, which creates it and fills it through
    /// RefreshFriendsList.
    /// </summary>
    private List<UIFriendsType> friends;

    #region UI ELEMENTS
    public GameObject panel;
	public bool uiResizableByScreenSize;
	public GameObject itemsParent;
	/// <summary>
	/// Each creation coroutine adds its object before its first yield, so StartCoroutine appends
	/// objects in slot order and index i here matches itemsData[i].
	/// </summary>
	public List<GameObject> itemObjects;
	public GameObject popUpWindow;
	/// <summary>
	/// Holds marketSize from the last reply: the number of listing and empty slots, before the two
	/// extra slots the own shop appends.
	/// </summary>
	public int roadSideShopSlotCount;
	
	/// <summary>
	/// One record per shown slot, rebuilt by Network_UpdateData and changed in place by the tap
	/// handlers.
	/// </summary>
	public List<RoadSideTypeData> itemsData;

	public UIRoadsideShopPanel uiRoadsideShopPanel;
	
	#region UI EDIT SALES		
	#region UI EDIT SALES FIELDS
	public bool edit_sale_visible;
	public GameObject edit_sale_parent;
	public UILabel edit_sale_header_label;
	public UI2DSprite edit_sale_item_sprite;
	public UILabel edit_sale_item_count;
	public UILabel edit_sale_items_price;
	public UILabel edit_sale_advertise;
	public UILabel edit_sale_time;
	public UI2DSprite edit_sale_check_sprite;
	public UILabel edit_sale_speed_up_ruby_price_label;
	public UILabel edit_sale_button_put_on_sale_label;
	public UILabel edit_sale_delete_ruby_price_label;
	/// <summary>
	/// Record shown in the edit-sale panel; set by UI_EditSale_DoVisible and read by
	/// UI_EditSale_PutOnSale and UI_EditSale_Advertise_SpeedUp.
	/// </summary>
	public RoadSideTypeData editSaleCurrentRoadSideTypeData;
	public GameObject edit_sale_button_ad;
	public GameObject edit_sale_button_put_on_sale;
	public GameObject edit_sale_button_delete;

	#endregion
	#endregion
	#endregion

	public UILabel headerLabel;
	public GameObject edit_sale_ruby_cost_go;

	/// <summary>
	/// Parallel to itemWhoBuysNames: a bot buyer gets one index from 0 to 5, and that index picks
	/// both the sprite here and the name there.
	/// </summary>
	string[] itemWhoBuysSpriteNames = new string[] 
	{
		"character_hugo",
		"character_leia",
		"character_tobi",
		"ui_friends_menu_inventor_button",
		"character_eva",
		"character_ali"
	};
	string[] itemWhoBuysNames = new string[] 
	{
		"Hugo",
		"Leia",
		"Tobi",
		"Stein",
		"Eva",
		"Ali"
	};
	
	/// <summary>
	/// Last friend market reply, stored by Network_UpdateFriendData; AvailableToSale counts its
	/// unsold entries and a purchase marks its entry sold.
	/// </summary>
	public BGMarket.BGMarketResponse friendData;

    public string friendsName;
	
	/// <summary>
	/// Cooldown before the next free ad; null means an ad is free now. Advertise_Start and
	/// UI_ProcessTime create it, and it is cleared when it runs out or is bought off.
	/// </summary>
	public TimeAction advertiseTime = null;
	
	public GameObject uiButtonClose;
	
	public bool isFriend = false;
	
	/// <summary>
	/// Whether UI_EditSale_PutOnSale will advertise the listing; the check sprite in the edit panel
	/// mirrors it.
	/// </summary>
	private bool advertiseBool = false;
	/// <summary>
	/// Percent of the ad cooldown left when a speed-up is bought, sent with the analytics event in
	/// the reply.
	/// </summary>
	private int remainedTime = 0;
	/// <summary>
	/// Network_UpdateData only raises this, to the largest timeEnd among own listings, and passes
	/// it to UI_ProcessTime.
	/// </summary>
	public long nextTimeEnd;
	
	/// <summary>
	/// Listing UID to slot index for buy and collect commands still awaiting a reply;
	/// Dictionary.Add throws if the UID is already present.
	/// </summary>
	public Dictionary<string, int> uids;
	/// <summary>
	/// Listing UID to the gold price of a collected sale, read by the collect reply to feed the
	/// achievement.
	/// </summary>
	public Dictionary<string, int> achGold;

    /// <summary>
    /// Drag state for UI_Move: touchPosition is the previous world touch point and touchDelta the
    /// last step applied to itemsParent.
    /// </summary>
    public Vector3 touchPos;
    public Vector3 touchPosition;
    public Vector3 touchDelta;
    public Vector3 touchLastPosition;

	#region Interface members

	public bool inited { get; set; }
    public bool visible { get; set; }
	
	public bool resizable 
	{
		get 
		{
			return this.uiResizableByScreenSize;
		}
		set
		{
			this.uiResizableByScreenSize = value;
		}
	}
	/// <summary>
	/// Maps the interface name onto the transform's name, so setting it renames the GameObject.
	/// </summary>
	public string name {
		get {
			return gameObject.transform.name;
		}
		set {
			gameObject.transform.name = value;
		}
	}

	#endregion

	/// <summary>
	/// One-time setup guarded by inited; uids and achGold are created here, so it has to run before
	/// any tap handler or reply uses them, and UI_DoVisible calls it first.
	/// </summary>
	public void UI_DoInit()
	{
		if(!this.inited)
		{
			UIScreenPrefabs.RoadsideShop(this);
			UIHanlder.get.UI_Add(this);
			this.inited = true;

			uids = new Dictionary<string, int>();
			achGold = new Dictionary<string, int>();
		}
	}

    /// <summary>
    /// Opens the window once per visible cycle: close other windows, init, add the dark backdrop,
    /// clear old items, animate, then load slots. The own shop requests fresh data, and its items
    /// appear when the reply reaches Network_UpdateData; a friend shop builds at once from the
    /// cached friendData, so Network_UpdateFriendData must have stored it first.
    /// </summary>
    public void UI_DoVisible() {
        if (!this.visible) {
            UIHanlder.get.UI_Close_BesidesThis(this);
            UI_DoInit();
            UI_DarkBackground(true);

            UIRoadsideShop.get.UI_Buttons_Enabled(true);
            // Clears objects left from any earlier build before new ones are created for this
            // opening.
            UI_Window_Items_Clear();
            UI_DoVisible_Animation();

            if (isFriend)
            {
                // An empty or null friendsName gives the plain header; any other value gets "'s
                // Shop" appended.
                headerLabel.text = String.IsNullOrEmpty(friendsName) ? "Roadside Shop" : friendsName + "'s Shop";
                Network_UpdateData(friendData);
            }
            else
            {
                // The own header uses the logged-in first name when there is one, otherwise "My
                // Shop".
                headerLabel.text = BGFacebook.Instance.isLoggedIn() && !string.IsNullOrEmpty(BGFacebook.Instance.firstName) ? BGFacebook.Instance.firstName + "'s Shop" : "My Shop";
                Network_GetData();
            }

            this.visible = true;
            UIHanlder.get.UI_DoVisibled(this);
            // The glow is switched off while the player looks at their own shop.
            if (!isFriend) {
                HighlightRoadsideShop(false);
            }

            SetupFriendsIcons();
        }
    }

    /// <summary>
    /// Blanks texture, sprite, material and name of both avatars when the window hides.
    /// </summary>
    private void ClearFriendsIcons() {
        var currentLeftFriendSprite = leftFriendObject.transform.FindChild("head_left_user_sprite").GetComponent<UI2DSprite>();
        var currentLeftFriendName = leftFriendObject.transform.FindChild("head_left_user_name").GetComponent<UILabel>();
        var currentLeftFriendTexture = leftFriendObject.transform.FindChild("head_left_user_texture").GetComponent<UITexture>();

        currentLeftFriendTexture.mainTexture = null;
        currentLeftFriendSprite.sprite2D = null;
        currentLeftFriendSprite.material = null;
        currentLeftFriendName.text = String.Empty;

        var currentRightFriendSprite = rightFriendObject.transform.FindChild("head_right_user_sprite").GetComponent<UI2DSprite>();
        var currentRightFriendName = rightFriendObject.transform.FindChild("head_right_user_name").GetComponent<UILabel>();
        var currentRightFriendTexture = rightFriendObject.transform.FindChild("head_right_user_texture").GetComponent<UITexture>();

        currentRightFriendTexture.mainTexture = null;
        currentRightFriendSprite.sprite2D = null;
        currentRightFriendSprite.material = null;
        currentRightFriendName.text = String.Empty;
    }

    /// <summary>
    /// Rebuilds friends from the friends window, skipping entries whose label is one of the fixed
    /// action labels or whose login is "Me". It clears first, so repeated calls give no duplicates,
    /// and it expects friends to exist already, which only SetupFriendsIcons ensures.
    /// </summary>
    public void RefreshFriendsList() {
        friends.Clear();
        foreach (var friend in UIFriends.get.uiItems.Values) {
            if (friend.uiItemName.text == "Add Friends" ||
                friend.uiItemName.text == "My Farm" ||
                friend.UserType.GetLogin == "Me" ||
                friend.uiItemName.text == "Connect") continue;
            friends.Add(friend);
        }
    }

    /// <summary>
    /// Hides both avatars, builds the list on first use, and leaves them hidden when it is empty.
    /// Left shows currentIndex and right the next index, wrapping to 0: with 3 friends and
    /// currentIndex 2, next is 0; a currentIndex of 5 is first clamped to 2. With one friend both
    /// avatars show the same entry.
    /// </summary>
    private void SetupFriendsIcons() {
        leftFriendObject.SetActive(false);
        rightFriendObject.SetActive(false);

        if (friends == null) {
            friends = new List<UIFriendsType>();
            RefreshFriendsList();
        }

        if (friends.Count == 0) {
            return;
        }

        if (currentIndex >= friends.Count) {
            currentIndex = friends.Count - 1;
        }

        int nextIndex = ((currentIndex + 1) < friends.Count) ? (currentIndex + 1) : 0;
        int previousIndex = currentIndex;

        UIFriendsType currentFriend = friends.ElementAt(previousIndex);
        UIFriendsType nextFriend = friends.ElementAt(nextIndex);

        leftFriendObject.SetActive(true);
        rightFriendObject.SetActive(true);

        var leftFriendButton = leftFriendObject.GetComponent<UIButtonSend>();

        // The left button carries previousIndex as its integer parameter; the right one gets
        // nextIndex below.
        leftFriendButton.parameters[0].ValueCallMethodInt = previousIndex;

        var currentLeftFriendSprite = leftFriendObject.transform.FindChild("head_left_user_sprite").GetComponent<UI2DSprite>();
        var currentLeftFriendName = leftFriendObject.transform.FindChild("head_left_user_name").GetComponent<UILabel>();

        // The avatar texture comes from the friend's item object in the friends window, found by
        // child name, while the sprite is copied from its avatar sprite and the material is looked
        // up for that sprite.
        var currentFriendTexture = GOM.FindInChild<UITexture>(currentFriend.uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);

        var currentLeftFriendTexture = leftFriendObject.transform.FindChild("head_left_user_texture").GetComponent<UITexture>();

        currentLeftFriendTexture.mainTexture = currentFriendTexture.mainTexture;
        currentLeftFriendSprite.sprite2D = currentFriend.uiItemAvatarSprite.sprite2D;
        currentLeftFriendSprite.material = GOM.MaterialBySpriteName(currentLeftFriendSprite.sprite2D);
        currentLeftFriendName.text = currentFriend.uiItemName.text;

        var rightFriendSprite = rightFriendObject.transform.FindChild("head_right_user_sprite").GetComponent<UI2DSprite>();
        var rightFriendName = rightFriendObject.transform.FindChild("head_right_user_name").GetComponent<UILabel>();

        var nextFriendTexture = GOM.FindInChild<UITexture>(nextFriend.uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
        var rightFriendTexture = rightFriendObject.transform.FindChild("head_right_user_texture").GetComponent<UITexture>();


        var rightFriendButton = rightFriendObject.GetComponent<UIButtonSend>();

        rightFriendButton.parameters[0].ValueCallMethodInt = nextIndex;

        rightFriendTexture.mainTexture = nextFriendTexture.mainTexture;
        rightFriendSprite.sprite2D = nextFriend.uiItemAvatarSprite.sprite2D;
        rightFriendSprite.material = GOM.MaterialBySpriteName(rightFriendSprite.sprite2D);
        rightFriendName.text = nextFriend.uiItemName.text;
    }

    /// <summary>
    /// Moves to the friend at index only if friendData is null or belongs to a different login;
    /// &amp;&amp; binds tighter than ||, so the test is (data present and id differs) or data
    /// absent. On a move the index is kept and the window hides.
    /// </summary>
    public void UI_GoToFriendWithIndex(int index) {
        UserType friendUserType = friends[index].UserType;

        if (friendData != null && !friendData.frienID.Equals(friendUserType.m_Login) || friendData == null)
        {
            UIFriends.get.PressedOnItem(friendUserType, true);
            currentIndex = index;
            UI_DoHide();
        }
    }

    /// <summary>
    /// Reverses UI_DoVisible once per visible cycle: edit panel closed, backdrop destroyed, panel
    /// hidden, item objects destroyed, handler told.
    /// </summary>
    public void UI_DoHide() {
        if(this.visible) {
            UI_EditSale_DoHide();
            UI_DarkBackground(false);
            UI_DoHide_Animation();
            UI_Window_Items_Clear();
            this.visible = false;
            UIHanlder.get.UI_Hided(this);

            // A running tutorial whose event is either of these two tap events is stopped on
            // close.
            if (TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_TAP_ROADSIDESHOP)
            {
                TutorialHandler.get.Tutorial_Stop();
            }
            else if (TutorialHandler.get.currentTutorialData != null && TutorialHandler.get.currentTutorialData.EventGame == TypesData.TUTORIAL_EVENT_TAP_ONMAP)
            {
                TutorialHandler.get.Tutorial_Stop();
            }

            // The own shop drops its glow on close; a friend shop drops it only when
            // AvailableToSale finds no unsold listing in friendData.
            if (!isFriend) {
                HighlightRoadsideShop(false);
            }
            else if (AvailableToSale() == 0) {
                HighlightRoadsideShop(false);
            }

            ClearFriendsIcons();
        }
    }

    /// <summary>
    /// Stops then starts the coroutine by name, so at most one polling loop started through this
    /// method runs at a time.
    /// </summary>
    public void UpdateData() {
        StopCoroutine("UpdateDataCoroutine");
        StartCoroutine("UpdateDataCoroutine");
    }

    /// <summary>
    /// While not in friend mode, requests the own market at once and then every 60 seconds, sending
    /// each reply to Network_UpdatingData; once isFriend is true the loop ends at its next check.
    /// </summary>
    public IEnumerator UpdateDataCoroutine()
    {
        while(!isFriend)
        {
            BGClientHandler.get.GetMarket(Network_UpdatingData);
            
            yield return new WaitForSeconds(60);
        }
    }

    /// <summary>
    /// Answers from the player level alone: level 7 or higher gives true, level 6 gives false.
    /// </summary>
    public bool AreThereItemsAwaiting() 
    {
		if(LevelHandler.get.Level >= 7)
			return true;

        return false;
    }

    /// <summary>
    /// Own shop only: the glow turns on when the list holds at least one UID, and turns off when it
    /// is null or empty.
    /// </summary>
    public void UpdateAwaiting(List<string> UIDs)
    {
        if (!UIRoadsideShop.get.isFriend)
        {
            HighlightRoadsideShop(UIDs != null && UIDs.Count > 0);
        }
    }

    /// <summary>
    /// Turns the glow on if any listing in the reply is sold, that is waiting for collection: sold
    /// [false, true, false] gives true, and an empty reply gives false.
    /// </summary>
    public void Network_UpdatingData(object networkResponseData)
    {
		BGMarket.BGMarketResponse response = networkResponseData as BGMarket.BGMarketResponse;

		bool itemsAvailable = false;

        for(int i = 0; i < response.id_obj.Count; i++)
        {
			if(i < response.id_obj.Count)
			{
                itemsAvailable = itemsAvailable || response.sold[i];
            }
        }

        HighlightRoadsideShop(itemsAvailable);
    }

	/// <summary>
	/// Turns the building glow on or off; when on, the scale moves along a linear path between 1.0
	/// and 0.75 over 1 second with a cubic ease.
	/// </summary>
	public void HighlightRoadsideShop(bool active)
	{
		roadsideShopGlowObject.SetActive (active);
		if (active) {
            HOTween.Kill("r101020304");
            Vector3[] values = new Vector3[] {new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0.75f, 0.75f, 0.75f)};             
            // The id is shared with the Kill calls, so a glow already on is replaced, not stacked.
            // Loops(-1) with Yoyo pulses the glow until it is killed.
            HOTween.To (roadsideShopGlowObject.transform, 1.0f, new TweenParms().Prop("localScale", new PlugVector3Path(values, PathType.Linear)).Id("r101020304").Ease(EaseType.EaseInOutCubic).Loops(-1, LoopType.Yoyo));
		} else {
			HOTween.Kill("r101020304");
		}
	}

    /// <summary>
    /// Required by IUIProvider; does nothing here, as does UI_DoResizeByScreenSize below.
    /// </summary>
    public void UI_DoUpdate()
    {
		
    }
	
	public  void UI_DoResizeByScreenSize(){}
	
	//----------------------------------------------------------------------
	#region VISIBLE/HIDE
	private void UI_DarkBackground(bool doVisible)
	{
		Transform parentTransform = this.panel.transform.parent;
		if(doVisible)
		{
			GameObject darkBackgroundPanel = GOM.CreateObjectLocal(parentTransform.gameObject,Vector3.zero,Vector3.one,GameObjectHandler.get.uiDarkBackgroundPanelName);
			darkBackgroundPanel.layer = parentTransform.gameObject.layer;
			UIPanel darkBackgroundUIPanel = darkBackgroundPanel.AddComponent<UIPanel>();
			// One below the shop panel's depth, so the backdrop draws behind the window.
			darkBackgroundUIPanel.depth = this.panel.GetComponent<UIPanel>().depth - 1;
			
			GameObject darkBackground = GOM.CreateObjectLocal(darkBackgroundPanel,Vector3.zero,Vector3.one,GameObjectHandler.get.uiDarkBackgroundName);
			UI2DSprite tempBackgroundSprite = darkBackground.AddComponent<UI2DSprite>();
			tempBackgroundSprite.gameObject.layer = darkBackgroundUIPanel.gameObject.layer;
			
			tempBackgroundSprite.sprite2D = ObjectPoolHandler.get.GetSprite (GameObjectHandler.get.uiDarkBackgroundSpriteName);
			tempBackgroundSprite.color = UIHanlder.get.uiDarkBackgroundColor;
			
			UIStretch stretch = darkBackground.AddComponent<UIStretch>();
			stretch.style = UIStretch.Style.Both;
			stretch.borderPadding = new Vector2(-200f,-200f);
			
			BoxCollider  modalBoxCollider = darkBackground.AddComponent<BoxCollider>();
			modalBoxCollider.size = new Vector3(ResolutionManager.WidthForBoxCollider,ResolutionManager.HeightForBoxCollider,3f);
			UIButtonSend buttonSend =  darkBackground.AddComponent<UIButtonSend>();
			UIButtonSendParameters buttonSendParameters = new UIButtonSendParameters();
			buttonSendParameters.Event = UIButtonSendEvents.CALL_METHOD;
            buttonSendParameters.TargetGameObject = this.gameObject;
			buttonSendParameters.CallMethod = "UI_DoHide";
			buttonSend.parameters = new UIButtonSendParameters[]{buttonSendParameters};
		}
		else
		{
			GameObject darkBackgroundPanel = parentTransform.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;
			if(darkBackgroundPanel != null)
				GameObject.Destroy(darkBackgroundPanel);
		}
	}
	
	#endregion
	/// <summary>
	/// Requests the own market; the reply builds the slots in Network_UpdateData.
	/// </summary>
	public void Network_GetData()
	{
		BGClientHandler.get.GetMarket(Network_UpdateData);
	}

	/// <summary>
	/// Requests the market of UIUserMap's current friend id; the reply is only cached until the
	/// window opens in friend mode.
	/// </summary>
	public void Network_GetFriendData()
	{
		BGClientHandler.get.GetMarketFriend(UIUserMap.get.friendId,Network_UpdateFriendData);
	}
	/// <summary>
	/// Stores the friend reply, turns the glow on if at least one listing is unsold (it never turns
	/// it off here), and opens the window straight away when the visit came from the newspaper.
	/// </summary>
	public void Network_UpdateFriendData(object networkResponseData)
	{
		BGMarket.BGMarketResponse response = networkResponseData as BGMarket.BGMarketResponse;
        friendData = response;

		int itemsAvailable = get.AvailableToSale();
        
		if(itemsAvailable != 0)
		{
			HighlightRoadsideShop(true);
		}
		
		if(UserHandler.get.fromNewspaper)
			get.UI_DoVisible();
		
	}

	/// <summary>
	/// Counts the unsold listings in friendData, which must be set: sold [true, false, false] gives
	/// 2.
	/// </summary>
	public int AvailableToSale()
	{
		int itemsAvailable = 0;
		for(int i = 0; i < friendData.id_obj.Count; i++)
		{
			if(!friendData.sold[i])
			{
				itemsAvailable += 1;
			}
		}
		
		return itemsAvailable;
	}
	
	//UPDATE ITEMS---------------------------------
	public void Network_UpdateData(object networkResponseData)
	{
		BGMarket.BGMarketResponse response = networkResponseData as BGMarket.BGMarketResponse;
		this.roadSideShopSlotCount = response.marketSize;
        this.itemsData = new List<RoadSideTypeData>();
        for(int i = 0; i < this.roadSideShopSlotCount; i++)
        {
			if(i < response.id_obj.Count)
			{
				RoadSideTypeData rsdata  = new RoadSideTypeData();
				// ID, used for inventory lookups, and Type both take the id_type entry; UID takes
				// the listing's own id.
				rsdata.ID = response.id_type[i];
				rsdata.Type = response.id_type[i];
				rsdata.Count = response.count[i];
				rsdata.Price = response.price[i];
				rsdata.UserID = response.userID;
				rsdata.UID = response.id_obj[i];
                rsdata.FriendID = response.frienID;
				// Timers, ad flags and buyer fields are read only for the own shop; friend records
				// keep Advertise false and TimeEnd 0.
				if(!isFriend)
				{
					rsdata.TimeEnd = response.timeEnd[i];
					rsdata.Advertise = response.isAd[i];
				}
				else
				{
					rsdata.Advertise = false;
					rsdata.TimeEnd = 0;
				}
				if(!isFriend)
				{
					rsdata.IDBuyer = response.id_buyer[i];
					rsdata.buyerFarmName = response.farmName[i];
					rsdata.facebookIDBuyer = response.facebookID[i];
				}
				
				// A sold friend listing becomes SOLD_OUT (bought, shown greyed), a sold own
				// listing becomes SOLD (waiting to be collected), and an unsold one becomes
				// TO_SELL.
				if(response.sold[i] && isFriend)
				{
					rsdata.State = TypesData.TYPE_RSSHOP_SOLD_OUT;
				}
				else if(response.sold[i] && !isFriend)
				{
					rsdata.State = TypesData.TYPE_RSSHOP_SOLD;
				}
				else if(!response.sold[i])
				{
					rsdata.State = TypesData.TYPE_RSSHOP_TO_SELL;
				}
				
				itemsData.Add(rsdata);

				// Keeps the latest end time among own listings for the ad cooldown below.
				if (!isFriend && response.timeEnd[i] > nextTimeEnd) {
					nextTimeEnd = response.timeEnd[i];
				}
			}
			else 
			{
				RoadSideTypeData rsdata  = new RoadSideTypeData();
				rsdata.State = TypesData.TYPE_RSSHOP_AVAILABLE;
				itemsData.Add(rsdata);
			}
        }
        
		if(!isFriend)
		{
			RoadSideTypeData lockSlot  = new RoadSideTypeData();
			lockSlot.State = TypesData.TYPE_RSSHOP_ADD_ITEM_BY_ADD_FRINEDS;
			itemsData.Add(lockSlot);
			RoadSideTypeData addSlot  = new RoadSideTypeData();
			addSlot.State = TypesData.TYPE_RSSHOP_ADD_ITEM;
			itemsData.Add(addSlot);
		}
		
		// The cooldown is recomputed after the items are built, from the largest end time seen so
		// far.
		UI_Window_Items_Create();
		UI_ProcessTime(this.nextTimeEnd);
	}

    /// <summary>
    /// Rebuilds the ad cooldown from a server time; 0 returns early and keeps the current cooldown.
    /// The end time is the converted time minus 2 h 55 min, so a time that converts to 15:00 gives
    /// an end of 12:05. If its ticks equal those stored under "ADV_TIME_END" by
    /// UI_PurchaseTime_Completed, that cooldown was already bought off and advertiseTime is
    /// cleared, making an ad free.
    /// </summary>
    public void UI_ProcessTime(long time)
    {
		if (time == 0) {
			return;
		}

		DateTime dt = TimeConverter.LongToDateTime(time);
		dt = dt.AddHours(-2);
		dt = dt.AddMinutes(-55);
		
		advertiseTime = new TimeAction(String.Empty,300,System.DateTime.Now,String.Empty);
		advertiseTime.EndTime = dt;
		String tick = advertiseTime.EndTime.Ticks.ToString();
		String tickPrefs = PlayerPrefs.GetString("ADV_TIME_END", "0");
		// The comparison is between the ticks as strings; the default "0" never matches a real end
		// time.
		if(tick == tickPrefs)
		{
			advertiseTime = null;
		}
	}
	//----------------------------------------------
	
	
	//ANIMATIONS
	private void UI_DoVisible_Animation()
	{
		panel.SetActive(true);
		string id = UnityEngine.Random.Range(0,10000).ToString();
        
        Vector3[] values = new Vector3[] {new Vector3(1.15f, 1.15f, 1.15f), new Vector3(1.0f, 1.0f, 1.0f)};             
        HOTween.To (panel.transform, 0.45f, new TweenParms().Prop("localScale", new PlugVector3Path(values, PathType.Linear)).Id(id).Ease(EaseType.EaseInOutCubic).OnComplete(GOM.DestroyAnimatedById,id));
		
	}

	/// <summary>
	/// Hides without a tween; the zero scale is replaced by the scale tween when the window opens
	/// again.
	/// </summary>
	public void UI_DoHide_Animation()
	{
		panel.SetActive(false);
		panel.transform.localScale = Vector3.zero;
	}
	
	//-------------
	private void UI_Window_Items_Create()
	{
        itemObjects = new List<GameObject>();

		bool isPhone = SmartphoneDetector.get.IsSmartphone;

        int secondRowIndex = 0;
        var colCount = Mathf.RoundToInt(this.itemsData.Count / 2);

		for(int i = 0; i <this.itemsData.Count; i++)
		{
            if (isPhone)
            {
                this.UI_Window_Item_Create(itemsData[i], i, new Vector3(-500 + (375 * i), -140f, 0f), this.itemsParent);
            }
            else 
            {
                if (i < colCount)
                {
                    this.UI_Window_Item_Create(itemsData[i], i, new Vector3(-500 + (275 * i), 0f, 0f), this.itemsParent);
                }
                else
                {
                    this.UI_Window_Item_Create(itemsData[i], i, new Vector3(-500 + (275 * secondRowIndex), -280f, 0f), this.itemsParent);
                    secondRowIndex++;
                }
            }
		}
	}
	/// <summary>
	/// Runs the per-item builder as a coroutine; it completes its work before its single yield, so
	/// the object exists when StartCoroutine returns.
	/// </summary>
	private void UI_Window_Item_Create(RoadSideTypeData roadSideTypeData, int i, Vector3 itemPos, GameObject parentObject)
	{
		StartCoroutine(UI_Window_Item_CreateCoroutine(roadSideTypeData,i,itemPos,parentObject));
	}

    /// <summary>
    /// Checks for 1 ruby, records the cooldown share left (PercentageComplete 0.25 gives 75) and
    /// asks the server to skip the ad cooldown; advertiseTime must be set, and the ruby is taken
    /// only in the reply.
    /// </summary>
    public void UI_PurchaseTime()
    {
        UINotEnough.get.UI_DoHide();

        if (ResourceHandler.get.data.RubyCheckPrice(1))
        {
            remainedTime = (int)(100f * (1f - advertiseTime.PercentageComplete));
            BGClientHandler.get.SpeedUpAdvertisingTime(UI_PurchaseTime_Completed );
        }
        else
        {
            UIPopupMessage.get.UI_DoVisible("Not enough ruby!");
        }
    }

    /// <summary>
    /// Sends analytics on success; while the "Purchase" key exists the first-buy event is sent as
    /// well and the key is deleted, so that event fires once per stored key.
    /// </summary>
    public void UI_PurchaseTime_Completed(object networkResponseData)
    {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
        if (response.isDone)
        {
			BGUnityAnalytics.Instance.SubmitEvent(
				"CATEGORY_CONSUME_RUBY",
				"EVENT_SPEEDUP_ADVERTISING_STRING",
				GameLogic.get.FloatToPercentRange(remainedTime),
				"PARAMETER_LEVEL_STRING",
				LevelHandler.get.Level.ToString());

			BGGoogleAnalytics.Instance.SpeedUp (
				"Advertising",
				LevelHandler.get.Level);
			
			if(PlayerPrefs.HasKey("Purchase"))
			{
				BGUnityAnalytics.Instance.SubmitFirstBuyEvent(
					"CATEGORY_IAB",
					"EVENT_IAB_FIRST_BUY_AFTER_PURCHASE",
					"EVENT_SPEEDUP_ADVERTISING_STRING");

				BGGoogleAnalytics.Instance.FBAfterPurchase (
					"Speedup-Advertising",
					LevelHandler.get.Level);
				
				PlayerPrefs.DeleteKey("Purchase");
			}
			
		}

        // The ruby is removed and the skipped cooldown is stored only when the reply reports
        // isDone.
        if (!response.isDone)
            return;
        ResourceHandler.get.data.RemoveRuby(1);	
        // Stores the skipped end time before advertiseTime is cleared, so UI_ProcessTime can spot
        // the same end time in later replies and keep the ad free; the panel is then set to the
        // free, ticked state.
        PlayerPrefs.SetString("ADV_TIME_END", advertiseTime.EndTime.Ticks.ToString());
        advertiseTime = null;
        edit_sale_advertise.text = "Advertise 3H";
        edit_sale_time.text = String.Empty;
        this.edit_sale_ruby_cost_go.SetActive(false);
        advertiseBool = true;
        edit_sale_check_sprite.gameObject.SetActive(true);
    }

	/// <summary>
	/// Builds one slot object: instantiates the phone or standard prefab under itemsParent, looks
	/// up its named child groups, turns on the group that fits the record's state, then adds a
	/// trigger collider, a UIRoadsideShopItem holding the record and slot index, and the ad marker
	/// when the record is advertised.
	/// </summary>
	private IEnumerator UI_Window_Item_CreateCoroutine(RoadSideTypeData roadSideTypeData, int i, Vector3 itemPos, GameObject parentObject)
	{
		bool isSmartphone = SmartphoneDetector.get.IsSmartphone;
		GameObject item = null;
		if (isSmartphone) {
			item = GameObject.Instantiate (ObjectPoolHandler.get.GetPrefab ("rss_item_smartphone"));
		} else {
			item = GameObject.Instantiate (ObjectPoolHandler.get.GetPrefab ("rss_item"));
		}
		item.transform.parent = this.itemsParent.transform; 
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = itemPos;

		GameObject itemAddSlotParent = GOM.FindChild (item, "item_add_slot");
        GameObject itemSoldUserParent = GOM.FindChild (item, "item_sold_user");
		GameObject itemLockParent = GOM.FindChild (item, "item_lock");
		GameObject itemSaleParent = GOM.FindChild (item, "item_sale");
		GameObject itemSoldParent = GOM.FindChild (item, "item_sold");

		GameObject itemUnlockAt = GOM.FindChild (item, "item_unlock_at");

		GameObject itemContainerLeftGray = GOM.FindChild (item, "body_container_left_gray");
		GameObject itemContainerRightGray = GOM.FindChild (item, "body_container_right_gray");

		UI2DSprite itemContainerLeft = GOM.FindInChild<UI2DSprite> (item, "body_left_container");
		UI2DSprite itemContainerRight = GOM.FindInChild<UI2DSprite> (item, "body_right_container");

		itemContainerLeft.gameObject.SetActive (true);
		itemContainerRight.gameObject.SetActive (true);

		UI2DSprite itemSprite = GOM.FindInChild<UI2DSprite> (itemSaleParent, "item_sale_prod_sprite");
		UI2DSprite itemSpriteSold = GOM.FindInChild<UI2DSprite> (itemSoldParent, "item_sale_prod_sprite");

		UILabel itemCount = GOM.FindInChild<UILabel> (itemSaleParent, "item_sale_label_count");
		UILabel itemPrice = GOM.FindInChild<UILabel> (itemSaleParent, "item_sale_label_price");

		GameObject itemSpritePrice = GOM.FindChild (itemSaleParent, "item_sale_sprite_price");
		GameObject itemSpriteGold = GOM.FindChild (itemSaleParent, "item_sale_sprite_gold");
		
		// An empty slot shows its "sale" label only in the own shop.
		if (roadSideTypeData.State == TypesData.TYPE_RSSHOP_AVAILABLE)
		{
			UILabel itemSale = GOM.FindInChild<UILabel> (item, "item_label_sale");

            if (!isFriend)
            {
                itemSale.gameObject.SetActive(true);
            }
		}
		else if (roadSideTypeData.State == TypesData.TYPE_RSSHOP_TO_SELL)
		{
			// A listing for sale shows sprite, count and price. The sold-state sprite is filled
			// with the same image now, so UI_Item_Select can later reveal the sold group without
			// another lookup.
			InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID (roadSideTypeData.ID);

			itemSpritePrice.SetActive (true);
			
			itemSprite.gameObject.SetActive (true);
			itemCount.gameObject.SetActive (true);
			itemPrice.gameObject.SetActive (true);
			
			itemSprite.sprite2D = ObjectPoolHandler.get.GetSprite (inventoryData.InventoryType [0].objectName);
			itemSprite.material = GOM.MaterialBySpriteName(itemSprite.sprite2D);

			itemSpriteSold.sprite2D = itemSprite.sprite2D;
			itemSpriteSold.material = GOM.MaterialBySpriteName(itemSpriteSold.sprite2D, true, true);
			SpriteSize.SetMiddle(itemSprite, 175);
			SpriteSize.SetMiddle(itemSpriteSold, 175);
			
			itemCount.text = roadSideTypeData.Count + "x";
			itemPrice.text = roadSideTypeData.Price.ToString ();

			itemSaleParent.SetActive (true);

			// Goods above the player's level show an unlock label instead of a price;
			// UI_Item_Select refuses to buy them.
			if (inventoryData.RequireLevel > LevelHandler.get.Level) {
				itemUnlockAt.SetActive (true);
				UILabel itemUnlockLevelLabel = GOM.FindInChild<UILabel> (itemUnlockAt, "item_unlock_at_label");
				itemUnlockLevelLabel.text = "Unlocks at " + inventoryData.RequireLevel.ToString ();

				itemSpritePrice.SetActive (false);
				itemPrice.gameObject.SetActive(false);
				itemSpriteGold.SetActive(false);
			}
		}
		else if(roadSideTypeData.State == TypesData.TYPE_RSSHOP_SOLD_OUT)
		{
			InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID (roadSideTypeData.ID);

			itemSpritePrice.SetActive(false);
			itemPrice.gameObject.SetActive(false);
			itemSpriteGold.SetActive(false);
			itemCount.text = roadSideTypeData.Count + "x";
			
			itemSpriteSold.sprite2D = ObjectPoolHandler.get.GetSprite (inventoryData.InventoryType [0].objectName);
			itemSpriteSold.material = GOM.MaterialBySpriteName(itemSpriteSold.sprite2D, true, true);
			
			itemSoldParent.SetActive(true);
			SpriteSize.SetMiddle(itemSpriteSold, 175);
			itemSpriteSold.transform.localScale = Vector3.one;
		}
		else if(roadSideTypeData.State == TypesData.TYPE_RSSHOP_SOLD)
		{
			UILabel itemSoldPrice = GOM.FindInChild<UILabel> (itemSoldUserParent, "item_sold_user_price_label");
			UILabel itemSoldName = GOM.FindInChild<UILabel> (itemSoldUserParent, "item_sold_user_name_label");
			UI2DSprite itemAvatar = GOM.FindInChild<UI2DSprite> (itemSoldUserParent, "item_sold_user_sprite");
			
			itemSoldPrice.text = String.Empty + roadSideTypeData.Price;
			
			if(roadSideTypeData.IDBuyer.Equals("CL1:I01:Stein"))
			{
				// random image
				int rand;
				// The pick is saved under the listing UID, so rebuilding the window shows the same
				// buyer; the key is deleted when the sale is collected in UI_Item_Select.
				if(PlayerPrefs.HasKey(roadSideTypeData.UID))
				{
					rand = PlayerPrefs.GetInt(roadSideTypeData.UID);
				}
				else
				{
					rand = UnityEngine.Random.Range(0, 6);
					PlayerPrefs.SetInt(roadSideTypeData.UID, rand);
				}
				itemAvatar.sprite2D =  ObjectPoolHandler.get.GetSprite (itemWhoBuysSpriteNames[rand]);
				itemAvatar.material = GOM.MaterialBySpriteName(itemAvatar.sprite2D);

				itemSoldName.text = itemWhoBuysNames[rand];
			}
			else if(roadSideTypeData.facebookIDBuyer.Equals(String.Empty) || !BGFacebook.Instance.isLoggedIn())
			{
				itemSoldName.text = roadSideTypeData.buyerFarmName;
			}
			else
			{
				itemAvatar.gameObject.SetActive(false);
                // Remembered so GetFacebookDataComplete can find this object's labels when the
                // request returns.
                roadSideTypeData.soldUserParent = itemSoldUserParent;
				BGFacebook.Instance.GetFacebookUserData(roadSideTypeData.facebookIDBuyer);
			}
			
			InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID (roadSideTypeData.ID);

			itemSpriteSold.sprite2D = ObjectPoolHandler.get.GetSprite (inventoryData.InventoryType [0].objectName);
			itemSpriteSold.material = GOM.MaterialBySpriteName(itemSpriteSold.sprite2D, true, true);

			SpriteSize.SetMiddle(itemSpriteSold, 175);
			itemSpriteSold.transform.localScale = Vector3.one;

			itemSoldUserParent.SetActive(true);
		}
		else if(roadSideTypeData.State == TypesData.TYPE_RSSHOP_ADD_ITEM)
		{
			itemAddSlotParent.SetActive(true);

			itemContainerLeftGray.SetActive(true);
			itemContainerRightGray.SetActive(true);
		}
		else if(roadSideTypeData.State == TypesData.TYPE_RSSHOP_ADD_ITEM_BY_ADD_FRINEDS)
		{
			itemLockParent.SetActive(true);
			itemContainerLeftGray.SetActive(true);
			itemContainerRightGray.SetActive(true);
		}
		
		
		
		BoxCollider bc = item.AddComponent<BoxCollider>();
		// A phone item gets a 350 x 375 trigger shifted 10 units left; other devices get 250 x 260
		// centred.
		Vector3 colliderSize = isSmartphone ? new Vector3(350f, 375f, 6f) : new Vector3(250f, 260f, 6f);
		Vector3 colliderPosition = isSmartphone ? new Vector3 (-10f,0f,0f) : Vector3.zero;
		bc.size = colliderSize;
		bc.isTrigger = true;
		bc.center = colliderPosition;
		
		UIRoadsideShopItem uiRoadsideshopItem = item.AddComponent<UIRoadsideShopItem>();
		uiRoadsideshopItem.roadSideTypeData = roadSideTypeData;
		uiRoadsideshopItem.size = bc.size;
		uiRoadsideshopItem.size_source = Vector3.one;
		// Scale range from 1 down to 0.8 for UIRoadsideShopItem; number holds the slot index i.
		uiRoadsideshopItem.size_target = new Vector3(0.8f,0.8f,1f);
		uiRoadsideshopItem.number = i;
		
		this.itemObjects.Add (item);
		
		if(roadSideTypeData.Advertise)
		{
			HighlightNeeded(item);
		}
		
		yield return null;
	}

	/* Start facebook get */

    public void GetFacebookDataComplete(Facebook.Unity.IGraphResult result)
	{
		var dict = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
		var dictPicture = dict["picture"] as Dictionary<string, object>;
		var pictureData = dictPicture["data"] as Dictionary<string, object>;
		
		string fbID = dict["id"].ToString();
		
		for(int i=0; i<itemsData.Count; i++)
		{
		    if(!String.IsNullOrEmpty(itemsData[i].facebookIDBuyer)&&itemsData[i].facebookIDBuyer.Equals(fbID))
			{
				UILabel itemSoldName = GOM.FindInChild<UILabel>(itemsData[i].soldUserParent, "item_sold_user_name_label");

				itemSoldName.text = dict["first_name"].ToString();
				StartCoroutine(StartLoadingImage(itemsData[i].soldUserParent,  pictureData["url"].ToString()));
			}
		}
		
	}

    /// <summary>
    /// Downloads the picture with WWW, waits for it to finish, assigns the texture to the item's
    /// Facebook texture and disposes the request.
    /// </summary>
    private IEnumerator StartLoadingImage(GameObject item, string url)
	{
		UITexture uiItemAvatarSprite = GOM.FindInChild<UITexture>(item, "item_sold_user_sprite_fb");
		WWW www = new WWW (url);
		yield return www;
		uiItemAvatarSprite.mainTexture = www.texture;
		www.Dispose();
	}

	/* End facebook get */

	public  void UI_Item_Select(int i)
	{
        if (isFriend && itemsData[i].State == TypesData.TYPE_RSSHOP_TO_SELL)
        {
            InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(itemsData[i].ID);
            if (inventoryData.RequireLevel <= LevelHandler.get.Level)
            {
                // Gold is taken only in the reply, so the prices of purchases still waiting for
                // theirs (in uids) are counted too.
                if (ResourceHandler.get.data.GoldCheckPrice(itemsData[i].Price + uids.Values.Sum(slot => itemsData[slot].Price)))
                {
                    // AddInventory returns false when storage has no room, and the message names
                    // the silo or the barn by the goods' inventory type.
                    if (InventoryHandler.get.data.AddInventory(inventoryData, this.itemsData[i].Count))
                    {
                        // A listing whose FriendID is the fixed bot id is bought with command
                        // 10060006 and its UserID; other listings use 10060002 and friendData's
                        // id.
                        if (itemsData[i].FriendID.Equals("CL1:I01:Stein"))
                        {
                            // The reply looks up the slot with uids[response.data], so the entry
                            // has to exist before the command is sent.
                            uids.Add(itemsData[i].UID, i);
                            BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10060006, itemsData[i].UID, itemsData[i].UserID, String.Empty, 0, 0);
                            BGClientHandler.get.SendCommand(BuyRoadSideShopItemComplete);
                        }
                        else
                        {
                            uids.Add(itemsData[i].UID, i);
                            BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10060002, itemsData[i].UID, friendData.frienID, String.Empty, 0, 0);
                            BGClientHandler.get.SendCommand(BuyRoadSideShopItemComplete);
                        }


                        // The slot switches to sold before the reply: the sale group is hidden,
                        // the prepared sold group is shown, and friendData marks it sold so
                        // AvailableToSale stops counting it; BuyRoadSideShopItemComplete then
                        // takes the gold or takes the goods back.
                        GameObject tempGo = GOM.FindChild(itemObjects[i], "item_sold");
                        GameObject itemSaleParent = GOM.FindChild(itemObjects[i], "item_sale");

                        tempGo.SetActive(true);
                        this.itemsData[i].State = TypesData.TYPE_RSSHOP_SOLD_OUT;
                        UI2DSprite tempSpriteSold = GOM.FindInChild<UI2DSprite>(tempGo, "item_sale_prod_sprite");
                        UI2DSprite itemSprite = GOM.FindInChild<UI2DSprite>(itemSaleParent, "item_sale_prod_sprite");

                        UILabel itemCount = GOM.FindInChild<UILabel>(itemSaleParent, "item_sale_label_count");
                        UILabel itemPrice = GOM.FindInChild<UILabel>(itemSaleParent, "item_sale_label_price");

                        GameObject itemSpritePrice = GOM.FindChild(itemSaleParent, "item_sale_sprite_price");
                        GameObject itemSpriteGold = GOM.FindChild(itemSaleParent, "item_sale_sprite_gold");

                        itemSpritePrice.SetActive(false);
                        itemPrice.gameObject.SetActive(false);
                        itemSpriteGold.SetActive(false);
                        itemSprite.gameObject.SetActive(false);

                        tempGo.SetActive(true);

                        friendData.sold[i] = true;

                        AudioHandler.get.AudioPlay("store_buy", this.gameObject);
                    }
                    else
                    {
                        if (inventoryData.Type == TypesData.TYPE_INVENTORY_SILO)
                        {
                            UIPopupMessage.get.UI_DoVisible("Silo is full!");
                        }
                        else
                            UIPopupMessage.get.UI_DoVisible("Barn is full!");
                    }
                }
                else
                {
                    UIPopupMessage.get.UI_DoVisible("Not enough gold!");
                }
            }
        }
        else if (!isFriend)
        {
            if (itemsData[i].State == TypesData.TYPE_RSSHOP_AVAILABLE)
            {
                // An empty own slot opens the put-on-sale window with the index of the chosen
                // slot.
                UIPutOnSale.get.selectedRSSItem = i;
                UIPutOnSale.get.UI_DoVisible();
            }
            else if (itemsData[i].State == TypesData.TYPE_RSSHOP_ADD_ITEM)
            {
                // Buying a slot costs 14 rubies, taken before the server call. The locked and
                // buy-slot records move one place right and a new empty slot takes the locked
                // one's old place: [..., A, lock, add] with 8 records becomes [..., A, new, lock,
                // add] with 9. The reply rebuilds the objects.
                int extraSlotPrice = 14;
                if (ResourceHandler.get.data.RubyCheckPrice(extraSlotPrice))
                {
                    
                    ResourceHandler.get.data.RemoveRuby(extraSlotPrice);
                    
                    RoadSideTypeData lockSlot = itemsData[itemsData.Count - 2];
                    RoadSideTypeData addSlot = itemsData[itemsData.Count - 1];
                    RoadSideTypeData newSlot = new RoadSideTypeData();
                    newSlot.State = TypesData.TYPE_RSSHOP_AVAILABLE;
                    itemsData[itemsData.Count - 2] = newSlot;
                    itemsData[itemsData.Count - 1] = lockSlot;

                    itemsData.Add(addSlot);

					BGClientHandler.get.RoadsideShopAddSlotsCount(AddSlotComplete);

                }
                else
                {
                    UIInAppPurchase.get.UI_DoOpenRuby();
                }
            }
            else if (itemsData[i].State == TypesData.TYPE_RSSHOP_TO_SELL)
            {
                UI_EditSale_DoVisible(i);
            }
            else if (itemsData[i].State == TypesData.TYPE_RSSHOP_ADD_ITEM_BY_ADD_FRINEDS)
            {
                UIPopupMessage.get.UI_DoVisible("Not enough friends!");
            }
            else if (itemsData[i].State == TypesData.TYPE_RSSHOP_SOLD)
            {
                // Collecting a sold listing frees its slot at once, deletes the stored buyer pick,
                // registers the price and slot for the collect reply, sends command 10060003 and
                // shows the gold flying from the slot's object.
                itemsData[i].State = TypesData.TYPE_RSSHOP_AVAILABLE;
                UILabel itemSale = GOM.FindInChild<UILabel>(itemObjects[i], "item_label_sale");
                itemSale.gameObject.SetActive(true);
                GameObject itemSoldUser = GOM.FindChild(itemObjects[i], "item_sold_user");
                if (PlayerPrefs.HasKey(itemsData[i].UID))
                {
                    PlayerPrefs.DeleteKey(itemsData[i].UID);
                }
                itemSoldUser.SetActive(false);
				achGold.Add(itemsData[i].UID, itemsData[i].Price);
                uids.Add(itemsData[i].UID, i);
                BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10060003, itemsData[i].UID, itemsData[i].UserID, String.Empty, 0, 0);
                BGClientHandler.get.SendCommand(CollectRoadSideShopItemComplete);

                UIResource.get.UI_Resource_Add_FromUI(TypesData.TYPE_RESOURCE_GOLD, this.itemsData[i].Price, this.itemObjects[i].transform.position);
            }
        }
	}

    /// <summary>
    /// Rebuilds the objects from itemsData whatever the reply holds.
    /// </summary>
    private void AddSlotComplete(object obj)
    {
        this.UI_DoUpdateItems();
    }

	/* Call to add item to market */
	
	public  void AddRoadsideShopItem(string id_obj, string isAd, string id_type, int price, int count)
	{
		int commandCode = 10060001;

		BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin,commandCode,id_obj,isAd,id_type,count,price);
		BGClientHandler.get.SendCommand(AddRoadSideShopItemComplete);
	}

    private void AddRoadSideShopItemComplete(object responseData)
    {
        BGCommand.BGCommandResponse response = responseData as BGCommand.BGCommandResponse;

        if (response.isDone)
        {
			BGUnityAnalytics.Instance.SubmitEvent(
				"CATEGORY_INTERACTION",
				"EVENT_INTERACTION_RSS_CREATE_STRING",
				LevelHandler.get.Level.ToString());

			BGGoogleAnalytics.Instance.RSS (
				"Create",
				LevelHandler.get.Level);
		}
    }

    /// <summary>
    /// Reply to a delete: a failure shows the connection-lost window and a success does nothing
    /// more.
    /// </summary>
    private void DeleteRoadSideShopItemComplete(object responseData)
    {
        BGCommand.BGCommandResponse response = responseData as BGCommand.BGCommandResponse;

        if (!response.isDone)
        {
            UIConnectionLost.get.UI_DoVisible();
        }
    }

    /// <summary>
    /// Finds the slot through uids by the UID in response.data. On success the gold is removed now,
    /// the silo or barn bar opens by the goods' type, and an icon flies from the slot to the
    /// inventory icon. On failure the goods added at tap time are taken back and a message is
    /// shown. The uids entry is removed in both branches.
    /// </summary>
    private void BuyRoadSideShopItemComplete(object networkResponseData)
    {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
        int i = this.uids[response.data];
        InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID (this.itemsData[i].ID);

        if (response.isDone)
        {
			if(this.itemsData[i].FriendID.Equals("CL1:I01:Stein"))
			{
				BGUnityAnalytics.Instance.SubmitEvent(
					"CATEGORY_INTERACTION",
					"EVENT_INTERACTION_RSS_BUY_BOT_STRING",
					LevelHandler.get.Level.ToString());

				BGGoogleAnalytics.Instance.RSS (
					"Buy bot",
					LevelHandler.get.Level);
			}
			else if(UserHandler.get.fromNewspaper)
			{
				BGUnityAnalytics.Instance.SubmitEvent(
					"CATEGORY_INTERACTION",
					"EVENT_INTERACTION_NEWS_BOUGHT_STRING",
					LevelHandler.get.Level.ToString());

				BGGoogleAnalytics.Instance.News (
					"Bought",
					LevelHandler.get.Level);
			}

            GameObject tempGo = GOM.FindChild(itemObjects[i], "item_sold");
            ResourceHandler.get.data.RemoveGold(this.itemsData[i].Price);
            if (inventoryData.Type == TypesData.TYPE_INVENTORY_SILO)
            {
				UIInventoryBar.get.DoVisible_ByType(TypesData.TYPE_INVENTORY_SILO);
                UIAnimation.get.MoveInventoryItem(
					inventoryData.InventoryType[0].objectName,
					tempGo.transform.position,
					UIAnimation.get.mInventoryIconParent.transform.position,
					UIAnimation.get.mInventoryIconSiloScale,
					this.itemsData[i].Count,
					true);
            }
            else
            {
				UIInventoryBar.get.DoVisible_ByType(TypesData.TYPE_INVENTORY_BARN);
                UIAnimation.get.MoveInventoryItem(
					inventoryData.InventoryType[0].objectName,
					tempGo.transform.position,
					UIAnimation.get.mInventoryIconParent.transform.position,
					UIAnimation.get.mInventoryIconBarnScale,
					this.itemsData[i].Count,
					true);
            }
            this.uids.Remove(response.data);
        }
        else
        {
            InventoryData tempData = InventoryHandler.get.data.GetInventoryDataByID(this.itemsData[i].ID);

            InventoryHandler.get.data.RemoveInventory(tempData, this.itemsData[i].Count);
            UIPopupMessage.get.UI_DoVisible("Someone has already bought it!");
            this.uids.Remove(response.data);
        }
    }

    /// <summary>
    /// The sold event sent depends on whether the buyer id is the fixed bot id.
    /// </summary>
    private void CollectRoadSideShopItemComplete(object responseData)
    {
        BGCommand.BGCommandResponse response = responseData as BGCommand.BGCommandResponse;

        if (response.isDone)
        {
			// Only the success branch reads the stored price and feeds the achievement. The
			// entries in uids and achGold are removed after either branch.
			if(this.itemsData[this.uids[response.data]].IDBuyer.Equals("CL1:I01:Stein"))
			{
				BGUnityAnalytics.Instance.SubmitEvent(
					"CATEGORY_INTERACTION",
					"EVENT_INTERACTION_RSS_SOLD_BOT_STRING",
					LevelHandler.get.Level.ToString());

				BGGoogleAnalytics.Instance.RSS (
					"Sold bot",
					LevelHandler.get.Level);
			}
			else
			{
				BGUnityAnalytics.Instance.SubmitEvent(
					"CATEGORY_INTERACTION",
					"EVENT_INTERACTION_RSS_SOLD_STRING",
					LevelHandler.get.Level.ToString());

				BGGoogleAnalytics.Instance.RSS (
					"sold",
					LevelHandler.get.Level);
			}

			AchievementHandler.get.RoadSideShop(achGold[response.data]);
		}
		else 
		{
			UIConnectionLost.get.UI_DoVisible();
		}

		this.uids.Remove(response.data);
		achGold.Remove(response.data);
    }

    /// <summary>
    /// Reply to UI_Window_Item_Add's listing: success sends analytics and counts toward the
    /// newspaper achievement, failure shows the connection-lost window.
    /// </summary>
    private void PutOnSaleRoadSideShopItemComplete(object responseData)
    {
        BGCommand.BGCommandResponse response = responseData as BGCommand.BGCommandResponse;

        if (response.isDone)
        {
			BGUnityAnalytics.Instance.SubmitEvent(
				"CATEGORY_INTERACTION",
				"EVENT_INTERACTION_RSS_CREATE_STRING",
				LevelHandler.get.Level.ToString());

			BGGoogleAnalytics.Instance.RSS (
				"Create",
				LevelHandler.get.Level);
			
            AchievementHandler.get.Newspaper();
        }
        else
        {
            UIConnectionLost.get.UI_DoVisible();
        }
    }

	#region UPDATING ITEMS
	private void UI_DoUpdateData()
	{
	}
	
	/// <summary>
	/// Rebuilds every slot object from the current itemsData without a network call; used after
	/// local changes to records.
	/// </summary>
	private void UI_DoUpdateItems()
	{
		UI_Window_Items_Clear();
		UI_Window_Items_Create();
	}
	

	/// <summary>
	/// GameObject.Destroy takes effect at the end of the frame, so the old children still exist
	/// while UI_Window_Items_Create adds the new ones.
	/// </summary>
	private void UI_Window_Items_Clear()
	{
		if (this.itemsParent == null)
		{
			return;
		}
		foreach(Transform child in this.itemsParent.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}
	#endregion
	
	
	
	
	//ADD BUTTON CLICKED
	public void UI_Window_Item_Add(int i, string id, int count, int price, bool advertised)
	{
		RoadSideTypeData tempData = new RoadSideTypeData();
		InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(id);
		
		inventoryData.UID = Guid.NewGuid().ToString();
		tempData.ID = id;
		tempData.Count = count;
		tempData.Price = price;
		tempData.State = TypesData.TYPE_RSSHOP_TO_SELL;
		tempData.Advertise = advertised;
		tempData.UID = inventoryData.UID;
		
		InventoryHandler.get.data.RemoveInventory(inventoryData, count);
		string advert = advertised ? "true" : "false";
		BGClientHandler.get.RoadsideShopAddItem(inventoryData.UID, advert, id, count, price, PutOnSaleRoadSideShopItemComplete);

		if(i < itemsData.Count)
			itemsData[i] = tempData;

		UI_DoUpdateItems();

		if(advertised)
		{
			Advertise_Start();
		}
	}
	
	/// <summary>
	/// Stores the world point of the current touch as the drag origin.
	/// </summary>
	public void UI_Move_Start()
	{
		this.touchPosition = this.touchPos = CameraHandler.get.uiCamera.ScreenToWorldPoint(CameraHandler.get.currentTouch.pos);
	}
	/// <summary>
	/// The argument is converted as a screen position; the world difference from the previous point
	/// moves itemsParent, y and z are flattened, and local x is clamped to plus or minus colCount *
	/// 275. With 8 records colCount is 4, so x stays within -1100 to 1100.
	/// </summary>
	public void UI_Move(Vector3 delta)
	{
		this.touchPos = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);
		
		this.touchLastPosition = this.touchPos;
        this.touchDelta = this.touchLastPosition - this.touchPosition;
        this.touchPosition = this.touchLastPosition;

        this.itemsParent.transform.position += this.touchDelta;
		this.itemsParent.transform.position = new Vector3(this.itemsParent.transform.position.x, 0, 0);
		
        var colCount = Mathf.RoundToInt(this.itemsData.Count / 2);
        float margin = colCount * 275;
        float posX = Mathf.Clamp(this.itemsParent.transform.localPosition.x, 0f-margin, margin);
        
        this.itemsParent.transform.localPosition = new Vector3(posX, 0f, 0f);
	}
	public void UI_Move_End()
	{

	}
	
	//----------------------------------------------------------------------
	//EDITING SALE FUNCTIONS

	public void UI_EditSale_DoVisible(int item_number)
	{
		this.edit_sale_visible = true;
		this.edit_sale_parent.SetActive(this.edit_sale_visible);
		
		RoadSideTypeData rsdata= this.itemsData[item_number];
		this.editSaleCurrentRoadSideTypeData = rsdata;

		this.edit_sale_item_sprite.sprite2D = ObjectPoolHandler.get.GetSprite(InventoryHandler.get.data.GetInventoryDataByID(rsdata.ID).InventoryType[0].objectName);
		this.edit_sale_item_sprite.material = GOM.MaterialBySpriteName(this.edit_sale_item_sprite.sprite2D);
		SpriteSize.SetMiddle(this.edit_sale_item_sprite, 175);
		
		this.edit_sale_item_count.text = rsdata.Count + "x";
		this.edit_sale_items_price.text = rsdata.Price.ToString();
		this.advertiseBool = false;
		// Only a listing not yet advertised shows the ad controls.
		bool notAdvertised = !rsdata.Advertise;
		this.edit_sale_button_ad.SetActive(notAdvertised);
		this.edit_sale_button_put_on_sale.SetActive(notAdvertised);
		this.edit_sale_time.gameObject.SetActive(notAdvertised);
		this.edit_sale_advertise.gameObject.SetActive(notAdvertised);

		this.edit_sale_button_delete.GetComponent<ButtonsHandler>().param[1].valueCallMethod = item_number;
		this.edit_sale_check_sprite.gameObject.SetActive(false);
		if(notAdvertised)
		{
			this.UI_EditSale_ChangeText();
		}
	}

	/// <summary>
	/// Without a cooldown the ad is free: the box is ticked, advertiseBool is true and the ruby
	/// cost is hidden. With a cooldown the ruby cost is shown and Advertise_Time_Counter updates
	/// the countdown each second.
	/// </summary>
	public void UI_EditSale_ChangeText()
	{
		if(this.advertiseTime == null)
		{
			this.edit_sale_advertise.text = "Advertise 3H";
			this.edit_sale_time.text = String.Empty;
			this.advertiseBool = true;
            this.edit_sale_check_sprite.gameObject.SetActive(true);

            edit_sale_ruby_cost_go.SetActive(false);
            advertiseTime = null;
		}
		else
		{
			this.edit_sale_ruby_cost_go.SetActive(true);
			this.edit_sale_advertise.text = "Free ad in";
			StartCoroutine(Advertise_Time_Counter());
		}
	}
	
	public void UI_EditSale_DoHide()
	{
		this.edit_sale_visible = false;
		this.edit_sale_parent.SetActive(this.edit_sale_visible);
	}

	/// <summary>
	/// Returns when no listing is being edited. When the ad is free (no cooldown, or the remaining
	/// time prints as "Complete") a tap toggles the ad choice; otherwise the speed-up purchase
	/// window opens and the choice is cleared.
	/// </summary>
	public void UI_EditSale_Advertise_SpeedUp()
	{
		if(this.editSaleCurrentRoadSideTypeData == null)
		{
			return;
		}

        if (advertiseTime == null || (TimeActionHandler.get.TimeToString(advertiseTime.RemainingTime) == "Complete"))
        {
            advertiseBool = !advertiseBool;
            edit_sale_check_sprite.gameObject.SetActive(advertiseBool);
        }
        else 
        {
            UINotEnough.get.UI_PurchaseTime();
            advertiseBool = false;
        }
	}

	/// <summary>
	/// Shows the ad marker on an item object when its sale group has one.
	/// </summary>
	private void HighlightNeeded(GameObject item)
	{
		GameObject itemSaleParent = GOM.FindChild (item, "item_sale");
		GameObject itemSaleAdvertise = GOM.FindChild (itemSaleParent, "item_sale_advertise");

		if (itemSaleAdvertise != null)
		{
			itemSaleAdvertise.SetActive (true);
		}
	}

	/// <summary>
	/// Finds the first object whose record UID matches and shows its ad marker, stopping there.
	/// </summary>
	private void HighlightNeeded(RoadSideTypeData typeData)
	{
		for(int i = 0; i < itemObjects.Count; i++)
		{
			GameObject item = itemObjects [i];
            String uid = item.GetComponent<UIRoadsideShopItem>().roadSideTypeData.UID;

            if (uid == typeData.UID)
            {
                GameObject itemSaleParent = GOM.FindChild(item, "item_sale");
                GameObject itemSaleAdvertise = GOM.FindChild(itemSaleParent, "item_sale_advertise");

                if (itemSaleAdvertise != null)
                {
                    itemSaleAdvertise.SetActive(true);
                    return;
                }
            }
		}
	}

	/// <summary>
	/// With the ad chosen and a cooldown still running, the ad costs 1 ruby; without enough rubies
	/// the listing stays unadvertised and a message is shown. A free ad is sent at no cost. Either
	/// successful path marks the record, rebuilds the objects and restarts the cooldown. The panel
	/// closes in every case.
	/// </summary>
	public void UI_EditSale_PutOnSale()
	{
        if (advertiseBool)
        {
            if ((advertiseTime != null) && advertiseTime.RemainingTime != new TimeSpan(0))
            {
                if (ResourceHandler.get.data.RubyCheckPrice(1))
                {
                    BGClientHandler.get.RoadsideShopAdvertise(this.editSaleCurrentRoadSideTypeData.UID);
					editSaleCurrentRoadSideTypeData.Advertise = true;
					UI_DoUpdateItems();
                    ResourceHandler.get.data.RemoveRuby(1);
					Advertise_Start();
                }
                else
                {
                    this.editSaleCurrentRoadSideTypeData.Advertise = false;
                    UIPopupMessage.get.UI_DoVisible("Not enough ruby!");
                }
            }
            else
            {
                BGClientHandler.get.RoadsideShopAdvertise(this.editSaleCurrentRoadSideTypeData.UID);
                this.editSaleCurrentRoadSideTypeData.Advertise = true;
                UI_DoUpdateItems();
                Advertise_Start();
            }
        }
        else
        {
            this.editSaleCurrentRoadSideTypeData.Advertise = false;
        }

		UI_EditSale_DoHide();
	}

	/// <summary>
	/// Deleting costs 1 ruby, taken before the reply: command 10060004 is sent with the listing's
	/// UID and owner, and the slot turns empty and unadvertised at once. Without enough rubies only
	/// the panel closes.
	/// </summary>
	public void UI_EditSale_Delete(int i)
	{
		if(ResourceHandler.get.data.RubyCheckPrice(1))
		{
			
			BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin,10060004,
			                    this.itemsData[i].UID,this.itemsData[i].UserID,String.Empty,0,0);

            
			BGClientHandler.get.SendCommand(DeleteRoadSideShopItemComplete);
			ResourceHandler.get.data.RemoveRuby(1);

            itemsData[i].State = TypesData.TYPE_RSSHOP_AVAILABLE;
            itemsData[i].Advertise = false;
            UI_DoUpdateItems();
            AudioHandler.get.AudioPlay("store_buy", this.gameObject);
		}

		UI_EditSale_DoHide();
	}
	//-----------------------------

	public void Advertise_Start()
	{
		advertiseTime = new TimeAction(String.Empty, 300, System.DateTime.Now, String.Empty);   
	}
	
	/// <summary>
	/// Runs while the edit panel is open and a cooldown exists: each second it shows the remaining
	/// time, and once that prints as "Complete" it switches the panel to the free ad state and
	/// clears advertiseTime, which ends the loop at its next check.
	/// </summary>
	private IEnumerator Advertise_Time_Counter()
	{
		while (this.edit_sale_visible && advertiseTime != null)
		{
			if(this.advertiseTime == null || TimeActionHandler.get.TimeToString(advertiseTime.RemainingTime) == "Complete")
			{
				this.edit_sale_advertise.text = "Advertise 3H";
				this.edit_sale_time.text = String.Empty;
				this.advertiseBool = true;
                this.edit_sale_check_sprite.gameObject.SetActive(true);
                advertiseTime = null;

                edit_sale_ruby_cost_go.SetActive(false);
			}
			else
			{
				this.edit_sale_time.text =  TimeActionHandler.get.TimeToString(advertiseTime.RemainingTime);
				this.edit_sale_advertise.text = "Free ad in";
			}

			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Shows or hides the close button.
	/// </summary>
	public void UI_Buttons_Enabled(bool _enabled)
	{
		uiButtonClose.SetActive (_enabled);
	}
		
	/// <summary>
	/// Finds the building named "Roadside Shop" on the map and calls Inventory_Production_Complete
	/// with an empty string on its special-building component.
	/// </summary>
	public void Item_Sold_OnBuilding_DoVisible()
	{
		BuildingType tempBuildingType = BuildingHandler.get.data.Building_OnMap_Get_By_Name("Roadside Shop");
		BuildingTypeSpecialBuilding tempBuildingTypeSpecialBuilding = tempBuildingType.buildingObject.GetComponent<BuildingTypeSpecialBuilding>();
		tempBuildingTypeSpecialBuilding.Inventory_Production_Complete(String.Empty);
	}
	
	/// <summary>
	/// Does the same lookup and call as Item_Sold_OnBuilding_DoVisible.
	/// </summary>
	public void Item_Sold_OnBuilding_DoHide()
	{
		BuildingType tempBuildingType = BuildingHandler.get.data.Building_OnMap_Get_By_Name("Roadside Shop");
		BuildingTypeSpecialBuilding tempBuildingTypeSpecialBuilding = tempBuildingType.buildingObject.GetComponent<BuildingTypeSpecialBuilding>();
		tempBuildingTypeSpecialBuilding.Inventory_Production_Complete(String.Empty);
	}
}
