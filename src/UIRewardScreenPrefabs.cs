using UnityEngine;

/// <summary>
/// What the scene and the prefabs of the fortune cube, the achievements list and the in-app store
/// hold and their code takes as given: the windows' parts under their panel, the parts that start
/// hidden and the buttons' messages. Each screen calls it once, when it is first set up; the
/// display's add buttons are wired by the start.
/// </summary>
public static class UIRewardScreenPrefabs
{
	/// <summary>
	/// The display's "+" buttons open the store on its rubies or its gold.
	/// </summary>
	public static void CoinButtons(UICoin coin)
	{
		Button(coin.uiRubyAddButtonOpen, UIInAppPurchase.get.gameObject, "UI_DoOpenRubyByUser", 0);
		Button(coin.uiGoldAddButtonOpen, UIInAppPurchase.get.gameObject, "UI_DoOpenGoldByUser", 0);
	}

	/// <summary>
	/// Six ruby packs and six gold packs ("ruby_pack_1".., "gold_pack_1"..), each carrying its price
	/// label (and the gold packs their amount); a pack's button sends BuyRubies / BuyGolds(1..6).
	/// </summary>
	public static void InAppPurchase(UIInAppPurchase store)
	{
		Under(store.panel, store.inAppRuby, store.inAppGold);

		for (int i = 0; i < 6; i++)
		{
			GameObject ruby = Pack(store, store.inAppRuby, "ruby_pack_" + (i + 1), "BuyRubies", i + 1);
			store.prices[i].transform.SetParent(ruby.transform, false);

			GameObject gold = Pack(store, store.inAppGold, "gold_pack_" + (i + 1), "BuyGolds", i + 1);
			store.prices[6 + i].transform.SetParent(gold.transform, false);
			store.goldAmounts[i].transform.SetParent(gold.transform, false);
		}
	}

	/// <summary>
	/// The unlock banner's name lies in the banner.
	/// </summary>
	public static void AchievementUnlocked(UIAchievementUnlocked banner)
	{
		Under(banner.panel, banner.achievementNameLabel.gameObject);
	}

	/// <summary>
	/// The purchase's result: its picture, amount and message lie in the popup.
	/// </summary>
	public static void InAppSuccess(UIInAppSuccess popup)
	{
		Under(popup.panel, popup.productSprite.gameObject, popup.productCount.gameObject, popup.messageLabel.gameObject);
	}

	/// <summary>
	/// The window (hidden until the cube is tapped) holds the stars, the reward, the boxes and the
	/// try button (BuyTry); the cube on the map opens the window when tapped. The box template has
	/// its collider and its button.
	/// </summary>
	public static void FortuneBox(UIFortuneBox fortune)
	{
		Under(fortune.panel, fortune.ui_send_button, fortune.rewardLabel.gameObject, fortune.fortuneBoxParent);
		Under(fortune.panel, fortune.starsObjects);
		foreach (UILabel label in fortune.starsLabels)
		{
			label.transform.SetParent(fortune.panel.transform, false);
		}
		fortune.panel.SetActive(false);

		// A box punches its scale on a press and calls entry 1 (which the code points at SelectItem).
		Param scale = new Param();
		scale.buttonsEvent = ButtonsItem.ButtonEvents.scale;
		scale.source_object = fortune.fortuneBoxItem;
		scale.target = new Vector3(0.9f, 0.9f, 1f);
		Param call = new Param();
		call.buttonsEvent = ButtonsItem.ButtonEvents.call_method;
		call.gameObjectNameCallMethod = string.Empty;
		fortune.fortuneBoxItem.transform.GetOrAddComponent<ButtonsHandler>().param = new Param[] { scale, call };
		fortune.fortuneBoxItem.transform.GetOrAddComponent<BoxCollider>();
		Button(fortune.ui_send_button, fortune.gameObject, "BuyTry", 0);
		Button(fortune.fortuneCube, fortune.gameObject, "UI_DoVisible", 0);
	}

	/// <summary>
	/// The row template: its claim button (UI_Claim_Reward, then a bounce) and the ruby reward start
	/// hidden, as do the shells; the list and its counters lie in the window.
	/// </summary>
	public static void Achievements(UIAchievements achievements)
	{
		Under(achievements.panel, achievements.achievementItemsParent, achievements.loadingProgressBar, achievements.ui_achievements_panel.gameObject,
			achievements.achvCompletedLabel.gameObject, achievements.achCompletedLabelStatic.gameObject, achievements.achvFarmScoreLabel.gameObject);
		Under(achievements.loadingProgressBar, achievements.loadingProgressBarTime.gameObject);
		achievements.panel.SetActive(false);

		Transform row = achievements.achievementItemPrefab.transform;
		foreach (string part in new string[] { "achievement_claim_reward", "achievement_item_label_ruby", "achievement_item_sprite_ruby", "shell_1", "shell_2", "shell_3" })
		{
			row.FindChild(part).gameObject.SetActive(false);
		}

		UIButtonSendParameters claim = new UIButtonSendParameters();
		claim.Event = UIButtonSendEvents.CALL_METHOD;
		UIButtonSendParameters bounce = new UIButtonSendParameters();
		bounce.Event = UIButtonSendEvents.SCALE_PINGPONG;
		bounce.SourceVector = Vector3.one;
		bounce.TargetVector = new Vector3(0.9f, 0.9f, 1f);
		Button(row.FindChild("achievement_claim_reward").gameObject, null, null, 0).parameters = new UIButtonSendParameters[] { claim, bounce };
	}

	private static GameObject Pack(UIInAppPurchase store, GameObject parent, string name, string method, int index)
	{
		GameObject pack = GOM.CreateObjectLocal(parent, Vector3.zero, Vector3.one, name);
		Button(pack, store.gameObject, method, index);
		return pack;
	}

	/// <summary>
	/// A button that sends the method (with the int value) to the target when it is released; its
	/// own collider gives its bounds (the blank one made for the field goes).
	/// </summary>
	private static UIButtonSend Button(GameObject button, GameObject target, string method, int value)
	{
		UIButtonSendParameters parameters = new UIButtonSendParameters();
		parameters.Event = UIButtonSendEvents.CALL_METHOD;
		parameters.TargetGameObject = target;
		parameters.CallMethod = method;
		parameters.ValueCallMethodInt = value;
		parameters.ValueCallMethodString = string.Empty;
		UIButtonSend buttonSend = button.transform.GetOrAddComponent<UIButtonSend>();
		buttonSend.parameters = new UIButtonSendParameters[] { parameters };
		if (buttonSend.box_collider != null && buttonSend.box_collider.gameObject != button)
		{
			Object.Destroy(buttonSend.box_collider.gameObject);
		}
		buttonSend.box_collider = button.transform.GetOrAddComponent<BoxCollider>();
		return buttonSend;
	}

	private static void Under(GameObject panel, params GameObject[] parts)
	{
		foreach (GameObject part in parts)
		{
			part.transform.SetParent(panel.transform, false);
		}
	}
}
