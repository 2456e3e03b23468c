using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The friends menu. "ui_friends_button_open" in the display opens and closes it. It has four
/// tabs (uiFriendsTabs_0..3: need help, helpers, followed players, friends), each showing its
/// content view (uiFriendsContentViewParents_i) whose panel (uiFriendsContentPanels_i) holds one
/// item a farmer: name and level labels (built by UIFriendsDataManager). A tap on a farmer's item
/// visits that farm (PressedOnItem); the "My Farm" item goes home and "Connect" signs in to the
/// social network. In the friends tutorial the open button blinks until a farm is visited.
/// </summary>
public class UIFriends : MonoBehaviour, IUIProvider
{
    public static UIFriends get { get { return Singleton<UIFriends>.Instance; } }

    public GameObject panel;
    public bool uiResizableByScreenSize;

    public UIFriendsInit uiFriendsInit;
    public UIFriendsDataManager uiFriendsDataManager;

    /// <summary>
    /// The display's button that opens the menu (it stays on screen while the menu is closed).
    /// </summary>
    public GameObject ui_friends_button_open;

    // One entry a tab, in panel order: 0 need help, 1 helpers, 2 followed, 3 friends.
    public GameObject[] uiFriendsTabs = new GameObject[4];
    public GameObject[] uiFriendsContentPanels = new GameObject[4];
    public GameObject[] uiFriendsContentViewParents = new GameObject[4];
    public Sprite[] uiFriendsTabsIconSpriteActive = new Sprite[4];
    public Sprite[] uiFriendsTabsIconSpriteUnactive = new Sprite[4];

    public List<UIFriendsTab> uiFriendsTabData;

    public string[] uiFriendsTabTitles = new string[] { "Need help", "Helpers", "Followed", "Friends" };
    public string[] uiFriendsTabDescriptions = new string[] { "Friends who ask for your help", "Farmers who helped your trees", "Farmers you follow", "Your friends' farms" };

    /// <summary>
    /// The menu's items by login (need-help and helper items are kept by the data manager).
    /// </summary>
    public Dictionary<string, UIFriendsType> uiItems;

    /// <summary>
    /// The tab shown; the menu opens on the friends tab.
    /// </summary>
    public int currentTab = 3;

    private string uiAnimationBlinkTargetID;
    private string uiAnimationHTID;

    public bool inited { get; set; }
    public bool visible { get; set; }
    public bool resizable { get { return uiResizableByScreenSize; } set { uiResizableByScreenSize = value; } }
    public string name { get { return transform.name; } set { transform.name = value; } }

    public UIFriendsDataManager data
    {
        get { return uiFriendsDataManager; }
    }

    void Awake()
    {
        // The tabs and their views belong to the menu's panel, each item panel to its view.
        for (int i = 0; i < uiFriendsTabs.Length; i++)
        {
            if (uiFriendsTabs[i] != null && panel != null && uiFriendsTabs[i].transform.parent == transform)
            {
                uiFriendsTabs[i].transform.parent = panel.transform;
            }
        }
        for (int i = 0; i < uiFriendsContentViewParents.Length; i++)
        {
            if (uiFriendsContentViewParents[i] != null && panel != null && uiFriendsContentViewParents[i].transform.parent == transform)
            {
                uiFriendsContentViewParents[i].transform.parent = panel.transform;
            }
            if (i < uiFriendsContentPanels.Length && uiFriendsContentPanels[i] != null && uiFriendsContentViewParents[i] != null && uiFriendsContentPanels[i].transform.parent == transform)
            {
                uiFriendsContentPanels[i].transform.parent = uiFriendsContentViewParents[i].transform;
            }
        }

        // The data manager works on this menu (a blank one made for its field is dropped).
        if (uiFriendsDataManager != null && uiFriendsDataManager.uiFriends != this)
        {
            if (uiFriendsDataManager.uiFriends != null && uiFriendsDataManager.uiFriends.gameObject != gameObject)
            {
                Destroy(uiFriendsDataManager.uiFriends.gameObject);
            }
            uiFriendsDataManager.uiFriends = this;
        }

        if (panel != null && !visible)
        {
            panel.SetActive(false);
        }
    }

    /// <summary>
    /// Registers the menu, makes its item lists and tabs (UIFriendsInit) and the open button.
    /// </summary>
    public void UI_DoInit()
    {
        if (!inited)
        {
            UIHanlder.get.UI_Add(this);

            data.uiFriends = this;
            uiFriendsInit.Do_Load();

            UI_Button(ui_friends_button_open, "UI_OpenClose", 0);
            ui_friends_button_open.transform.FindChild("ui_friends_button_open_label").GetComponent<UILabel>().text = "Friends";
            for (int i = 0; i < uiFriendsTabData.Count; i++)
            {
                UI_Button(uiFriendsTabData[i].Button, "UI_Tab_Select", i);
                uiFriendsTabData[i].Button.transform.FindChild("ui_friends_tab_label").GetComponent<UILabel>().text = uiFriendsTabTitles[i];
                // Holding the tab shows its tooltip.
                UIFriendsTabHandler tooltip = uiFriendsTabData[i].Button.transform.GetOrAddComponent<UIFriendsTabHandler>();
                tooltip.name = uiFriendsTabTitles[i];
                tooltip.description = uiFriendsTabDescriptions[i];
            }
            GameObject closeButton = panel.transform.FindChild("ui_friends_button_close").gameObject;
            UI_Button(closeButton, "UI_DoHide", 0);
            closeButton.transform.FindChild("ui_friends_button_close_label").GetComponent<UILabel>().text = "Close";

            inited = true;
        }
    }

    public void UI_DoVisible()
    {
        UI_DoInit();

        if (!visible)
        {
            UIHanlder.get.UI_Close_BesidesThis(this);
            panel.SetActive(true);

            UI_Items_Update();
            UI_Tab_Select(currentTab);

            visible = true;
            UIHanlder.get.UI_DoVisibled(this);
        }
    }

    public void UI_DoHide()
    {
        if (visible)
        {
            panel.SetActive(false);
            visible = false;
            UIHanlder.get.UI_Hided(this);
        }
    }

    public void UI_DoUpdate()
    {
    }

    /// <summary>
    /// The open button: opens the menu, or closes it when open.
    /// </summary>
    public void UI_OpenClose()
    {
        if (visible)
        {
            UI_DoHide();
        }
        else
        {
            UI_DoVisible();
        }
    }

    /// <summary>
    /// Shows tab i's view with its active icon and hides the others.
    /// </summary>
    public void UI_Tab_Select(int tabIndex)
    {
        if (uiFriendsTabData == null || tabIndex < 0 || tabIndex >= uiFriendsTabData.Count)
        {
            return;
        }

        currentTab = tabIndex;

        for (int i = 0; i < uiFriendsTabData.Count; i++)
        {
            UIFriendsTab tab = uiFriendsTabData[i];
            bool active = i == tabIndex;

            tab.ButtonTargetContentView.SetActive(active);
            if (tab.ButtonIconSprite != null)
            {
                tab.ButtonIconSprite.sprite2D = active ? tab.ButtonIconActive : tab.ButtonIconUnactive;
            }
            if (tab.ButtonPressedSprite != null)
            {
                tab.ButtonPressedSprite.gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Visits the farmer's farm: the friend's map, the visit bar and the friend's shop
    /// (UserHandler.Network_LoadUserMap); openRoadsideShop opens the friend's shop on arrival (a
    /// farmer chosen in a shop or the newspaper). "Me" goes back to the own farm and "Facebook"
    /// (the connect item) signs in.
    /// </summary>
    public void PressedOnItem(UserType userType, bool openRoadsideShop)
    {
        if (userType == null || string.IsNullOrEmpty(userType.m_Login))
        {
            return;
        }

        UI_DoHide();

        if (userType.m_Login == "Me")
        {
            if (UserHandler.get.visitedUser != null)
            {
                UserHandler.get.Network_LoadMainUserMap();
            }
            return;
        }

        if (userType.m_Login == "Facebook")
        {
            BGFacebook.Instance.Login();
            return;
        }

        if (!string.IsNullOrEmpty(uiAnimationBlinkTargetID))
        {
            UI_AnimationBlinkSendButton_Stop();
            uiAnimationBlinkTargetID = string.Empty;

            TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
            if (tutorialData != null && tutorialData.UIName == name)
            {
                TutorialHandler.get.Tutorial_Stop();
            }
        }

        UIRoadsideShop.get.friendsName = userType.name;
        UserHandler.get.Network_LoadUserMap(userType, openRoadsideShop);
    }

    /// <summary>
    /// Builds the items again: friends sorted by level, the need-help flags of the farmers the
    /// server marked, and the helpers of the player's trees (a tree with six slots names the farmer
    /// who helps, HelperID, and the farm, FarmName).
    /// </summary>
    public void UI_Items_Update()
    {
        // Signed in, the friends take the connect item's place.
        if (BGFacebook.Instance.isLoggedIn() && uiItems.ContainsKey("Facebook"))
        {
            Destroy(uiItems["Facebook"].uiItemObject);
            uiItems.Remove("Facebook");
        }

        List<string> needHelpIDs = new List<string>();
        UI_NeedHelp_Add(needHelpIDs, UserHandler.get.usersData);
        UI_NeedHelp_Add(needHelpIDs, UserHandler.get.facebookUsers);
        UI_NeedHelp_Add(needHelpIDs, UserHandler.get.followingData);

        List<UserType> helpers = new List<UserType>();
        foreach (BuildingType building in BuildingHandler.get.BuildingsOnMap.Values)
        {
            if (building.data != null && building.data.Type == TypesData.TYPE_PRODUCTION_TREE && !string.IsNullOrEmpty(building.data.HelperID)
                && !helpers.Exists(b => b.m_Login == building.data.HelperID))
            {
                UserType helper = new UserType(building.data.HelperID, building.data.FacebookID, false, TypesData.FRIEND_TYPE_HELPER, "ui_friends_menu_friend_slot_default_avatar", 0);
                helper.name = building.data.FarmName;
                helpers.Add(helper);
            }
        }

        data.UI_Sort_Items();
        data.UpdateNeedHelp(needHelpIDs, helpers);

        // Each item is named after its farmer's login, so it can be told from the others.
        UI_Items_Name(uiItems);
        UI_Items_Name(data.needHelpFriendsItems);
        UI_Items_Name(data.helperFriendsItems);
    }

    private void UI_Items_Name(Dictionary<string, UIFriendsType> items)
    {
        foreach (KeyValuePair<string, UIFriendsType> item in items)
        {
            if (item.Value.uiItemObject != null)
            {
                item.Value.uiItemObject.name = GameObjectHandler.get.uiFriendsItemName + "_" + item.Key;
            }
        }
    }

    private void UI_NeedHelp_Add(List<string> needHelpIDs, List<UserType> users)
    {
        if (users == null)
        {
            return;
        }
        for (int i = 0; i < users.Count; i++)
        {
            if (users[i].needHelp && !needHelpIDs.Contains(users[i].m_Login))
            {
                needHelpIDs.Add(users[i].m_Login);
            }
        }
    }

    #region Blink

    /// <summary>
    /// Marks the open button to blink (the tutorial's friends step).
    /// </summary>
    public void UI_AnimationBlinkSendButton_Add()
    {
        uiAnimationBlinkTargetID = "ok";
    }

    /// <summary>
    /// The marked open button pulses ("ui_blink" shows on it) until a farm is visited.
    /// </summary>
    public void UI_AnimationBlinkSendButton_Start()
    {
        if (string.IsNullOrEmpty(uiAnimationBlinkTargetID) || !string.IsNullOrEmpty(uiAnimationHTID))
        {
            return;
        }

        UI_DoInit();

        uiAnimationHTID = GOM.BlinkStart(ui_friends_button_open);
    }

    public void UI_AnimationBlinkSendButton_Remove()
    {
        uiAnimationBlinkTargetID = string.Empty;
    }

    public void UI_AnimationBlinkSendButton_Stop()
    {
        if (!string.IsNullOrEmpty(uiAnimationHTID))
        {
            GOM.BlinkStop(ui_friends_button_open, uiAnimationHTID);
            uiAnimationHTID = string.Empty;
        }
    }

    #endregion

    private void UI_Button(GameObject button, string methodName, int value)
    {
        UIScreenPrefabs.Button(button, gameObject, methodName, value, new Vector3(150, 150, 1));
    }
}
