/*
 * Drives the settings window through clicks and checks the state each click changes: the music
 * flag and mute, the account-link label colour, the farm name sent to the server, and the choice
 * between the current farm and a saved cloud farm. Each test opens the window with the same toggle
 * button, and Window prefixes the paths inside it. OpenConfirm is shared by the two confirmation
 * tests: it signs in through the social button, checks the offered farms and picks the cloud one.
 * Only the typed word "confirm" switches the log-in and reloads the farm; another word leaves both
 * unchanged.
 */
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// J15 (issue 20): settings, account links, the farm's name, choosing a saved farm.
/// </summary>
public class SettingsTests : GameTest
{
	/// <summary>
	/// Ends with a slash so that child names are appended to it directly.
	/// </summary>
	const string Window = "UI Root/UISettings/panel/settingsMainWindow/";

	[Fact]
	public void MusicButtonFlipsTheFlagAndMutesTheMusic()
	{
		Click("UI Root/UISettings/uiSettingsButtonOpen");
		Assert.NotNull(Find("UI Root/UISettings/ui_dark_background_panel"));

		// The first click turns music off and hides the settingsMusicButton child; the second
		// click turns the flag back on and unmutes the source.
		Click(Window + "music_button");
		Assert.False(SettingsHandler.get.data.GetMusicEnable);
		Assert.True(AudioHandler.get.musicSource.mute);
		Assert.Null(GameObject.Find(Window + "music_button/settingsMusicButton"));

		Click(Window + "music_button");
		Assert.True(SettingsHandler.get.data.GetMusicEnable);
		Assert.False(AudioHandler.get.musicSource.mute);

		// The button that opened the menu also closes it, and then neither the panel nor its dark
		// overlay is found.
		Click("UI Root/UISettings/uiSettingsButtonOpen");
		Assert.Null(GameObject.Find("UI Root/UISettings/panel"));
		Assert.Null(GameObject.Find("UI Root/UISettings/ui_dark_background_panel"));

		// Registered at the start, the menu closes with its overlay when another window opens.
		Click("UI Root/UISettings/uiSettingsButtonOpen");
		Click("UI Root/UIFriends/ui_friends_button_open");
		Assert.False(Singleton<UISettings>.Instance.visible);
		Assert.Null(GameObject.Find("UI Root/UISettings/ui_dark_background_panel"));
		NoErrors();
	}

	[Fact]
	public void ConnectLinksPlayServicesAndTheButtonShowsIt()
	{
		Click("UI Root/UISettings/uiSettingsButtonOpen");
		// The label colour shows the link state; at the end of the test, once play services are
		// connected, the same label has a different colour.
		Assert.Equal((Color)new Color32(255, 133, 98, 255), Find(Window + "googlePlusButton/button_label").GetComponent<UILabel>().color);
		Click("UI Root/UISettings/uiSettingsButtonOpen");

		// The achievements' shells offer the link while play services are not connected; no farm is
		// saved for the account, so none is offered.
		Click(((Component)BuildingHandler.get.BuildingsOnMap["Achievements"]).gameObject);
		Click("UI Root/UIGoogleConnect/panel/connect_button");
		Assert.True(BGPlayServices.Instance.IsConnected());
		Assert.False(UIGoogleConnect.get.visible);
		Assert.True(Until(() => UIPopupMessage.get.visible));
		Assert.False(UIChooseFarm.get.visible);

		// The social account's saved farm is offered; keeping the current one logs out of it.
		Click("UI Root/UISettings/uiSettingsButtonOpen");
		Click(Window + "faceBookButton");
		Assert.True(Until(() => UIChooseFarm.get.visible));
		Click("UI Root/UIChooseFarm/panel/mainPanel/current_farm_button");
		Assert.False(BGFacebook.Instance.isLoggedIn());
		Assert.Equal("My Farm", UIFarmName.get.uiFarmName);

		Click("UI Root/UISettings/uiSettingsButtonOpen");
		Assert.Equal((Color)new Color32(229, 255, 111, 255), Find(Window + "googlePlusButton/button_label").GetComponent<UILabel>().color);
	}

	[Fact]
	public void FarmNameSentIsTheTypedOne()
	{
		Click("UI Root/UISettings/uiSettingsButtonOpen");
		Click(Window + "settingsFarmNameButton");
		Assert.Equal("My Farm", Label("UI Root/UIFarmName/panel/farmNameField"));

		// The value is set on the input directly rather than typed key by key.
		Find("UI Root/UIFarmName/panel/farmNameField").GetComponent<UIInput>().value = "Bob's Acres";
		Click("UI Root/UIFarmName/panel/send_button");

		Assert.True(Until(() => Farm.name == "Bob's Acres"));
		// The request's first string argument has the apostrophe doubled, while the farm's name
		// keeps a single one.
		Assert.Equal("Bob''s Acres", GameServer.Requests.FindLast(r => r.command == GameServer.Commands.SetFarmName).S(0));
		Assert.False(UIFarmName.get.visible);
		NoErrors();
	}

	[Fact]
	public void ChoosingTheCloudFarmSwitchesTheLogInAndReloadsWithItsLevel()
	{
		OpenConfirm();
		Find("UI Root/UIConfirmFarm/panel/inputLabel").GetComponent<UIInput>().value = "confirm";
		Click("UI Root/UIConfirmFarm/panel/send_button");

		// The reload must both restart the game and bring in the cloud farm's level 7, which
		// OpenConfirm read from the offer.
		Assert.True(Until(() => GameStarted && LevelHandler.get.Level == 7, 10f));
		Assert.Equal("cloud_farmer", PlayerPrefs.GetString("BGLogin"));
		Assert.Equal("cloud_farmer", UserHandler.get.data.GetLogin);
		Assert.Equal("Cloud Valley", UIFarmName.get.uiFarmName);
		// No tutorial is running on the reloaded farm.
		Assert.Null(TutorialHandler.get.currentTutorialData);
		Assert.True(BGFacebook.Instance.isLoggedIn());
	}

	[Fact]
	public void ConfirmWithoutTheWordKeepsTheFarm()
	{
		string login = UserHandler.get.data.GetLogin;
		OpenConfirm();
		Find("UI Root/UIConfirmFarm/panel/inputLabel").GetComponent<UIInput>().value = "yes";
		Click("UI Root/UIConfirmFarm/panel/send_button");
		// Time is let pass with Frames, since there is no state to wait for with Until when
		// nothing should change.
		Frames(0.3f);

		Assert.True(UIConfirmFarm.get.visible);
		Assert.Equal(login, PlayerPrefs.GetString("BGLogin"));
		Assert.Equal(login, UserHandler.get.data.GetLogin);
		// Level 1 is the current farm's level, the one OpenConfirm read from the offer.
		Assert.Equal(1, LevelHandler.get.Level);
	}

	/// <summary>
	/// The social sign-in from the settings: the saved farm is offered next to the current one,
	/// and choosing it asks for the confirmation.
	/// </summary>
	void OpenConfirm()
	{
		Click("UI Root/UISettings/uiSettingsButtonOpen");
		Click(Window + "faceBookButton");
		Assert.True(Until(() => UIChooseFarm.get.visible));
		// The cloud farm's name and level 7 come from the social account's saved farm, shown next
		// to the current farm's level 1.
		Assert.Equal("Cloud Valley", Label("UI Root/UIChooseFarm/panel/mainPanel/cloudFarmName"));
		Assert.Equal("7", Label("UI Root/UIChooseFarm/panel/mainPanel/cloudFarmLevel"));
		Assert.Equal("1", Label("UI Root/UIChooseFarm/panel/mainPanel/currentFarmLevel"));
		Click("UI Root/UIChooseFarm/panel/mainPanel/cloud_farm_button");
		Assert.True(UIConfirmFarm.get.visible);
	}
}
