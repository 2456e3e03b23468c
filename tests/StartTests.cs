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
		int needed = LevelHandler.get.ExperienceLevelTable[1];

		UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, needed + 1, Find("Field_0").transform.position);
		Assert.True(Until(() => LevelHandler.get.Level == 2));

		Assert.Equal(1, LevelHandler.get.Experience);
		Assert.True(UINewLevel.get.visible);
		Assert.True(Until(() => Label("UI Root/UILevel/uiExpirienceLabel") == "1 / " + LevelHandler.get.ExperienceLevelTable[2]));
		Assert.Equal("2", Label("UI Root/UILevel/uiLevelLabel"));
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
