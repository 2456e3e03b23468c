using UnityEngine;
using Xunit;

/// <summary>
/// J13 (issue 18): the friends menu, a visit to a friend's farm, the neighbour's trade.
/// </summary>
public class FriendsTests : GameTest
{
	const string Menu = "UI Root/UIFriends/panel/";

	static string Item(int tab, string login)
	{
		return Menu + "uiFriendsContentViewParents_" + tab + "/uiFriendsContentPanels_" + tab + "/ui_friends_item_" + login;
	}

	[Fact]
	public void MenuListsTheServersUsersInTheirTabs()
	{
		Click("UI Root/UIFriends/ui_friends_button_open");

		Assert.Equal("My Farm", Label(Item(3, "Me") + "/ui_friends_user_name_label"));
		Assert.Equal("Anna's Orchard", Label(Item(3, "friend_anna") + "/ui_friends_user_name_label"));
		Assert.Equal("9", Label(Item(3, "friend_anna") + "/ui_friends_xp_label"));
		Assert.Equal("Bruno's Ranch", Label(Item(3, "friend_bruno") + "/ui_friends_user_name_label"));
		Assert.Equal("Connect", Label(Item(3, "Facebook") + "/ui_friends_user_name_label"));
		// The connect item follows the two farmers, below Bruno's, not on it.
		Assert.Equal(-440f, Find(Item(3, "friend_bruno")).transform.localPosition.y);
		Assert.Equal(-660f, Find(Item(3, "Facebook")).transform.localPosition.y);

		// Anna asks for help: the need-help tab lists her alone.
		Click(Menu + "uiFriendsTabs_0");
		Assert.Null(GameObject.Find(Menu + "uiFriendsContentViewParents_3"));
		Assert.Equal("Anna's Orchard", Label(Item(0, "friend_anna") + "/ui_friends_user_name_label"));
		Assert.Equal(1, Find(Menu + "uiFriendsContentViewParents_0/uiFriendsContentPanels_0").transform.childCount);
		NoErrors();
	}

	[Fact]
	public void VisitAFriendsFarmAndComeBack()
	{
		Click("UI Root/UIFriends/ui_friends_button_open");
		Click(Item(3, "friend_anna"));

		Assert.True(Until(() => UIUserMap.get.visible && BuildingHandler.get.BuildingsOnMap.ContainsKey("Barrel_0")));
		Assert.Equal("Anna's Orchard", Label("UI Root/UIUserMap/panel/ui_user_map_label"));
		Assert.False(BuildingHandler.get.BuildingsOnMap.ContainsKey("Order Board"));

		Click("UI Root/UIUserMap/panel/ui_user_map_button_home");
		Assert.True(Until(() => BuildingHandler.get.BuildingsOnMap.ContainsKey("Order Board")));
		Assert.False(UIUserMap.get.visible);
		Assert.False(BuildingHandler.get.BuildingsOnMap.ContainsKey("Barrel_0"));
		// Anna's growing corn leaves no reminder on the player's device.
		BGNotificationPooler.get.ActivateNotifications();
		Assert.Empty(LocalNotifications.Scheduled);
		NoErrors();
	}

	[Fact]
	public void AFriendsFieldTakesNoTapOrSeed()
	{
		int wheat = Count("7001");
		Click("UI Root/UIFriends/ui_friends_button_open");
		Click(Item(3, "friend_bruno"));
		Assert.True(Until(() => UIUserMap.get.visible && BuildingHandler.get.BuildingsOnMap.ContainsKey("Chicken_0")));

		// A tap on his field opens no seed menu, so no seed can be dragged onto it.
		Click("Field_0");
		Drag(GameObject.Find("UI Root/UICMField/panel/ui_context_menu_items/ITEM_[7001]"), Find("Field_0"));
		Frames(0.5f);

		Assert.False(UICMField.get.visible);
		Assert.Equal(wheat, Count("7001"));
		Assert.Equal(wheat, Farm.Item("7001"));
		Assert.Empty(Farm.Find("Field_0").inventory);
		NoErrors();
	}

	[Fact]
	public void NeighbourTradeTakesTheGoodsAndPaysThePrice()
	{
		CharacterNeighborData offer = NeighbourWaits(true);
		int items = Count(offer.InventoryID), gold = ResourceHandler.get.Gold, serverGold = Farm.gold;

		Click("UI Root/UICharacterNeighbor/panel/Button/Yes");

		Assert.True(Until(() => ResourceHandler.get.Gold == gold + offer.InventoryPriceGold));
		Assert.Equal(items - offer.InventoryCount, Count(offer.InventoryID));
		Assert.Equal(items - offer.InventoryCount, Farm.Item(offer.InventoryID));
		Assert.Equal(serverGold + offer.InventoryPriceGold, Farm.gold);
		Assert.True(Until(() => CharacterNeighborHandler.get.currentCharacterNeighbor == null), "the neighbour did not leave");
		NoErrors();
	}

	[Fact]
	public void YesWithoutTheGoodsShowsWhatIsMissing()
	{
		CharacterNeighborData offer = NeighbourWaits(false);
		int items = Count(offer.InventoryID), gold = ResourceHandler.get.Gold;

		Click("UI Root/UICharacterNeighbor/panel/Button/Yes");
		Frames(0.5f);

		Assert.True(UINotEnoughInventory.get.visible);
		Assert.Equal(items, Count(offer.InventoryID));
		Assert.Equal(gold, ResourceHandler.get.Gold);
		Assert.Equal(items, Farm.Item(offer.InventoryID));
		Assert.False(CharacterNeighborHandler.get.currentCharacterNeighbor.dealDone);
	}

	/// <summary>
	/// The game on the linked cloud farm (level 7, past the tutorial), where a neighbour comes and
	/// waits; the trade window is open on the neighbour's offer, set to wheat (the farm has 12): two,
	/// or two more than the farm has.
	/// </summary>
	CharacterNeighborData NeighbourWaits(bool enoughGoods)
	{
		BGFacebook.Instance.Login();
		Assert.True(Until(() => UIChooseFarm.get.visible));
		UIChooseFarm.get.ChooseCloudFarmConfirmed();
		Assert.True(Until(() => GameStarted && LevelHandler.get.Level == 7, 10f));

		// The neighbour walks in and out quickly.
		Time.timeScale = 10f;
		CharacterNeighborHandler.get.Character_Visit();
		CharacterNeighbor neighbour = CharacterNeighborHandler.get.currentCharacterNeighbor;
		Assert.True(Until(() => neighbour.characterState == "STAND"), "the neighbour did not arrive");
		Time.timeScale = 1f;
		neighbour.data.CharacterLocalMoveOutTime = 0.3f;
		neighbour.data.InventoryID = "7001";
		neighbour.data.InventoryCount = enoughGoods ? 2 : Count("7001") + 2;
		Click(neighbour.gameObject);
		Assert.True(UICharacterNeighbor.get.visible);
		Assert.Equal(neighbour.data.InventoryPriceGold.ToString(), Label("UI Root/UICharacterNeighbor/panel/uiLabelItemsCoast"));
		return neighbour.data;
	}
}
