/*
 * Drives the in-app purchase window, which has a ruby sheet and a gold sheet of six packs each. On
 * first show, UI_DoInit fills the price labels from the store's localized prices. It also computes
 * the gold per pack from the player's level into golds, which PurchaseCompleted and
 * RetrieveResourceCountBySKU later read. Showing checks the store connection, plays a scale tween,
 * adds a tappable dark backdrop and tells UIHanlder; hiding reverses that. BuyRubies and BuyGolds
 * start a purchase for a 1-based pack number and log it, and PurchaseCompleted grants the pack and
 * opens the success window.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using UnityEngine;

/// <summary>
/// Reached as a singleton through the static get property; as an IUIProvider it reports each show
/// and hide to UIHanlder.
/// </summary>
public class UIInAppPurchase : MonoBehaviour, IUIProvider
{
	/// <summary>
	/// Twelve price labels indexed like ProductIDFromID: 0–5 are ruby packs and 6–11 are gold
	/// packs. UI_DoInit fills only those whose product ID has a localized price.
	/// </summary>
	public UILabel[] prices = new UILabel[12];
	/// <summary>
	/// Six gold amount labels, one per gold pack, written in UI_DoInit from golds.
	/// </summary>
	public UILabel[] goldAmounts = new UILabel[6];
	/// <summary>
	/// Gold granted per gold pack, index 0 to 5 in pack order from pile to trunk. It is null until
	/// UI_DoInit runs and fixed at the level seen then.
	/// </summary>
	public int[] golds;
	/// <summary>
	/// Base values that only feed the gold formula in UI_DoInit; the rubies actually granted are
	/// the literals in PurchaseCompleted and RetrieveResourceCountBySKU.
	/// </summary>
	private int[] rubies = {30, 95, 270, 550, 1170, 3970};
	
    public static UIInAppPurchase get
    {
        get
        {
            return Singleton<UIInAppPurchase>.Instance;
        }
    }

    public bool inited
    {
        get
        ;
        set
        ;
    }
    public bool visible
    {
        get
        ;
        set
        ;
    }

    public bool resizable
    {
        get
        {
            return uiResizableByScreenSize;
        }
        set
        {
            uiResizableByScreenSize = value;
        }
    }

    public GameObject panel;
    /// <summary>
    /// Backs resizable; UI_DoResizeByScreenSize does nothing here whatever its value.
    /// </summary>
    public bool uiResizableByScreenSize = false;

    /// <summary>
    /// Ruby sheet and gold sheet; UI_DoOpenRuby and UI_DoOpenGold keep exactly one of them active.
    /// </summary>
    public GameObject inAppRuby;
    public GameObject inAppGold;

    /// <summary>
    /// Maps name to the transform's name, which is the GameObject's name.
    /// </summary>
    public string name
    {
        get
        {
            return transform.name;
        }
        set
        {
           transform.name = value;
        }
    }

    #region UI methods

    /// <summary>
    /// The body runs once; the inited flag makes later calls no-ops, so prices and gold amounts are
    /// not refreshed after the first show.
    /// </summary>
    public void UI_DoInit()
    {
        if(inited == false)
        {
            inited = true;
            UIScreenPrefabs.InAppPurchase(this);

			// Skipped entirely when the store has no localized price table, which leaves the
			// labels' existing text.
			if(BGInAppPurchase.Instance.localizedPrizes != null)
			{
				for(int i = 0; i < prices.Length; i++)
				{
					// Product IDs without a localized price keep their label's existing text.
					if(BGInAppPurchase.Instance.localizedPrizes.ContainsKey(ProductIDFromID(i)))
						prices[i].text = BGInAppPurchase.Instance.localizedPrizes[ProductIDFromID(i)];
				}
			}

			// golds exists only from this line on, and gold grants in PurchaseCompleted read it.
			golds = new int[rubies.Length];

			for(int i = 0; i < rubies.Length; i++)
			{
				float baseMultiplier = 12f;
				float levelFactor = 2f;
				float level = LevelHandler.get.Level;
				// Gold = rubies × (12 + √(2 × level)), truncated to int. At level 8, √16 = 4 gives
				// a factor of 16, so the first pack gives 30 × 16 = 480 gold and the last gives
				// 3970 × 16 = 63520.
				golds[i] = (int)(rubies[i] * (baseMultiplier + Mathf.Sqrt(levelFactor * level)));
				goldAmounts[i].text = golds[i].ToString();
			}
        }
    }

    /// <summary>
    /// Shows the window only when the store reports a connection. Otherwise a popup explains, and
    /// nothing else changes, not even the visible flag.
    /// </summary>
    public void UI_DoVisible()
    {
		if(BGInAppPurchase.Instance.IsConnected() == false) {
			UIPopupMessage.get.UI_DoVisible("You need to connect your GooglePlay account to purchase items!!!");
			return;
		}

        // The guard stops a second show, which would add a second dark backdrop.
        if(visible == false)
        {
            // INIT

            if (inited == false)
            {
                UI_DoInit();
            }

            // ANIMATION

            VisibleAnimation();

            // UI

            UI_DarkBackground(true);

            // Other windows are closed before this one is marked visible and reported to
            // UIHanlder.
            UIHanlder.get.UI_Close_BesidesThis(this);

            // DATA

            visible = true;

            UIHanlder.get.UI_DoVisibled(this);
        }
    }
    /// <summary>
    /// Does nothing when already hidden, so the backdrop removal below runs only once per show.
    /// </summary>
    public void UI_DoHide()
    {
        if(visible == true)
        {
            // ANIMATION

            panel.transform.localScale = Vector3.zero;
            // The scale was zeroed just above, so the panel stays collapsed until the next show
            // tween scales it.
            panel.gameObject.SetActive(false);

            // UI

            UI_DarkBackground(false);

            // DATA

            visible = false;
            // UIHanlder is told last, after the backdrop is gone and the flag is cleared.
            UIHanlder.get.UI_Hided(this);
        }
        else
        {

        }
    }
    public void UI_DoUpdate()
    {

    }

    public void UI_DoResizeByScreenSize()
    {

    }

    #endregion

    #region Animation methods

    
    /// <summary>
    /// Show tween: over 0.45 s with EaseOutBack, the panel's scale follows a linear path through
    /// 1.15 and ends at 0.9 in x and y, with z at 1.
    /// </summary>
    private void VisibleAnimation()
    {
        // Activating panel
        panel.SetActive(true);

        // Creating random ID for tween animation

        string Id = UnityEngine.Random.Range(0, 10000).ToString();

        // Creating an array of scales for scaling vector of v3 to that particular scale

        Vector3[] scale = new Vector3[2]
        {
            new Vector3(1.15f, 1.15f, 1.15f),
            new Vector3(0.9f, 0.9f, 1f)
        };

        // The random 0–9999 ID tags the tween and is passed back to DestroyAnimatedById on
        // completion, which kills every tween with that ID.
        HOTween.To(panel.transform, 0.45f, new TweenParms()
            .Prop("localScale", new PlugVector3Path(scale, PathType.Linear))
            .Id(Id)
            .Ease(EaseType.EaseOutBack)
            .OnComplete(DestroyAnimatedById, Id));
    }
    /// <summary>
    /// Hide tween that shrinks the panel to zero over 0.25 s, tagged and cleaned up the same way as
    /// the show tween.
    /// </summary>
    private void HideAnimation()
    {
        // Creating random ID for tween animation
        string Id = UnityEngine.Random.Range(0, 10000).ToString();

        HOTween.To(panel.transform, 0.25f, new TweenParms()
                .Prop("localScale", new Vector3(0f, 0f, 0f))
                .Id(Id)
                .OnComplete(DestroyAnimatedById, Id));
    }

    #endregion

    #region UI Methods

    /// <summary>
    /// Adds or removes a full-screen dark backdrop under the window. The backdrop is a new panel
    /// under the window's parent, named GameObjectHandler.get.uiDarkBackgroundPanelName, and the
    /// same name is used to find and destroy it when hiding.
    /// </summary>
    private void UI_DarkBackground(bool doVisible)
    {
        Transform uiRootParent = panel.transform.parent;

        if(doVisible == true)
        {
            GameObject uiPanelDarkBackground = GOM.CreateObjectLocal(uiRootParent.gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundPanelName);
            uiPanelDarkBackground.layer = uiRootParent.gameObject.layer;

            UIPanel panelComponent = uiPanelDarkBackground.AddComponent<UIPanel>();
            // One depth below the window's UIPanel so the backdrop draws behind it; the window's
            // panel object must carry a UIPanel.
            panelComponent.depth = panel.GetComponent<UIPanel>().depth - 1;

            GameObject uiDarkBackground = GOM.CreateObjectLocal(uiPanelDarkBackground, Vector3.zero, Vector3.one, GameObjectHandler.get.uiDarkBackgroundName);
            UI2DSprite uiDarkBackgroundSprite = uiDarkBackground.AddComponent<UI2DSprite>();
            uiDarkBackgroundSprite.gameObject.layer = panelComponent.gameObject.layer;
            uiDarkBackgroundSprite.sprite2D = ObjectPoolHandler.get.GetSprite(GameObjectHandler.get.uiDarkBackgroundSpriteName);
            uiDarkBackgroundSprite.color = UIHanlder.get.uiDarkBackgroundColor;

            UIStretch uiStretch = uiDarkBackground.AddComponent<UIStretch>();
            uiStretch.style = UIStretch.Style.Both;
            uiStretch.borderPadding = new Vector2(-200f, -200f);

            BoxCollider boxCollider = uiDarkBackground.AddComponent<BoxCollider>();
            // The collider lets the backdrop take taps; its size comes from ResolutionManager's
            // box collider dimensions, with depth 3.
            boxCollider.size = new Vector3(ResolutionManager.WidthForBoxCollider, ResolutionManager.HeightForBoxCollider, 3);

            UIButtonSend uiButtonSend = uiDarkBackground.AddComponent<UIButtonSend>();
            UIButtonSendParameters buttonParameters = new UIButtonSendParameters();
            buttonParameters.Event = UIButtonSendEvents.CALL_METHOD;
            buttonParameters.TargetGameObject = gameObject;
            // Tapping the backdrop calls UI_DoHide on this object by name, so renaming that method
            // silently breaks tap-to-close.
            buttonParameters.CallMethod = "UI_DoHide";
            uiButtonSend.parameters = new UIButtonSendParameters[1];
            uiButtonSend.parameters[0] = buttonParameters;
        }
        else
        {
            // Looks up the backdrop by name directly under the window's parent and destroys that
            // one object.
            GameObject uiDarkBackground = uiRootParent.FindChild(GameObjectHandler.get.uiDarkBackgroundPanelName).gameObject;
            if(uiDarkBackground != null)
                Destroy(uiDarkBackground);
        }
    }

    #endregion

    /// <summary>
    /// User tap entry point: logs an IAP-open event, then opens the gold sheet. UI_DoOpenGold
    /// itself logs nothing.
    /// </summary>
    public void UI_DoOpenGoldByUser()
    {
        BGGameAnalytics.Instance.SubmitIAPOpen();
        UI_DoOpenGold();
    }

    /// <summary>
    /// Same as the gold entry point, but opens the ruby sheet.
    /// </summary>
    public void UI_DoOpenRubyByUser()
    {
        BGGameAnalytics.Instance.SubmitIAPOpen();
        UI_DoOpenRuby();
    }

    /// <summary>
    /// Switches to the gold sheet and shows the window if it is hidden. If the store is not
    /// connected, the show is refused and only the sheet switch remains.
    /// </summary>
    public void UI_DoOpenGold()
    {
        inAppRuby.SetActive(false);
        inAppGold.SetActive(true);
        
        if(visible == false)
        {
            UI_DoVisible();
        }
        else
        {
        }
    }

    public void UI_DoOpenRuby()
    {
        inAppGold.SetActive(false);
        inAppRuby.SetActive(true);
        
        if(visible == false)
        {
            UI_DoVisible();
        }
        else
        {
        }
    }

    /// <summary>
    /// Starts the purchase for ruby pack 1 to 6 (pile, bag, sack, box, chest, trunk); any other
    /// number does nothing. Each branch logs a click before the store request and sends two more
    /// analytics events after it.
    /// </summary>
    void BuyRubies(int selectedItem)
    {
        if (selectedItem == 1)
        {
			BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.ruby.pile");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.ruby.pile");
			// The level goes to Unity analytics as a string and to Google analytics as a number.
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.ruby.pile", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.ruby.pile", LevelHandler.get.Level);
        }
        else if (selectedItem == 2)
        {
			BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.ruby.bag");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.ruby.bag");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.ruby.bag", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.ruby.bag", LevelHandler.get.Level);
        }
        else if (selectedItem == 3)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.ruby.sack");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.ruby.sack");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.ruby.sack", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.ruby.sack", LevelHandler.get.Level);
        }
        else if (selectedItem == 4)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.ruby.box");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.ruby.box");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.ruby.box", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.ruby.box", LevelHandler.get.Level);
        }
        else if (selectedItem == 5)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.ruby.chest");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.ruby.chest");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.ruby.chest", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.ruby.chest", LevelHandler.get.Level);
        }
        else if (selectedItem == 6)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.ruby.trunk");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.ruby.trunk");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.ruby.trunk", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.ruby.trunk", LevelHandler.get.Level);
        }
    }

    /// <summary>
    /// Same as BuyRubies for the six gold packs; the gold each pack grants is decided only on
    /// completion, from golds.
    /// </summary>
    void BuyGolds(int selectedItem)
    {
        if (selectedItem == 1)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.coin.pile");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.coin.pile");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.coin.pile", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.coin.pile", LevelHandler.get.Level);
        }
        else if (selectedItem == 2)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.coin.bag");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.coin.bag");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.coin.bag", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.coin.bag", LevelHandler.get.Level);
        }
        else if (selectedItem == 3)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.coin.sack");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.coin.sack");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.coin.sack", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.coin.sack", LevelHandler.get.Level);
        }
        else if (selectedItem == 4)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.coin.box");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.coin.box");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.coin.box", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.coin.box", LevelHandler.get.Level);
        }
        else if (selectedItem == 5)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.coin.chest");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.coin.chest");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.coin.chest", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.coin.chest", LevelHandler.get.Level);
        }
        else if (selectedItem == 6)
        {
            BGGameAnalytics.Instance.SubmitIAPClick("com.cyrevex.sf.coin.trunk");
            BGInAppPurchase.Instance.PurchaseProduct("com.cyrevex.sf.coin.trunk");
			BGUnityAnalytics.Instance.SubmitEvent("CATEGORY_IAB", "EVENT_IAB_CLICK_STRING", "com.cyrevex.sf.coin.trunk", "PARAMETER_LEVEL_STRING", LevelHandler.get.Level.ToString());
			BGGoogleAnalytics.Instance.PackTap("com.cyrevex.sf.coin.trunk", LevelHandler.get.Level);
        }
    }

	/// <summary>
	/// Called with the store's product ID when a purchase finishes. Ruby packs grant fixed counts,
	/// and gold packs grant golds at the pack's index, computed at the level seen when UI_DoInit
	/// ran. An unknown ID grants nothing, but the success window still opens with it.
	/// </summary>
	public void PurchaseCompleted(string productID)
	{
		if (productID == "com.cyrevex.sf.ruby.pile")
		{
			ResourceHandler.get.data.AddRuby(50);
		}
		else if (productID == "com.cyrevex.sf.ruby.bag")
		{
			ResourceHandler.get.data.AddRuby(130);
		}
		else if (productID == "com.cyrevex.sf.ruby.sack")
		{
			ResourceHandler.get.data.AddRuby(275);
		}
		else if (productID == "com.cyrevex.sf.ruby.box")
		{
			ResourceHandler.get.data.AddRuby(570);
		}
		else if (productID == "com.cyrevex.sf.ruby.chest")
		{
			ResourceHandler.get.data.AddRuby(1500);
		}
		else if (productID == "com.cyrevex.sf.ruby.trunk")
		{
			ResourceHandler.get.data.AddRuby(4000);
		}
		else if (productID == "com.cyrevex.sf.coin.pile")
		{
			// golds[0] to golds[5] line up with pile to trunk, the order of rubies in UI_DoInit.
			ResourceHandler.get.data.AddGold(golds[0]);
		}
		else if (productID == "com.cyrevex.sf.coin.bag")
		{
			ResourceHandler.get.data.AddGold(golds[1]);
		}
		else if (productID == "com.cyrevex.sf.coin.sack")
		{
			ResourceHandler.get.data.AddGold(golds[2]);
		}
		else if (productID == "com.cyrevex.sf.coin.box")
		{
			ResourceHandler.get.data.AddGold(golds[3]);
		}
		else if (productID == "com.cyrevex.sf.coin.chest")
		{
			ResourceHandler.get.data.AddGold(golds[4]);
		}
		else if (productID == "com.cyrevex.sf.coin.trunk")
		{
			ResourceHandler.get.data.AddGold(golds[5]);
		}
		// The success window is shown for every ID, after the resources are added.
		UIInAppSuccess.get.UI_DoVisible_Success(productID);
	}

	/// <summary>
	/// Returns what PurchaseCompleted grants for the same ID, or 0 for an unknown ID, so the two
	/// chains must be kept in step. For a gold pack the count comes from golds, so UI_DoInit must
	/// have run.
	/// </summary>
	public int RetrieveResourceCountBySKU(string productID)
	{
		int answer = 0;
		if (productID == "com.cyrevex.sf.ruby.pile")
		{
			answer = 50;
		}
		else if (productID == "com.cyrevex.sf.ruby.bag")
		{
            answer = 130;
		}
		else if (productID == "com.cyrevex.sf.ruby.sack")
		{
            answer = 275;
		}
		else if (productID == "com.cyrevex.sf.ruby.box")
		{
            answer = 570;
		}
		else if (productID == "com.cyrevex.sf.ruby.chest")
		{
            answer = 1500;
		}
		else if (productID == "com.cyrevex.sf.ruby.trunk")
		{
            answer = 4000;
		}
		else if (productID == "com.cyrevex.sf.coin.pile")
		{
			answer = golds[0];
		}
		else if (productID == "com.cyrevex.sf.coin.bag")
		{
            answer = golds[1];
		}
		else if (productID == "com.cyrevex.sf.coin.sack")
		{
            answer = golds[2];
		}
		else if (productID == "com.cyrevex.sf.coin.box")
		{
            answer = golds[3];
		}
		else if (productID == "com.cyrevex.sf.coin.chest")
		{
            answer = golds[4];
		}
		else if (productID == "com.cyrevex.sf.coin.trunk")
		{
            answer = golds[5];
		}
		return answer;
	}

	/// <summary>
	/// Maps a price-label index to its product ID: 0–5 are ruby packs and 6–11 are gold packs, both
	/// from pile to trunk. Any other index returns string.Empty.
	/// </summary>
	public string ProductIDFromID(int id)
	{
		if (id == 0)		return "com.cyrevex.sf.ruby.pile";
		else if (id == 1)      return "com.cyrevex.sf.ruby.bag";
		else if (id == 2)      return "com.cyrevex.sf.ruby.sack";
		else if (id == 3)      return "com.cyrevex.sf.ruby.box";
		else if (id == 4)      return "com.cyrevex.sf.ruby.chest";
		else if (id == 5)      return "com.cyrevex.sf.ruby.trunk";
		else if (id == 6)      return "com.cyrevex.sf.coin.pile";
		else if (id == 7)      return "com.cyrevex.sf.coin.bag";
		else if (id == 8)      return "com.cyrevex.sf.coin.sack";
		else if (id == 9)      return "com.cyrevex.sf.coin.box";
		else if (id == 10)     return "com.cyrevex.sf.coin.chest";
		else if (id == 11)     return "com.cyrevex.sf.coin.trunk";

		else return string.Empty;
	}

	#region Animation callers

	/// <summary>
	/// OnComplete callback for both tweens: parms[0] is the ID passed to OnComplete, and every
	/// tween registered under that ID is killed.
	/// </summary>
	private void DestroyAnimatedById(TweenEvent e) 
	{
		if (e.parms != null)
		{
			string eventStringId = e.parms[0].ToString();
			if (eventStringId != null)
			{
				foreach (Tweener tween in HOTween.GetTweensById(eventStringId, false)) 
				{
					tween.Kill();
				}
			}

		}
	}

	#endregion
}
