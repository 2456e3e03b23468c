using UnityEngine;
using System;

/// <summary>
/// The start of the game and its loop. Start brings the game up in order: the scene's services,
/// the loading screen, the tutorial and item data, the log-in with the stored account (a new farm
/// when there is none) and the farm's values, the farm's map, the screens, the courier, the
/// effects, the map's life, the level display; then the loading screen goes and the tutorial
/// looks for its next step. Every frame the screens that show a running time are updated. The
/// buildings report their events here and they are passed to the tutorial.
/// </summary>
public class GameLogic : MonoBehaviour
{
	#region Singleton
	public static GameLogic get { get { return Singleton<GameLogic>.Instance; } }
	#endregion

	public const string loginKey = "BGLogin";
	public const string passKey = "BGPass";

	// One loading bar step each: data, log-in, map, screens, world.
	public int loadingSteps = 5;

	/// <summary>
	/// The log-in reply of this session.
	/// </summary>
	public BGLoadingData.BGLoadingDataResponse loadingData;

	/// <summary>
	/// True once the game is up (the screens are registered).
	/// </summary>
	public bool gameStarted;

	void Start()
	{
		Services_Init();
		Display_Init();
		LoadingScreen_Show();

		TutorialHandler.get.Initialization();
		InventoryHandler.get.Initialization();
		UILoadingScreen.get.UI_ProgressBar_Add();

		Network_LoadUser();
	}

	void Update()
	{
		if (gameStarted)
		{
			// Only the screens that show a running time or follow a building are updated every
			// frame; the others (the tree's menu rebuilds itself on an update) on their own events.
			foreach (IUIProvider provider in UIHanlder.get._providers.FindAll(p => Array.IndexOf(updatedEveryFrame, p.GetType()) >= 0))
			{
				UIHanlder.get.UI_DoUpdate(provider);
			}
		}
	}

	private static readonly Type[] updatedEveryFrame = { typeof(UIBuildingProgressBar), typeof(UIInventoryProgressBar), typeof(UICMProductionBuilding),
		typeof(UICMAnimalPaddock), typeof(UICMField), typeof(UICMDecor), typeof(UICMInvertField), typeof(UICMInvertProductionBuilding) };

	#region Start

	/// <summary>
	/// The scene's fixed objects and services: UI root and cameras, the pool, sound, settings,
	/// texts, hints, the local storage, the UI registry, the back key and the camera input.
	/// </summary>
	private void Services_Init()
	{
		// Asking for a service makes it (with its objects) when the scene does not hold it yet.
		UnityEngine.Object[] services = new UnityEngine.Object[]
		{
			GameObjectHandler.get,
			CameraHandler.get,
			ObjectPoolHandler.get,
			SettingsHandler.get,
			AudioHandler.get,
			LanguageHandler.get,
			HintHandler.get,
			LocalStorageHandler.get,
			UIHanlder.get,
			UIExitGameHandler.get,
			CameraViewHandler.get
		};
		UIExitGameHandler.get.UI_DoInit();
	}

	/// <summary>
	/// The display and the tooltip as the scene lays them out.
	/// </summary>
	private void Display_Init()
	{
		// The tooltip's parts lie inside its panel, which the scene holds closed.
		UIInfoPanel infoPanel = UIInfoPanel.get;
		UIScreenPrefabs.Under(infoPanel.panel, infoPanel.ui_info_panel_window, infoPanel.ui_info_panel_name, infoPanel.ui_info_panel_description, infoPanel.ui_info_panel_build_time);
		infoPanel.panel.SetActive(infoPanel.visible);

		// The display at the top of the screen: the level on the left; gold and rubies on the
		// right, each with its icon, its count and its "+" button.
		UILevel.get.transform.localPosition = new Vector3(-520f, 320f, 0f);
		UICoin coin = Singleton<UICoin>.Instance;
		coin.transform.localPosition = new Vector3(240f, 320f, 0f);
		GameObject[] coinParts = { coin.uiGoldIconButtonOpen, coin.GoldLabel.gameObject, coin.uiGoldAddButtonOpen, coin.uiRubyIconButtonOpen, coin.RubyLabel.gameObject, coin.uiRubyAddButtonOpen };
		for (int i = 0; i < coinParts.Length; i++)
		{
			coinParts[i].transform.localPosition = new Vector3(70f * i, 0f, 0f);
		}
	}

	private void LoadingScreen_Show()
	{
		UILoadingScreen loadingScreen = UILoadingScreen.get;

		// The bar's full amount is a scene value; a screen without one fills to 1.
		if (loadingScreen.barAmountMax <= 0f)
		{
			loadingScreen.barAmountMax = 1f;
		}

		UIScreenPrefabs.Under(loadingScreen.panel, loadingScreen.loadScreenVersionLabel, loadingScreen.loadScreenBar, loadingScreen.loadScreenBackground,
			loadingScreen.loadScreenLabelText, loadingScreen.loadScreenLabelDots, loadingScreen.loadScreenHint);

		loadingScreen.UI_DoVisible();
		loadingScreen.UI_ProgressBar_Init(loadingSteps);
	}

	/// <summary>
	/// Logs in with the stored account; empty values make the server create a new farm.
	/// </summary>
	private void Network_LoadUser()
	{
		BGClientHandler.get.LoadUser(PlayerPrefs.GetString(loginKey, string.Empty), PlayerPrefs.GetString(passKey, string.Empty), Network_LoadUser_Complete);
	}

	public void Network_LoadUser_Complete(object networkResponseData)
	{
		BGLoadingData.BGLoadingDataResponse response = networkResponseData as BGLoadingData.BGLoadingDataResponse;

		// A refused log-in has empty lists.
		if (response == null || response.data == null || response.data.name.Count == 0)
		{
			UIConnectionLost.get.UI_DoVisible();
			return;
		}

		loadingData = response;

		UserHandler.get.Network_UpdateData(response);
		LevelHandler.get.Network_UpdateData(response);
		ResourceHandler.get.Network_UpdateData(response);
		InventoryHandler.get.Network_UpdateData(response);
		UIFarmName.get.Network_UpdateData(response);
		UILoadingScreen.get.UI_ProgressBar_Add();

		BuildingHandler.get.Network_GetUserMap(UserHandler.get.data.GetLogin, Network_LoadMap_Complete);
	}

	public void Network_LoadMap_Complete()
	{
		UILoadingScreen.get.UI_ProgressBar_Add();

		// The screens: the registry's lists, the store and the orders (which read the level), the
		// friends list (its button on the display).
		Start_Step(UIHanlder.get.Initialization);
		gameStarted = true;
		Start_Step(UIFriends.get.UI_DoInit);
		Start_Step(Singleton<UISettings>.Instance.UI_DoInit);
		Start_Step(UIGoogleConnect.get.UI_DoInit);
		Start_Step(UIScreenPrefabs.Initialization);
		Start_Step(() => UIScreenPrefabs.CoinButtons(Singleton<UICoin>.Instance));
		Start_Step(UIAchievements.get.UI_DoInit);
		Start_Step(BGPlayServices.Instance.LoadNewAchievements);
		Start_Step(UIGiftCards.get.UI_DoInit);
		UILoadingScreen.get.UI_ProgressBar_Add();

		Start_Step(CharacterOrderCourierHandler.get.Initialization);
		Start_Step(UIRoadsideShop.get.UpdateData);
		Start_Step(VFXHandler.get.Initialization);
		Start_Step(() => MapLifeHandler.get.InitMapLife(loadingData.crabTime, loadingData.lilyTime));
		Start_Step(UIFortuneBox.get.CheckFortuneCube);
		Start_Step(UIFortuneBox.get.Network_GetData);
		Start_Step(UILevel.get.UI_DoUpdate_Value);
		UILoadingScreen.get.UI_ProgressBar_Add();

		UILoadingScreen.get.UI_DoHide();
		TutorialHandler.get.Check_Tutorial();
	}

	/// <summary>
	/// Runs one part of the start; a part that fails is logged and the start goes on, so the game
	/// does not stay behind the loading screen.
	/// </summary>
	private void Start_Step(Action step)
	{
		try
		{
			step();
		}
		catch (Exception exception)
		{
			Debug.LogException(exception);
		}
	}

	#endregion

	#region Relays

	public void Update_Building_Inventory_Add(string inventoryID, string inventoryUID, int inventoryAmount = 1)
	{
		TutorialHandler.get.Check_Building_Inventory_Add(inventoryID, inventoryUID, inventoryAmount);
	}

	public void Update_Building_Inventory_Remove(string inventoryID, string inventoryUID, int inventoryAmount = 1)
	{
		TutorialHandler.get.Check_Building_Inventory_Remove(inventoryID, inventoryUID, inventoryAmount);
	}

	public void Update_Building_OnMap_SpeedUp(string buildingID)
	{
		TutorialHandler.get.Check_Building_OnMap_SpeedUp(buildingID);
	}

	public void Update_Building_OnMap_ConstructedComplete_Open(string buildingID, string buildingUID)
	{
		TutorialHandler.get.Update_Building_OnMap_ConstructedComplete_Open(buildingID, buildingUID);
	}

	/// <summary>
	/// The tens range a percentage falls in, for analytics: 0-10, 10-20, ... 90-100.
	/// </summary>
	public string FloatToPercentRange(float percent)
	{
		int low = Mathf.Clamp(Mathf.FloorToInt(Mathf.Clamp(percent, 0f, 100f) / 10f) * 10, 0, 90);
		return low + "-" + (low + 10);
	}

	#endregion
}
