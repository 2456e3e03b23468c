/*
 * Sets up the friends menu's shared state once. It creates empty slot dictionaries for the main,
 * need-help and helper panels, plus four tab records that join each tab button to its content view
 * and icons. Do_Clear only lowers the guard, so the next Do_Load replaces the dictionaries with
 * new empty ones without destroying any slot objects.
 */
using System;
using UnityEngine;


public class UIFriendsInit : MonoBehaviour {

	private bool inited ;
	
	public void Do_Load () {
		if (!inited) {
			UIFriends.get.uiItems = new System.Collections.Generic.Dictionary<string, UIFriendsType>();

			UIFriends.get.data.needHelpFriendsItems = new System.Collections.Generic.Dictionary<string, UIFriendsType>();

			UIFriends.get.data.helperFriendsItems = new System.Collections.Generic.Dictionary<string, UIFriendsType>();

			UIFriends.get.uiFriendsTabData = new System.Collections.Generic.List<UIFriendsTab>();
			// Indices 0 to 3 are read from four parallel arrays on UIFriends, so each array must
			// hold at least four entries.
			for (int i = 0; i < 4 ; i ++) {
				UIFriendsTab friendsTab = new UIFriendsTab ();
				friendsTab.Button = UIFriends.get.uiFriendsTabs[i];
				friendsTab.ButtonTargetContentView = UIFriends.get.uiFriendsContentViewParents[i];
				friendsTab.ButtonIconSprite = GOM.FindInChild<UI2DSprite>(friendsTab.Button, "ui_friends_tab_icon");
				friendsTab.ButtonIconActive = UIFriends.get.uiFriendsTabsIconSpriteActive[i];
				friendsTab.ButtonIconUnactive = UIFriends.get.uiFriendsTabsIconSpriteUnactive[i];
				friendsTab.ButtonPressedSprite = GOM.FindInChild<UI2DSprite>(friendsTab.Button, "ui_friends_tab_bg").GetComponent<UI2DSprite>();
				friendsTab.Iteration = i;
				if (i == 0) {
					friendsTab.Type = "need_help";
				} else if (i == 1) {
					friendsTab.Type = "need_help_2";
				} else if (i == 2) {
					friendsTab.Type = "followers";
				} else if (i == 3) {
					friendsTab.Type = "friends";
				}
				UIFriends.get.uiFriendsTabData.Add(friendsTab);
			}
			inited = true;
		}
    }
	
	public void Do_Clear () {
		if (inited) {
			inited = false;
		}
    }
}
