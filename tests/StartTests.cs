using UnityEngine;
using Xunit;

// J1: the start behind the loading screen, the level and coin display, the back key.
public class StartTests : GameTest
{
	[Fact]
	public void StartShowsTheFarmsValuesAndHidesTheLoadingScreen()
	{
		// A returning player: the start reads the stored log-in's farm from the server.
		Farm.level = 3;
		Farm.xp = 5;
		Farm.gold = 123;
		Farm.rubies = 7;
		Restart();

		UILoadingScreen loading = UILoadingScreen.get;
		Assert.False(loading.panel.activeInHierarchy);
		Assert.False(loading.loadScreenHint.gameObject.activeInHierarchy);
		Assert.Equal(1f, loading.loadScreenBar.fillAmount, 3);
		Assert.Equal("3", Label("UI Root/UILevel/uiLevelLabel"));
		Assert.True(Until(() => Label("UI Root/UILevel/uiExpirienceLabel") == "5 / " + LevelHandler.get.ExperienceLevelTable[3]));
		Assert.Equal("123", Label("UI Root/UICoin/GoldLabel"));
		Assert.Equal("7", Label("UI Root/UICoin/RubyLabel"));
		NoErrors();
	}

	[Fact]
	public void ExperiencePastTheTableRaisesTheLevel()
	{
		int[] table = LevelHandler.get.ExperienceLevelTable;
		int carrots = Count("7004"), pickaxes = Count("7301");
		const string Gifts = "UI Root/UINewLevel/panel/ui_new_level_gifts/ui_new_level_gift_";

		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, table[1] + 1, Find("Field_0").transform.position);
		Assert.True(Until(() => LevelHandler.get.Level == 2));

		Assert.Equal(1, LevelHandler.get.Experience);
		Assert.True(UINewLevel.get.visible);
		Assert.True(Until(() => Label("UI Root/UILevel/uiExpirienceLabel") == "1 / " + table[2]));
		Assert.Equal("2", Label("UI Root/UILevel/uiLevelLabel"));
		// Level 2's gifts (level_gifts.xml) reach the coins and show in the window with their counts.
		Assert.Equal("270", Label("UI Root/UICoin/GoldLabel"));
		Assert.Equal("26", Label("UI Root/UICoin/RubyLabel"));
		Assert.Equal("20", Label(Gifts + "gold/ui_new_level_gift_count_label"));
		Assert.Equal("preview_icon_coin_ruby", Find(Gifts + "ruby").GetComponent<UI2DSprite>().sprite2D.name);

		// Two levels at once: each level's gifts, goods to the barn and silo, the bench to the store.
		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, table[2] + table[3] - 1, Find("Field_0").transform.position);
		Assert.True(Until(() => LevelHandler.get.Level == 4));
		Assert.Equal(carrots + 3, Count("7004"));
		Assert.Equal(pickaxes + 2, Count("7301"));
		Assert.Equal(1, BuildingHandler.get.data.DeletedDecorBuildingCountByID("6001"));
		Assert.Equal("1", Label(Gifts + "6001/ui_new_level_gift_count_label"));
		NoErrors();
	}

	[Fact]
	public void BackKeyHidesTheTopWindowThenAsksAndQuits()
	{
		// A crop under way, so that closing leaves a reminder.
		Click("Field_0");
		Drag(Find("UI Root/UICMField/panel/ui_context_menu_items/ITEM_[7001]"), Find("Field_0"));

		Click("UI Root/UIStore/ui_store_button_open");
		Assert.True(UIStore.get.visible);
		Input.TapKey(KeyCode.Escape);
		Frames(0.1f);
		Assert.False(UIStore.get.visible);
		Assert.False(UIExitGameHandler.get.visible);

		Input.TapKey(KeyCode.Escape);
		Frames(0.1f);
		Assert.True(UIExitGameHandler.get.visible);
		Click("UI Root/UIExitGameHandler/panel/ui_exit_game_button_confirm");
		Assert.True(EngineLoop.QuitRequested);
		Assert.NotEmpty(LocalNotifications.Scheduled);
	}
}
