/// <summary>
/// Names of the data files that the game loads, as Resources paths without extension
/// (Resources/Data/tutorial.xml is "Data/tutorial"). Every file is a list of rows read by
/// XMLManager&lt;T&gt;; the row class of each file is named beside it.
/// </summary>
public static class StaticData
{
	/// <summary>Items (InventoryTypeData rows), read by InventoryInit.</summary>
	public const string GAME_INVENTORY_DATA_FILE_NAME = "Data/inventory";

	/// <summary>Gifts given on reaching a level (InventoryTypeData rows), read by InventoryInit.</summary>
	public const string GAME_LEVEL_GIFTS_DATA_FILE_NAME = "Data/level_gifts";

	/// <summary>Barn and silo upgrade requirements (RequireTypeData rows), read by InventoryInit.</summary>
	public const string GAME_REQUIRED_DATA_FILE_NAME = "Data/required";

	/// <summary>Building types (BuildingData rows), read by BuildingHandler's data manager.</summary>
	public const string GAME_BUILDING_DATA_FILE_NAME = "Data/buildings";

	/// <summary>The level table (LevelType rows: Level and the Experience needed to leave it), read by LevelHandler.</summary>
	public const string GAME_LEVEL_DATA_FILE_NAME = "Data/levels";

	/// <summary>Achievement tiers (AchievementTypeData rows), read by AchievementHandler.</summary>
	public const string GAME_ACHIEVEMENT_DATA_FILE_NAME = "Data/achievements";

	/// <summary>Texts by key (LanguageTypeData rows: ID and Text), read by LanguageHandler.</summary>
	public const string GAME_LANGUAGE_DATA_FILE_NAME = "Data/language";

	/// <summary>Loading-screen hints (HintTypeData rows: ID, a language key), read by HintHandler.</summary>
	public const string GAME_HINT_DATA_FILE_NAME = "Data/hints";

	/// <summary>Visiting neighbours (CharacterNeighborData rows), read by CharacterNeighborHandler.</summary>
	public const string CHARACTER_NEIGHBOR_DATA_FILE_NAME = "Data/character_neighbor";

	/// <summary>Tutorial steps (TutorialTypeData rows), read by TutorialInit.</summary>
	public const string GAME_TUTORIAL_DATA_FILE_NAME = "Data/tutorial";

	/// <summary>Ambient effects (VFXTypeData rows), read by VFXInit.</summary>
	public const string GAME_VFX_DATA_FILE_NAME = "Data/vfx";

	/// <summary>Order couriers (CharacterOrderCourierTypeData rows), read by CharacterOrderCourierInit.</summary>
	public const string CHARACTER_ORDER_COURIER_DATA_FILE_NAME = "Data/courier";
}
