using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the scene and the screens' prefabs hold and their code takes as given: the windows' parts
/// under their panel (closed at the start), the parts that start hidden and the buttons' messages
/// (a UIButtonSend, or a ButtonsHandler whose entry 1 the code points at a slot). The order board,
/// the roadside shop, the newspaper, the fortune cube, the achievements and the in-app store call
/// theirs once, when first set up; the start wires the display's add buttons and the screens that
/// do not make their own buttons (Initialization) once the screens are registered.
/// </summary>
public static class UIScreenPrefabs
{
	/// <summary>
	/// The buttons that Initialization wires take a collider of their own of this size.
	/// </summary>
	private static readonly Vector3 menuButton = new Vector3(150, 150, 1);

	#region The start

	/// <summary>
	/// The settings, the play-services prompt, the farm name, the choice of a saved farm, its
	/// confirmation and the neighbour's trade.
	/// </summary>
	public static void Initialization()
	{
		Settings_Init(Singleton<UISettings>.Instance);
		GoogleConnect_Init(UIGoogleConnect.get);
		FarmName_Init(UIFarmName.get);
		ChooseFarm_Init(UIChooseFarm.get);
		ConfirmFarm_Init(UIConfirmFarm.get);
		CharacterNeighbor_Init(UICharacterNeighbor.get);
	}

	/// <summary>
	/// The display's "+" buttons open the store on its rubies or its gold.
	/// </summary>
	public static void CoinButtons(UICoin coin)
	{
		Collider(Button(coin.uiRubyAddButtonOpen, UIInAppPurchase.get.gameObject, "UI_DoOpenRubyByUser"));
		Collider(Button(coin.uiGoldAddButtonOpen, UIInAppPurchase.get.gameObject, "UI_DoOpenGoldByUser"));
	}

	/// <summary>
	/// Settings: the open button stays on the display; the music and sound buttons hold the marks
	/// that show whether they are on (settingsMusicButton, settingsSoundButton); the play-services
	/// and social buttons are the ones the menu colours.
	/// </summary>
	private static void Settings_Init(UISettings ui)
	{
		Button(ui.uiSettingsButtonOpen, ui.gameObject, "UI_OpenClose", 0, menuButton);
		Under(ui.panel, ui.settingsHeaderLabel, ui.settingsMainWindow, ui.settingsLanguageWindow, ui.settingsAboutWindow);
		Under(ui.settingsLanguageWindow.gameObject, ui.settingsLanguageWindowItemsParent);
		ui.settingsLanguageWindow.gameObject.SetActive(false);
		ui.settingsAboutWindow.gameObject.SetActive(false);
		ui.settingsHeaderLabel.text = "Settings";

		GameObject window = ui.settingsMainWindow.gameObject;
		Under(Button(Child(window, "music_button"), ui.gameObject, "MusicButton", 0, menuButton).gameObject, ui.settingsMusicButton);
		Under(Button(Child(window, "sound_button"), ui.gameObject, "SoundButton", 0, menuButton).gameObject, ui.settingsSoundButton);

		// The two references to each account button are one object.
		Object.Destroy(ui.settingsGoogleButton.gameObject);
		Object.Destroy(ui.settingsFacebookButton.gameObject);
		ui.settingsGoogleButton = ui.googlePlusButton.transform;
		ui.settingsFacebookButton = ui.faceBookButton.transform;
		Under(window, ui.googlePlusButton, ui.faceBookButton, ui.settingsFarmNameButton, ui.settingsLanguageButton, ui.settingsAboutButton, ui.settingsForumButton, ui.settingsFaqButton, ui.settingsAdvSettingsButton);
		Button(ui.googlePlusButton, ui.gameObject, "GooglePlusButton", 0, menuButton).transform.FindChild("button_label").GetComponent<UILabel>().text = "Google Play";
		Button(ui.faceBookButton, ui.gameObject, "FacebookButton", 0, menuButton).transform.FindChild("button_label").GetComponent<UILabel>().text = "Facebook";
		Button(ui.settingsFarmNameButton.gameObject, ui.gameObject, "FarmNameButton", 0, menuButton);
		Button(ui.settingsLanguageButton.gameObject, ui.gameObject, "LanguageButton", 0, menuButton);
		Button(ui.settingsAboutButton.gameObject, ui.gameObject, "AboutButton", 0, menuButton);
		Button(ui.settingsForumButton.gameObject, ui.gameObject, "ForumButton", 0, menuButton);
		Button(ui.settingsFaqButton.gameObject, ui.gameObject, "FaqButton", 0, menuButton);
		Button(ui.settingsAdvSettingsButton.gameObject, ui.gameObject, "AdvSettingsButton", 0, menuButton);
		Button(Child(ui.panel, "close_button"), ui.gameObject, "CloseButton", 0, menuButton);

		ui.UI_ToogleIcons();
		ui.panel.SetActive(false);
	}

	private static void GoogleConnect_Init(UIGoogleConnect ui)
	{
		Button(Child(ui.panel, "connect_button"), ui.gameObject, "ConnectButton", 0, menuButton);
		Button(Child(ui.panel, "not_now_button"), ui.gameObject, "NotNowButton", 0, menuButton);
		Button(Child(ui.panel, "close_button"), ui.gameObject, "CloseButton", 0, menuButton);
		ui.panel.SetActive(false);
	}

	/// <summary>
	/// Farm name: the field is the dialog's input (its UIInput takes the typed name).
	/// </summary>
	private static void FarmName_Init(UIFarmName ui)
	{
		Object.Destroy(ui.inputLabel.gameObject);
		ui.inputLabel = ui.farmNameField.gameObject.GetComponent<UIInput>();
		Under(ui.panel, ui.farmNameField);
		Button(Child(ui.panel, "send_button"), ui.gameObject, "UI_Button_Send", 0, menuButton);
		ui.panel.SetActive(false);
	}

	private static void ChooseFarm_Init(UIChooseFarm ui)
	{
		Under(ui.panel, ui.mainPanel, ui.infoPanel, ui.infoButton, ui.backButton);
		Under(ui.mainPanel, ui.currentFarmName, ui.currentFarmLevel, ui.currentFarmExp, ui.cloudFarmName, ui.cloudFarmLevel, ui.cloudFarmExp);
		Button(Child(ui.mainPanel, "current_farm_button"), ui.gameObject, "ChooseCurrentFarm", 0, menuButton);
		Button(Child(ui.mainPanel, "cloud_farm_button"), ui.gameObject, "ChooseCloudFarm", 0, menuButton);
		Button(ui.infoButton, ui.gameObject, "UI_Info", 0, menuButton);
		Button(ui.backButton, ui.gameObject, "UI_Main", 0, menuButton);
		ui.panel.SetActive(false);
	}

	/// <summary>
	/// Confirmation: the input shows what is typed in its label.
	/// </summary>
	private static void ConfirmFarm_Init(UIConfirmFarm ui)
	{
		ui.inputLabel.label = ui.inputLabel.gameObject.GetComponent<UILabel>();
		Under(ui.panel, ui.inputLabel);
		Button(Child(ui.panel, "send_button"), ui.gameObject, "UI_Button_Send", 0, menuButton);
		Button(Child(ui.panel, "close_button"), ui.gameObject, "UI_DoHide", 0, menuButton);
		ui.panel.SetActive(false);
	}

	/// <summary>
	/// The neighbour's trade: the offer's labels and pictures, the character, and Button/Yes, No, Wait.
	/// </summary>
	private static void CharacterNeighbor_Init(UICharacterNeighbor ui)
	{
		Under(ui.panel, ui.uiLabelItemsCount, ui.uiLabelItemsCoast, ui.uiLabelItemsHas, ui.uiSpriteGold, ui.uiSpriteItemCenter, ui.uiSpriteItemBottom, ui.characterParent);
		Under(ui.characterParent, ui.characterObject);
		GameObject buttons = Child(ui.panel, "Button");
		Button(Child(buttons, "Yes"), ui.gameObject, "UI_DoYes", 0, menuButton);
		Button(Child(buttons, "No"), ui.gameObject, "UI_DoNo", 0, menuButton);
		Button(Child(buttons, "Wait"), ui.gameObject, "UI_DoWait", 0, menuButton);
		ui.panel.SetActive(false);
	}

	#endregion

	#region Rewards

	/// <summary>
	/// Six ruby packs and six gold packs ("ruby_pack_1".., "gold_pack_1"..), each carrying its price
	/// label (and the gold packs their amount); a pack's button sends BuyRubies / BuyGolds(1..6).
	/// </summary>
	public static void InAppPurchase(UIInAppPurchase store)
	{
		Under(store.panel, store.inAppRuby, store.inAppGold);

		for (int i = 0; i < 6; i++)
		{
			Under(Pack(store, store.inAppRuby, "ruby_pack_" + (i + 1), "BuyRubies", i + 1), store.prices[i]);
			Under(Pack(store, store.inAppGold, "gold_pack_" + (i + 1), "BuyGolds", i + 1), store.prices[6 + i], store.goldAmounts[i]);
		}
	}

	/// <summary>
	/// The unlock banner's name lies in the banner.
	/// </summary>
	public static void AchievementUnlocked(UIAchievementUnlocked banner)
	{
		Under(banner.panel, banner.achievementNameLabel);
	}

	/// <summary>
	/// The purchase's result: its picture, amount and message lie in the popup.
	/// </summary>
	public static void InAppSuccess(UIInAppSuccess popup)
	{
		Under(popup.panel, popup.productSprite, popup.productCount, popup.messageLabel);
	}

	/// <summary>
	/// The window (hidden until the cube is tapped) holds the stars, the reward, the boxes and the
	/// try button (BuyTry); the cube on the map opens the window when tapped. The box template has
	/// its collider and its button.
	/// </summary>
	public static void FortuneBox(UIFortuneBox fortune)
	{
		Under(fortune.panel, fortune.ui_send_button, fortune.rewardLabel, fortune.fortuneBoxParent);
		Under(fortune.panel, fortune.starsObjects);
		Under(fortune.panel, fortune.starsLabels);
		fortune.panel.SetActive(false);

		// A box punches its scale on a press and calls entry 1 (which the code points at SelectItem).
		Buttons(fortune.fortuneBoxItem, null, null);
		fortune.fortuneBoxItem.transform.GetOrAddComponent<BoxCollider>();
		Collider(Button(fortune.ui_send_button, fortune.gameObject, "BuyTry"));
		Collider(Button(fortune.fortuneCube, fortune.gameObject, "UI_DoVisible"));
	}

	/// <summary>
	/// The row template: its claim button (UI_Claim_Reward, then a bounce) and the ruby reward start
	/// hidden, as do the shells; the list and its counters lie in the window.
	/// </summary>
	public static void Achievements(UIAchievements achievements)
	{
		Under(achievements.panel, achievements.achievementItemsParent, achievements.loadingProgressBar, achievements.ui_achievements_panel,
			achievements.achvCompletedLabel, achievements.achCompletedLabelStatic, achievements.achvFarmScoreLabel);
		Under(achievements.loadingProgressBar, achievements.loadingProgressBarTime);
		achievements.panel.SetActive(false);

		Transform row = achievements.achievementItemPrefab.transform;
		foreach (string part in new string[] { "achievement_claim_reward", "achievement_item_label_ruby", "achievement_item_sprite_ruby", "shell_1", "shell_2", "shell_3" })
		{
			row.FindChild(part).gameObject.SetActive(false);
		}

		UIButtonSend claim = Button(row.FindChild("achievement_claim_reward").gameObject, null, null);
		Collider(claim);
		UIButtonSendParameters bounce = new UIButtonSendParameters();
		bounce.Event = UIButtonSendEvents.SCALE_PINGPONG;
		bounce.SourceVector = Vector3.one;
		bounce.TargetVector = new Vector3(0.9f, 0.9f, 1f);
		claim.parameters = new UIButtonSendParameters[] { claim.parameters[0], bounce };
	}

	private static GameObject Pack(UIInAppPurchase store, GameObject parent, string name, string method, int index)
	{
		GameObject pack = GOM.CreateObjectLocal(parent, Vector3.zero, Vector3.one, name);
		Collider(Button(pack, store.gameObject, method, index));
		return pack;
	}

	#endregion

	#region Orders, roadside shop, newspaper

	public static void Orders(UIOrders orders)
	{
		Under(orders.panel, orders.ui_send_button, orders.speedUpButton, orders.waitLabel, orders.orderPanelTable, orders.orderPanelSecondTable,
			orders.orderPanelOrderBackground, orders.orderXpCoastSelectedItem, orders.orderGoldCoastSelectedItem,
			orders.orderRemovedTimeLabel, orders.endPointOrderName, orders.goldenOrderTimeLabel,
			orders.orderDailyCoastSelectedItemLabel, orders.orderDailyCoastSelectedItemSprite,
			orders.orderCoastOnTableParent, orders.orderRemoveTimeOnTableParent);

		Button(orders.ui_send_button, orders.gameObject, "Send");
		Button(Child(orders.panel, "Trash"), orders.gameObject, "RemoveItem");
		Buttons(orders.speedUpButton, orders.gameObject, "UI_Button_SpeedUp");
		Buttons(orders.orderItemPrefab, null, null);
		Buttons(orders.orderItemGoldenPrefab, null, null);
		Buttons(orders.orderRemovedItemPrefab, null, null);
	}

	public static void RoadsideShop(UIRoadsideShop shop)
	{
		Under(shop.panel, shop.itemsParent, shop.uiButtonClose, shop.headerLabel, shop.leftFriendObject, shop.rightFriendObject,
			shop.edit_sale_parent);
		Under(shop.edit_sale_parent, shop.edit_sale_header_label, shop.edit_sale_item_sprite, shop.edit_sale_item_count,
			shop.edit_sale_items_price, shop.edit_sale_advertise, shop.edit_sale_time,
			shop.edit_sale_check_sprite, shop.edit_sale_speed_up_ruby_price_label,
			shop.edit_sale_button_put_on_sale_label, shop.edit_sale_delete_ruby_price_label,
			shop.edit_sale_button_ad, shop.edit_sale_button_put_on_sale, shop.edit_sale_button_delete, shop.edit_sale_ruby_cost_go);
		shop.edit_sale_parent.SetActive(false);

		// A slot card shows only the part of its state (the code turns it on).
		foreach (string card in new string[] { "rss_item", "rss_item_smartphone" })
		{
			Transform item = ObjectPoolHandler.get.GetPrefab(card).transform;
			foreach (string part in new string[] { "item_add_slot", "item_sold_user", "item_lock", "item_sale", "item_sold", "item_unlock_at",
				"body_container_left_gray", "body_container_right_gray", "item_label_sale", "item_sale/item_sale_advertise" })
			{
				item.FindChild(part).gameObject.SetActive(false);
			}
		}

		Button(shop.uiButtonClose, shop.gameObject, "UI_DoHide");
		Button(shop.leftFriendObject, shop.gameObject, "UI_GoToFriendWithIndex");
		Button(shop.rightFriendObject, shop.gameObject, "UI_GoToFriendWithIndex");
		Button(shop.edit_sale_button_ad, shop.gameObject, "UI_EditSale_Advertise_SpeedUp");
		Button(shop.edit_sale_button_put_on_sale, shop.gameObject, "UI_EditSale_PutOnSale");
		Buttons(shop.edit_sale_button_delete, shop.gameObject, "UI_EditSale_Delete");
	}

	/// <summary>
	/// The newspaper's pages lie in its scroll view; its open button stays on the display. The
	/// scene keeps its lists (empty until the first load).
	/// </summary>
	public static void Newspaper(UIGiftCards newspaper)
	{
		Under(newspaper.panel, newspaper.scrollView, newspaper.uiButtonLeft, newspaper.uiButtonRight, newspaper.uiButtonClose);
		Under(newspaper.scrollView.gameObject, newspaper.paperItemsParent);
		newspaper.panel.SetActive(false);
		newspaper.newspaperData = new List<NewspaperTypeData>();
		newspaper.newspaperItems = new List<RoadSideTypeData>();

		Button(newspaper.uiButtonLeft, newspaper.gameObject, "ChangePageLeft");
		Button(newspaper.uiButtonRight, newspaper.gameObject, "ChangePageRight");
		Button(newspaper.uiButtonClose, newspaper.gameObject, "UI_DoHide");

		GameObject open = GOM.CreateObjectLocal(newspaper.gameObject, new Vector3(-560, -280, 0), Vector3.one, "ui_newspaper_button_open");
		open.AddComponent<UILabel>().text = "Newspaper";
		Button(open, newspaper.gameObject, "UI_DoVisible");
	}

	#endregion

	/// <summary>
	/// Makes the object a button that sends the method (with the int value) to the target when it
	/// is released. Given a collider size, the button's own collider of that size gives its bounds
	/// (the blank one made for the field goes); otherwise the field's collider stays.
	/// </summary>
	public static UIButtonSend Button(GameObject button, GameObject target, string method, int value = 0, Vector3 collider = default(Vector3))
	{
		UIButtonSendParameters parameters = new UIButtonSendParameters();
		parameters.Event = UIButtonSendEvents.CALL_METHOD;
		parameters.TargetGameObject = target;
		parameters.CallMethod = method;
		parameters.ValueCallMethodInt = value;
		UIButtonSend buttonSend = button.transform.GetOrAddComponent<UIButtonSend>();
		buttonSend.parameters = new UIButtonSendParameters[] { parameters };
		if (collider != Vector3.zero)
		{
			Collider(buttonSend).size = collider;
		}
		return buttonSend;
	}

	/// <summary>
	/// The button's own collider gives its bounds (the blank one made for the field goes).
	/// </summary>
	private static BoxCollider Collider(UIButtonSend buttonSend)
	{
		if (buttonSend.box_collider != null && buttonSend.box_collider.gameObject != buttonSend.gameObject)
		{
			Object.Destroy(buttonSend.box_collider.gameObject);
		}
		return buttonSend.box_collider = buttonSend.transform.GetOrAddComponent<BoxCollider>();
	}

	/// <summary>
	/// A ButtonsHandler that punches the button's scale on a press and calls the method on the
	/// release (entry 1, which the code may point at another target, method or value).
	/// </summary>
	private static void Buttons(GameObject button, GameObject target, string method)
	{
		Param scale = new Param();
		scale.buttonsEvent = ButtonsItem.ButtonEvents.scale;
		scale.source_object = button;
		scale.target = new Vector3(0.9f, 0.9f, 1f);

		Param call = new Param();
		call.buttonsEvent = ButtonsItem.ButtonEvents.call_method;
		call.gameObjectNameCallMethod = string.Empty;
		call.target_object = target;
		call.nameCallMethod = method;

		button.transform.GetOrAddComponent<ButtonsHandler>().param = new Param[] { scale, call };
	}

	/// <summary>
	/// The prefab's child of that name.
	/// </summary>
	private static GameObject Child(GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject;
	}

	/// <summary>
	/// Puts the parts (GameObjects or components) under the parent, as the scene holds them, so
	/// that they show and hide with it.
	/// </summary>
	public static void Under(GameObject parent, params Object[] parts)
	{
		foreach (Object part in parts)
		{
			Transform child = part is Component ? ((Component)part).transform : ((GameObject)part).transform;
			child.SetParent(parent.transform, false);
		}
	}
}
