using UnityEngine;

/// <summary>
/// What the scene's prefabs hold for the screens that do not make their own buttons: the settings,
/// the play-services prompt, the farm name, the choice of a saved farm, its confirmation and the
/// neighbour's trade. Each screen's parts sit under its panel (closed at the start), and each
/// button gets a UIButtonSend that calls the screen's method by name when released (Button). The
/// start wires them once the screens are registered.
/// </summary>
public static class UIPrefabButtons
{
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
	/// Settings: the open button stays on the display; the music and sound buttons hold the marks
	/// that show whether they are on (settingsMusicButton, settingsSoundButton); the play-services
	/// and social buttons are the ones the menu colours.
	/// </summary>
	private static void Settings_Init(UISettings ui)
	{
		Button(ui.uiSettingsButtonOpen, ui, "UI_OpenClose");
		Under(ui.panel, ui.settingsHeaderLabel, ui.settingsMainWindow, ui.settingsLanguageWindow, ui.settingsAboutWindow);
		Under(ui.settingsLanguageWindow.gameObject, ui.settingsLanguageWindowItemsParent);
		ui.settingsLanguageWindow.gameObject.SetActive(false);
		ui.settingsAboutWindow.gameObject.SetActive(false);
		ui.settingsHeaderLabel.text = "Settings";

		GameObject window = ui.settingsMainWindow.gameObject;
		Under(Button(Child(window, "music_button"), ui, "MusicButton"), ui.settingsMusicButton);
		Under(Button(Child(window, "sound_button"), ui, "SoundButton"), ui.settingsSoundButton);

		// The two references to each account button are one object.
		Object.Destroy(ui.settingsGoogleButton.gameObject);
		Object.Destroy(ui.settingsFacebookButton.gameObject);
		ui.settingsGoogleButton = ui.googlePlusButton.transform;
		ui.settingsFacebookButton = ui.faceBookButton.transform;
		Under(window, ui.googlePlusButton, ui.faceBookButton, ui.settingsFarmNameButton, ui.settingsLanguageButton, ui.settingsAboutButton, ui.settingsForumButton, ui.settingsFaqButton, ui.settingsAdvSettingsButton);
		Button(ui.googlePlusButton, ui, "GooglePlusButton").transform.FindChild("button_label").GetComponent<UILabel>().text = "Google Play";
		Button(ui.faceBookButton, ui, "FacebookButton").transform.FindChild("button_label").GetComponent<UILabel>().text = "Facebook";
		Button(ui.settingsFarmNameButton.gameObject, ui, "FarmNameButton");
		Button(ui.settingsLanguageButton.gameObject, ui, "LanguageButton");
		Button(ui.settingsAboutButton.gameObject, ui, "AboutButton");
		Button(ui.settingsForumButton.gameObject, ui, "ForumButton");
		Button(ui.settingsFaqButton.gameObject, ui, "FaqButton");
		Button(ui.settingsAdvSettingsButton.gameObject, ui, "AdvSettingsButton");
		Button(Child(ui.panel, "close_button"), ui, "CloseButton");

		ui.UI_ToogleIcons();
		ui.panel.SetActive(false);
	}

	private static void GoogleConnect_Init(UIGoogleConnect ui)
	{
		Button(Child(ui.panel, "connect_button"), ui, "ConnectButton");
		Button(Child(ui.panel, "not_now_button"), ui, "NotNowButton");
		Button(Child(ui.panel, "close_button"), ui, "CloseButton");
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
		Button(Child(ui.panel, "send_button"), ui, "UI_Button_Send");
		ui.panel.SetActive(false);
	}

	private static void ChooseFarm_Init(UIChooseFarm ui)
	{
		Under(ui.panel, ui.mainPanel, ui.infoPanel, ui.infoButton, ui.backButton);
		Under(ui.mainPanel, ui.currentFarmName, ui.currentFarmLevel, ui.currentFarmExp, ui.cloudFarmName, ui.cloudFarmLevel, ui.cloudFarmExp);
		Button(Child(ui.mainPanel, "current_farm_button"), ui, "ChooseCurrentFarm");
		Button(Child(ui.mainPanel, "cloud_farm_button"), ui, "ChooseCloudFarm");
		Button(ui.infoButton, ui, "UI_Info");
		Button(ui.backButton, ui, "UI_Main");
		ui.panel.SetActive(false);
	}

	/// <summary>
	/// Confirmation: the input shows what is typed in its label.
	/// </summary>
	private static void ConfirmFarm_Init(UIConfirmFarm ui)
	{
		ui.inputLabel.label = ui.inputLabel.gameObject.GetComponent<UILabel>();
		Under(ui.panel, ui.inputLabel);
		Button(Child(ui.panel, "send_button"), ui, "UI_Button_Send");
		Button(Child(ui.panel, "close_button"), ui, "UI_DoHide");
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
		Button(Child(buttons, "Yes"), ui, "UI_DoYes");
		Button(Child(buttons, "No"), ui, "UI_DoNo");
		Button(Child(buttons, "Wait"), ui, "UI_DoWait");
		ui.panel.SetActive(false);
	}

	/// <summary>
	/// Makes the object a button calling the target's method by name on release (with the
	/// button's own collider); returns the button.
	/// </summary>
	public static GameObject Button(GameObject button, MonoBehaviour target, string method)
	{
		UIButtonSendParameters parameters = new UIButtonSendParameters();
		parameters.Event = UIButtonSendEvents.CALL_METHOD;
		parameters.TargetGameObject = target.gameObject;
		parameters.CallMethod = method;
		parameters.ValueCallMethodString = string.Empty;
		UIButtonSend buttonSend = button.transform.GetOrAddComponent<UIButtonSend>();
		buttonSend.parameters = new UIButtonSendParameters[] { parameters };
		// A blank collider made for the field goes; the button's own gives its bounds.
		if (buttonSend.box_collider != null && buttonSend.box_collider.gameObject != button)
		{
			Object.Destroy(buttonSend.box_collider.gameObject);
		}
		buttonSend.box_collider = button.transform.GetOrAddComponent<BoxCollider>();
		buttonSend.box_collider.size = new Vector3(150, 150, 1);
		return button;
	}

	/// <summary>
	/// The prefab's child of that name.
	/// </summary>
	private static GameObject Child(GameObject parent, string name)
	{
		return parent.transform.FindChild(name).gameObject;
	}

	/// <summary>
	/// Puts the parts (GameObjects or components) under the parent, as the prefab holds them.
	/// </summary>
	private static void Under(GameObject parent, params Object[] parts)
	{
		foreach (Object part in parts)
		{
			GameObject child = part is Component ? ((Component)part).gameObject : (GameObject)part;
			child.transform.SetParent(parent.transform, false);
		}
	}
}
