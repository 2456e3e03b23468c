/*
 * Builds and updates the friends menu's slot objects from the lists kept by UserHandler.
 * UI_Create_Items walks the player's own entry, then other users, then social friends or a connect
 * button, then followed players, calling UI_Create_Item for each. That call either moves and
 * refreshes a slot already registered for the login or takes a new one from the pool, and it
 * records need-help users so their extra slots in the need-help panel are built afterwards. Helper
 * slots are built from helperFriendsData, which UpdateNeedHelp fills before it triggers a rebuild.
 * Slots are keyed by login in three dictionaries, and avatar downloads run as coroutines that look
 * those dictionaries up again, so a slot must be registered before its download starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections .Generic;
using System.Linq ;

public class UIFriendsDataManager : MonoBehaviour {

	/// <summary>
	/// Users whose needHelp flag is set. It is emptied at the start of UI_Create_Items and refilled
	/// by UI_Create_Item as slots are built, then used to build the need-help panel.
	/// </summary>
	public List<UserType> needHelpFriendsData = new List<UserType>();

	/// <summary>
	/// Users shown in the helper panel. UpdateNeedHelp adds to it, at most one entry per login, and
	/// nothing here removes entries.
	/// </summary>
	public List<UserType> helperFriendsData = new List<UserType>();

	/// <summary>
	/// Supplies the uiItems dictionary checked by UI_Create_Item and the content panels that
	/// GetParentByType picks from.
	/// </summary>
	public UIFriends uiFriends ;

	/// <summary>
	/// Need-help panel slots keyed by login. This and helperFriendsItems stay null until
	/// UIFriendsInit.Do_Load creates them.
	/// </summary>
	public Dictionary<string, UIFriendsType> needHelpFriendsItems   ;
	public Dictionary<string, UIFriendsType> helperFriendsItems   ;

	/// <summary>
	/// Rebuilds or repositions every slot in a fixed order: own slot at 0, other users from 1,
	/// social friends (or the connect button) after them, then followed players.
	/// </summary>
	public void UI_Create_Items () {
		// Reset before any slot is built, because each UI_Create_Item call appends its user again
		// when needHelp is set. The need-help loop below must therefore run after every
		// UI_Create_Item call.
		needHelpFriendsData = new List<UserType>();
		UserType me;
		// Placeholder entry whose image name makes UI_Create_Item show the connect sprite and hide
		// the XP display. It is used only when not logged in.
		UserType connect = new UserType ("Facebook", string.Empty, true, "FRIEND_TYPE_FRIEND" , "ui_friends_menu_fb_connect", 0 );
		connect.name = "Connect";
		if (BGFacebook.Instance.isLoggedIn ()) {
			// When logged in, the own slot takes the social profile picture URL, which
			// UI_Create_Item then downloads; otherwise it shows the default avatar sprite.
			me = new UserType ("Me", string.Empty, true, "FRIEND_TYPE_FRIEND" , BGFacebook.Instance.pictureURL, LevelHandler.get.Level );
			me.name = BGFacebook.Instance.firstName;
		} else {
			me = new UserType ("Me", string.Empty, true, "FRIEND_TYPE_FRIEND" , "ui_friends_menu_friend_slot_default_avatar", LevelHandler.get.Level );
			me.name = "My Farm";
		}
		UI_Create_Item (me ,0);
		// Other users take slots 1 to usersData.Count. With 2 of them the first social entry lands
		// at index 3, so its y is -220 * 3 = -660.
		for (int i = 0; i < UserHandler.get.usersData.Count; i++)
		{
			UI_Create_Item(UserHandler.get.usersData[i] ,i + 1 );
		}
		if (BGFacebook.Instance.isLoggedIn ()) {
			// Social friends follow the other users.
			for (int i = 0; i < UserHandler.get.facebookUsers.Count; i++) {
				//удаление из списка последователей
				if (UserHandler.get.followingData.Exists (b => b.m_Login == UserHandler.get.facebookUsers [i].m_Login)) {
					UserHandler.get.followingData.Remove (UserHandler.get.followingData.Find (
                        b => b.m_Login == UserHandler.get.facebookUsers [i].m_Login));
				}
				// A slot already built as a follower is destroyed and unregistered. A slot's
				// parent panel is chosen only when it is created, so reusing it would leave the
				// friend in the follower panel.
				if (UIFriends.get.uiItems.ContainsKey (UserHandler.get.facebookUsers [i].m_Login)) {
					if (UIFriends.get.uiItems [UserHandler.get.facebookUsers [i].m_Login].UserType.m_Type == TypesData .FRIEND_TYPE_FOLLOWER ) {
						Destroy (UIFriends.get.uiItems [UserHandler.get.facebookUsers [i].m_Login].uiItemObject);
						UIFriends.get.uiItems.Remove (UserHandler.get.facebookUsers [i].m_Login);
					}
                }
				// Social friends continue the numbering after the other users, in facebookUsers
				// order, which UI_Sort_Items can set by experience.
				UI_Create_Item (UserHandler.get.facebookUsers [i], i + 1 + UserHandler.get.usersData.Count);
			}
		} else {
			UI_Create_Item (connect ,1 + UserHandler.get.usersData.Count);
		}
		// Followed players are indexed from 0 because new follower slots go into their own panel.
		// Entries that are also social friends were removed above.
		for (int i = 0; i < UserHandler.get.followingData.Count; i++)
		{
			UI_Create_Item (UserHandler.get.followingData[i] ,i );
		}
		for (int i  = 0; i < needHelpFriendsData.Count; i++) {
			UI_Create_Item_NeedHelp(needHelpFriendsData[i] , i);
		}
		// Helper slots come from helperFriendsData as UpdateNeedHelp left it.
		for (int i = 0; i < helperFriendsData.Count; i++) {
			UI_Create_Item_Helper(helperFriendsData[i] , i);
		}
	}

	public void UI_Sort_Items () {
		// Sorts by experience, highest first, and replaces the list. Slots move only on the next
		// UI_Create_Items, since positions come from list indices.
		UserHandler.get.facebookUsers = UserHandler.get.facebookUsers.OrderByDescending (c => c.GetExperience ) .ToList ();
	}

	/// <summary>
	/// Places one user's slot at y = -220 * iteration, with x fixed at 215, and fills in its name,
	/// XP and avatar. An existing slot for the login is moved and refreshed in place; otherwise a
	/// pooled object is created under the panel for the user's type and registered in
	/// uiFriends.uiItems. In both cases a user with needHelp is appended to needHelpFriendsData.
	/// </summary>
	public void UI_Create_Item (UserType userType , int iteration) {
		UIFriendsType uiType = null;
		GameObject uiItemObject = null;
		UI2DSprite uiItemWindowSprite = null;
		UI2DSprite uiItemAvatarSprite = null;
		UILabel uiItemXpLabel = null;
		UILabel uiItemName = null;
		GameObject needHelpObject = null;

		if (uiFriends.uiItems.ContainsKey (userType.GetLogin)) {
			uiType = uiFriends.uiItems[userType.GetLogin];
			uiItemObject = uiType.uiItemObject;
			uiItemObject.transform.localPosition = new Vector3(215, -220 * iteration , 0);
			needHelpObject = uiType.needHelpObject;
			uiItemWindowSprite = uiType.uiItemWindowSprite;
			uiItemAvatarSprite = uiType.uiItemAvatarSprite;
			uiItemXpLabel = uiType.uiItemXpLabel ;
			uiItemName =  uiType.uiItemName ;
			uiItemName.text = userType.name;
			uiItemXpLabel.text = userType.GetExperience.ToString ();
			needHelpObject.SetActive( userType.needHelp);

			// Zero experience hides the label; once the user has experience it shows again.
			if (userType.m_Experience == 0) {
				uiItemXpLabel.gameObject.SetActive( false );
			} else {
				uiItemXpLabel.gameObject.SetActive( true );
			}
			// The image string picks the avatar. Known sprite names are shown from local sprites,
			// any other non-empty value is downloaded as a URL, and an empty value leaves the
			// avatar unchanged. GetURLImage must not be null, since Equals is called on it.
			if (userType.GetURLImage.Equals( "ui_friends_menu_friend_slot_default_avatar")) {//default image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
			} else if(userType.GetURLImage.Equals( "ui_friends_menu_inventor_button")) {//ui_friends_menu_inventor_button image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
				uiItemAvatarSprite.sprite2D = GetAvatarSpriteByURL(userType.GetURLImage);
				uiItemAvatarSprite.material = GOM.MaterialBySpriteName(uiItemAvatarSprite.sprite2D, false ,false );
			} else if(userType.GetURLImage.Equals( "ui_friends_menu_fb_connect")) {//ui_friends_menu_fb_connect image
				// The connect entry shows its own sprite and hides both the XP icon and the XP
				// label.
				UI2DSprite ui_friends_avatar_sprite_connect = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_avatar_sprite_connect");
				UI2DSprite ui_friends_xp_sprite = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_xp_sprite");
				ui_friends_avatar_sprite_connect.gameObject.SetActive( true );
				ui_friends_xp_sprite.gameObject.SetActive( false);
				uiItemXpLabel.gameObject.SetActive( false );
			} else if(userType.GetURLImage.Equals( "ui_friends_menu_add_friend_button")) {//ui_friends_menu_add_friend_button image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
				uiItemAvatarSprite.sprite2D = GetAvatarSpriteByURL(userType.GetURLImage);
				uiItemAvatarSprite.material = GOM.MaterialBySpriteName(uiItemAvatarSprite.sprite2D, false ,false );
				UI2DSprite ui_friends_xp_sprite = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_xp_sprite");
				ui_friends_xp_sprite.gameObject.SetActive( false );
				uiItemXpLabel.gameObject.SetActive( false );
			} else if (!string.IsNullOrEmpty(userType.GetURLImage)) {
				// StartLoadingImage looks the slot up by login and m_Type as soon as it starts, so
				// m_Type must be a friend or follower type here.
				StartCoroutine(StartLoadingImage(userType.GetLogin, userType.GetURLImage, userType.m_Type));
			}

			if (userType.needHelp) {
				needHelpFriendsData.Add(userType);
			}

		} else {
			uiType = new UIFriendsType();
			// The parent is chosen from the user's type only here. Later calls for the same login
			// just move the slot within that parent.
			uiItemObject = GOM.InstantiatePoolObjectLocal(GetParentByType(userType.GetType) , new Vector3(215, -220 * iteration , 0) , Vector3.one, GameObjectHandler.get.uiFriendsItemName);
			uiItemWindowSprite = GOM.FindInChild<UI2DSprite>(uiItemObject, GameObjectHandler.get.uiFriendsItemWindowSpriteObjectName );
			uiItemAvatarSprite = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_avatar_sprite_default");
			uiItemXpLabel = GOM.FindInChild<UILabel>(uiItemObject, GameObjectHandler.get.uiFriendsItemXpLabelObjectName );
			uiItemName = GOM.FindInChild<UILabel>(uiItemObject, GameObjectHandler.get.uiFriendsItemUserNameLabelObjectName);
            // The pooled object must contain these named children. If the ui_friends_need_help
            // child is missing, FindChild returns null and reading gameObject throws.
            needHelpObject = uiItemObject.transform.FindChild ("ui_friends_need_help").gameObject;

            uiItemXpLabel.text = userType.GetExperience.ToString ();
			uiItemName.text = userType.name;
			needHelpObject.SetActive( userType.needHelp);

			uiType.needHelpObject = needHelpObject;
			uiType.UserType = userType;
			uiType.uiItemObject = uiItemObject;
			uiType.uiItemWindowSprite = uiItemWindowSprite;
			uiType.uiItemAvatarSprite = uiItemAvatarSprite;
			uiType.uiItemXpLabel = uiItemXpLabel;
			uiType.uiItemName = uiItemName;

			// Registered before the avatar download below starts, because StartLoadingImage reads
			// this entry immediately. A duplicate login never reaches this Add, since the
			// ContainsKey check above sends it to the refresh path.
			uiFriends.uiItems.Add(userType.GetLogin, uiType);

			if (userType.GetURLImage.Equals( "ui_friends_menu_friend_slot_default_avatar")) {//default image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
			} else if(userType.GetURLImage.Equals( "ui_friends_menu_inventor_button")) {//ui_friends_menu_inventor_button image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
				uiItemAvatarSprite.sprite2D = GetAvatarSpriteByURL(userType.GetURLImage);
				uiItemAvatarSprite.material = GOM.MaterialBySpriteName(uiItemAvatarSprite.sprite2D, false ,false );
			} else if(userType.GetURLImage.Equals( "ui_friends_menu_fb_connect")) {//ui_friends_menu_fb_connect image
				UI2DSprite ui_friends_avatar_sprite_connect = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_avatar_sprite_connect");
				UI2DSprite ui_friends_xp_sprite = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_xp_sprite");
				ui_friends_avatar_sprite_connect.gameObject.SetActive( true );
				ui_friends_xp_sprite.gameObject.SetActive( false);
				uiItemXpLabel.gameObject.SetActive( false );
			} else if(userType.GetURLImage.Equals( "ui_friends_menu_add_friend_button")) {//ui_friends_menu_add_friend_button image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
				uiItemAvatarSprite.sprite2D = GetAvatarSpriteByURL(userType.GetURLImage);
				uiItemAvatarSprite.material = GOM.MaterialBySpriteName(uiItemAvatarSprite.sprite2D, false ,false );
				UI2DSprite ui_friends_xp_sprite = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_xp_sprite");
				ui_friends_xp_sprite.gameObject.SetActive( false );
				uiItemXpLabel.gameObject.SetActive( false );
			} else if (!string.IsNullOrEmpty(userType.GetURLImage)) {
				StartCoroutine(StartLoadingImage(userType.GetLogin, userType.GetURLImage, userType.m_Type));
			}

			// Gives the slot a 150 by 150 hit area and a drag handler that keeps its own reference
			// to this UserType.
			BoxCollider boxCollider = uiItemObject.transform.GetOrAddComponent<BoxCollider>();
			boxCollider.size = new Vector3(150, 150, 3);
			UIFriendsDAD dragHandler = uiItemObject.transform.GetOrAddComponent<UIFriendsDAD> ();
			dragHandler.UI_DoInit ();
			dragHandler.userType = userType;

			if (userType.needHelp) {
				needHelpFriendsData.Add(userType);
			}
		}
	}

	/// <summary>
	/// Builds or moves the user's copy in the need-help panel (panel 0), keyed in
	/// needHelpFriendsItems. No download starts here. The avatar texture is copied from the user's
	/// slot in UIFriends.get.uiItems, which must already exist for that login.
	/// </summary>
	public void UI_Create_Item_NeedHelp (UserType userType , int iteration) {
		UIFriendsType uiType = null;
		GameObject uiItemObject = null;
		UI2DSprite uiItemWindowSprite = null;
		UI2DSprite uiItemAvatarSprite = null;
		UILabel uiItemXpLabel = null;
		UILabel uiItemName = null;
		GameObject needHelpObject = null;

		if (needHelpFriendsItems.ContainsKey (userType.GetLogin)) {
			uiType = needHelpFriendsItems[userType.GetLogin];
			uiItemObject = uiType.uiItemObject;
			uiItemObject.transform.localPosition = new Vector3(215, -220 * iteration , 0);
			needHelpObject = uiType.needHelpObject;
			uiItemWindowSprite = uiType.uiItemWindowSprite;
			uiItemAvatarSprite = uiType.uiItemAvatarSprite;
			uiItemXpLabel = uiType.uiItemXpLabel ;
			uiItemName =  uiType.uiItemName ;
			uiItemName.text = userType.name;
			uiItemXpLabel.text = userType.GetExperience.ToString ();
			needHelpObject.SetActive( userType.needHelp);

			if (userType.m_Experience == 0) {
				uiItemXpLabel.gameObject.SetActive( false );
			} else {
				uiItemXpLabel.gameObject.SetActive( true );
			}
			if (userType.GetURLImage.Equals( "ui_friends_menu_friend_slot_default_avatar")) {//default image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
			} else if (!string.IsNullOrEmpty(userType.GetURLImage)) {
				UITexture avatar = GOM.FindInChild<UITexture>(uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
				UITexture mainItemAvatar = GOM.FindInChild<UITexture>(UIFriends.get.uiItems[userType.m_Login].uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
				// The texture is copied when this runs; a download of the main item's picture still
				// running sets this slot too when it finishes.
				avatar.mainTexture = mainItemAvatar.mainTexture;
			} 
			
		} else {
			uiType = new UIFriendsType();
			uiItemObject = GOM.InstantiatePoolObjectLocal(GetParentByType("FRIEND_TYPE_NEED_HELP") , new Vector3(215, -220 * iteration , 0) , Vector3.one, GameObjectHandler.get.uiFriendsItemName);
			uiItemWindowSprite = GOM.FindInChild<UI2DSprite>(uiItemObject, GameObjectHandler.get.uiFriendsItemWindowSpriteObjectName );
			uiItemAvatarSprite = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_avatar_sprite_default");
			uiItemXpLabel = GOM.FindInChild<UILabel>(uiItemObject, GameObjectHandler.get.uiFriendsItemXpLabelObjectName );
			uiItemName = GOM.FindInChild<UILabel>(uiItemObject, GameObjectHandler.get.uiFriendsItemUserNameLabelObjectName);
			needHelpObject = uiItemObject.transform.FindChild ("ui_friends_need_help").gameObject;

			uiItemXpLabel.text = userType.GetExperience.ToString ();
			uiItemName.text = userType.name;
			needHelpObject.SetActive( userType.needHelp);

			uiType.needHelpObject = needHelpObject;
			uiType.UserType = userType;
			uiType.uiItemObject = uiItemObject;
			uiType.uiItemWindowSprite = uiItemWindowSprite;
			uiType.uiItemAvatarSprite = uiItemAvatarSprite;
			uiType.uiItemXpLabel = uiItemXpLabel;
			uiType.uiItemName = uiItemName;
			needHelpFriendsItems.Add(userType.GetLogin, uiType);

			if (userType.GetURLImage.Equals( "ui_friends_menu_friend_slot_default_avatar")) {//default image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
			} else if (!string.IsNullOrEmpty(userType.GetURLImage)) {
				UITexture avatar = GOM.FindInChild<UITexture>(uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
				UITexture mainItemAvatar = GOM.FindInChild<UITexture>(UIFriends.get.uiItems[userType.m_Login].uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
				avatar.mainTexture = mainItemAvatar.mainTexture;
			} 

			BoxCollider boxCollider = uiItemObject.transform.GetOrAddComponent<BoxCollider>();
			boxCollider.size = new Vector3(150, 150, 3);
			UIFriendsDAD dragHandler = uiItemObject.transform.GetOrAddComponent<UIFriendsDAD> ();
			dragHandler.UI_DoInit ();
			dragHandler.userType = userType;
		}
	}

	/// <summary>
	/// Works like UI_Create_Item_NeedHelp, but for the helper panel (panel 1) and
	/// helperFriendsItems, and it downloads the avatar itself. With the helper type,
	/// StartLoadingImage sets the texture only on this helper slot.
	/// </summary>
	public void UI_Create_Item_Helper (UserType userType , int iteration) {
		UIFriendsType uiType = null;
		GameObject uiItemObject = null;
		UI2DSprite uiItemWindowSprite = null;
		UI2DSprite uiItemAvatarSprite = null;
		UILabel uiItemXpLabel = null;
		UILabel uiItemName = null;
		GameObject needHelpObject = null;

		if (helperFriendsItems.ContainsKey (userType.GetLogin)) {
			uiType = helperFriendsItems[userType.GetLogin];
			uiItemObject = uiType.uiItemObject;
			uiItemObject.transform.localPosition = new Vector3(215, -220 * iteration , 0);
			needHelpObject = uiType.needHelpObject;
			uiItemWindowSprite = uiType.uiItemWindowSprite;
			uiItemAvatarSprite = uiType.uiItemAvatarSprite;
			uiItemXpLabel = uiType.uiItemXpLabel ;
			uiItemName =  uiType.uiItemName ;
			uiItemName.text = userType.name;
			uiItemXpLabel.text = userType.GetExperience.ToString ();
			needHelpObject.SetActive( userType.needHelp);

			if (userType.m_Experience == 0) {
				uiItemXpLabel.gameObject.SetActive( false );
			} else {
				uiItemXpLabel.gameObject.SetActive( true );
			}
			if (userType.GetURLImage.Equals( "ui_friends_menu_friend_slot_default_avatar")) {//default image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
			} else if (!string.IsNullOrEmpty(userType.GetURLImage)) {
				StartCoroutine(StartLoadingImage(userType.GetLogin, userType.GetURLImage, userType.m_Type));
			} 
			
		} else {
			uiType = new UIFriendsType();
			uiItemObject = GOM.InstantiatePoolObjectLocal(GetParentByType("FRIEND_TYPE_HELPER") , new Vector3(215, -220 * iteration , 0) , Vector3.one, GameObjectHandler.get.uiFriendsItemName);
			uiItemWindowSprite = GOM.FindInChild<UI2DSprite>(uiItemObject, GameObjectHandler.get.uiFriendsItemWindowSpriteObjectName );
			uiItemAvatarSprite = GOM.FindInChild<UI2DSprite>(uiItemObject, "ui_friends_avatar_sprite_default");
			uiItemXpLabel = GOM.FindInChild<UILabel>(uiItemObject, GameObjectHandler.get.uiFriendsItemXpLabelObjectName );
			uiItemName = GOM.FindInChild<UILabel>(uiItemObject, GameObjectHandler.get.uiFriendsItemUserNameLabelObjectName);
			needHelpObject = uiItemObject.transform.FindChild ("ui_friends_need_help").gameObject;

			uiItemXpLabel.text = userType.GetExperience.ToString ();
			uiItemName.text = userType.name;
			needHelpObject.SetActive( userType.needHelp);

			uiType.needHelpObject = needHelpObject;
			uiType.UserType = userType;
			uiType.uiItemObject = uiItemObject;
			uiType.uiItemWindowSprite = uiItemWindowSprite;
			uiType.uiItemAvatarSprite = uiItemAvatarSprite;
			uiType.uiItemXpLabel = uiItemXpLabel;
			uiType.uiItemName = uiItemName;
			// Added before the download starts, since StartLoadingImage looks up
			// helperFriendsItems right away for the helper type.
			helperFriendsItems.Add(userType.GetLogin, uiType);

			if (userType.GetURLImage.Equals( "ui_friends_menu_friend_slot_default_avatar")) {//default image
				uiItemAvatarSprite.gameObject.SetActive( true );// avatar
			} else if (!string.IsNullOrEmpty(userType.GetURLImage)) {
				StartCoroutine(StartLoadingImage(userType.GetLogin, userType.GetURLImage, userType.m_Type));
			} 

			BoxCollider boxCollider = uiItemObject.transform.GetOrAddComponent<BoxCollider>();
			boxCollider.size = new Vector3(150, 150, 3);
			UIFriendsDAD dragHandler = uiItemObject.transform.GetOrAddComponent<UIFriendsDAD> ();
			dragHandler.UI_DoInit ();
			dragHandler.userType = userType;
		}
	}

	/// <summary>
	/// Applies a new need-help list and helper list, then rebuilds everything. IDs holds logins:
	/// each social friend (only when logged in) and each followed player gets needHelp set exactly
	/// when its login is listed. Need-help slots for unlisted logins are destroyed, and helpers are
	/// merged into helperFriendsData. The flags must be set before UI_Create_Items, which reads
	/// them to decide the need-help slots.
	/// </summary>
	public void UpdateNeedHelp( List<string> IDs , List<UserType> helpers) {
		if (BGFacebook.Instance.isLoggedIn ()) {
			for (int i = 0; i < UserHandler.get.facebookUsers.Count; i++) {
				if (IDs.Count > 0 && IDs.Contains (UserHandler.get.facebookUsers [i].m_Login )) {
					UserHandler.get.facebookUsers [i].needHelp = true;
				} else {
					UserHandler.get.facebookUsers [i].needHelp = false;
				}
			}
		}
		for (int i = 0; i < UserHandler.get.followingData.Count; i++) {
			if (IDs.Count > 0 && IDs.Contains ( UserHandler.get.followingData [i].m_Login )) {
				UserHandler.get.followingData [i].needHelp = true;
			} else {
				UserHandler.get.followingData [i].needHelp = false;
			}
		}

		// Iterates over a copy so entries can be removed from the dictionary inside the loop. With
		// an empty IDs list every need-help slot is removed.
		foreach (var item in needHelpFriendsItems.ToList ()) {
			if ( IDs.Count == 0  || !IDs.Contains ( item.Value.UserType.m_Login )) {
				Destroy (item.Value.uiItemObject);
				needHelpFriendsItems.Remove(item.Value.UserType.m_Login);
			}
		}
		
		for (int i = 0; i < helpers.Count; i++) {
			// A helper whose login is already present is not added again, so the first entry for a
			// login is the one kept.
			if (helperFriendsData.Count == 0  ||  !helperFriendsData.Exists (b => b.m_Login ==  helpers [i].m_Login )) {
				helperFriendsData.Add(helpers[i]);
			}
			// The matching social friend's name and picture are written onto helpers[i] after it
			// is added. Because the stored entry is that same object, a newly added helper shows
			// them, while an earlier entry for the same login is not updated.
			if (UserHandler.get.facebookUsers != null &&  UserHandler.get.facebookUsers.Count > 0)
			{
				if (UserHandler.get.facebookUsers.Exists(b => b.m_Login == helpers[i].m_Login))
				{
					helpers[i].name = UserHandler.get.facebookUsers.Find(b =>
						b.m_Login == helpers[i].m_Login).name;
					helpers[i].m_URLImage = UserHandler.get.facebookUsers.Find(b => b.m_Login == helpers[i].m_Login).m_URLImage;
				}
			}
		}
		UI_Create_Items ();
	}

	/// <summary>
	/// Downloads an avatar for friendID and sets it on the slot found by type: friend and follower
	/// types use UIFriends.get.uiItems, and the helper type uses helperFriendsItems. Any other type
	/// leaves uiType null and the lookup below fails. A login missing from the chosen dictionary
	/// throws before the download begins.
	/// </summary>
	IEnumerator StartLoadingImage ( string friendID, string url, string type ) {
		UIFriendsType uiType = null;
		if (type == TypesData.FRIEND_TYPE_FRIEND || type == TypesData.FRIEND_TYPE_FOLLOWER) {
			uiType = UIFriends.get.uiItems[friendID];
		} else if (type == TypesData.FRIEND_TYPE_HELPER) {
			uiType = helperFriendsItems[friendID];
        }

        UITexture uiItemAvatarSprite = GOM.FindInChild<UITexture>(uiType.uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName);
		WWW www = new WWW( url );
		// The texture is set after the download finishes, on the avatar found before it started
		// (unless that item was destroyed meanwhile), and on the friend's need-help slot.
		yield return www;
		if (uiItemAvatarSprite != null) {
			uiItemAvatarSprite.mainTexture = www.texture;
		}
		// Non-helper downloads also fill the matching need-help slot if it exists by then, which
		// covers the copy made by UI_Create_Item_NeedHelp.
		if (type != TypesData.FRIEND_TYPE_HELPER && needHelpFriendsItems.ContainsKey (friendID)) {
			GOM.FindInChild<UITexture>(needHelpFriendsItems[friendID].uiItemObject, GameObjectHandler.get.uiFriendsItemAvatarSpriteObjectName).mainTexture = www.texture;
		}
		// Releases the download after its texture has been assigned.
		www.Dispose ();
	}

	/// <summary>
	/// Maps a type string to one of four content panels by index: need-help 0, helper 1, follower
	/// 2, friend 3. Any other string returns null.
	/// </summary>
	public GameObject GetParentByType (string type ) {
		GameObject parent = null;
		if (type == "FRIEND_TYPE_NEED_HELP") {
			parent = uiFriends.uiFriendsContentPanels [0];
		} else if (type == "FRIEND_TYPE_HELPER") {
			parent = uiFriends.uiFriendsContentPanels [1];
		} else if (type == "FRIEND_TYPE_FOLLOWER") {
			parent = uiFriends.uiFriendsContentPanels [2];
		} else if (type == "FRIEND_TYPE_FRIEND") {
			parent = uiFriends.uiFriendsContentPanels [3];

		}

		return parent;
	}

	/// <summary>
	/// Looks the name up as a sprite in ObjectPoolHandler. It is used for the local button images,
	/// not for downloaded pictures.
	/// </summary>
	public Sprite GetAvatarSpriteByURL ( string avatartURL) {
		return ObjectPoolHandler.get.GetSprite(avatartURL);
	}

	public Sprite GetWindowSpriteByType (string userType) {
		return new Sprite ();
	}

	public string GetUserNameByID (string userID) {
		return string.Empty;
	}

	/// <summary>
	/// Destroys and unregisters the slot of every current social friend. Each one must have a slot
	/// in UIFriends.get.uiItems, or the indexer throws. The facebookUsers list itself is left
	/// unchanged.
	/// </summary>
	public void ClearFacebookFriends()
	{
		for (int i = 0; i < UserHandler.get.facebookUsers.Count; i++) {
			Destroy (UIFriends.get.uiItems [UserHandler.get.facebookUsers [i].m_Login].uiItemObject);
			UIFriends.get.uiItems.Remove (UserHandler.get.facebookUsers [i].m_Login);
		}
	}

	/// <summary>
	/// Swaps the UserType stored in an existing slot record and does nothing for unknown logins.
	/// The slot's labels, its panel and the drag handler's own reference stay as they are.
	/// </summary>
	public void FriendsTypeChange(string userLogin, UserType userType)
	{
		if (uiFriends.uiItems.ContainsKey(userLogin))
		{
			UIFriendsType target = uiFriends.uiItems[userLogin];
			target.UserType = userType;
		}
	}

}
