/// <summary>
/// The string constants that stand for types, states and events in data files, server replies and
/// the code. A constant whose value the code also writes as a literal holds that literal (the silo
/// type "TYPE_SILO", the tree type "PROD_TREE", the friend types, the time-action states); every
/// other constant holds its own name.
/// </summary>
public static class TypesData
{
	// Item (inventory) types: the Type of an item row.
	public const string TYPE_INVENTORY_SILO = "TYPE_SILO";
	public const string TYPE_INVENTORY_BARN = "TYPE_INVENTORY_BARN";
	public const string TYPE_INVENTORY_DESTROYER = "TYPE_INVENTORY_DESTROYER";
	public const string TYPE_INVENTORY_GATHER = "TYPE_INVENTORY_GATHER";

	// Level gift types: the Type of a level gift row.
	public const string TYPE_GIFT_INVNETORY = "TYPE_GIFT_INVNETORY";
	public const string TYPE_GIFT_COIN_GOLD = "TYPE_GIFT_COIN_GOLD";
	public const string TYPE_GIFT_COIN_RUBY = "TYPE_GIFT_COIN_RUBY";
	public const string TYPE_GIFT_BUILDING = "TYPE_GIFT_BUILDING";

	// Building types: the Type of a building row (and the ForType of an item grown on a tree).
	public const string TYPE_FIELD = "TYPE_FIELD";
	public const string TYPE_PRODUCTION_BUILDING = "TYPE_PRODUCTION_BUILDING";
	public const string TYPE_PRODUCTION_TREE = "PROD_TREE";
	public const string TYPE_ANIMAL = "TYPE_ANIMAL";
	public const string TYPE_ANIMAL_PADDOCK = "TYPE_ANIMAL_PADDOCK";
	public const string TYPE_DECOR = "TYPE_DECOR";
	public const string TYPE_OBSTACLE = "TYPE_OBSTACLE";
	public const string TYPE_SPECIAL_BUILDING = "TYPE_SPECIAL_BUILDING";
	public const string TYPE_MINE = "TYPE_MINE";

	// Resources: the Type of a price entry (ResourceType) and of a resource reward.
	public const string TYPE_RESOURCE_GOLD = "TYPE_RESOURCE_GOLD";
	public const string TYPE_RESOURCE_RUBY = "TYPE_RESOURCE_RUBY";
	public const string TYPE_LEVEL_XP = "TYPE_LEVEL_XP";

	// States of a time action (the names of TimeActionState) and of a building.
	public const string STATE_READY = "READY";
	public const string STATE_BUILT = "BUILT";
	public const string STATE_IN_PROGRESS = "IN_PROGRESS";

	public const string TIME_ACTION_TYPE_BUILDING = "TIME_ACTION_TYPE_BUILDING";

	// Roadside shop slot states.
	public const string TYPE_RSSHOP_AVAILABLE = "TYPE_RSSHOP_AVAILABLE";
	public const string TYPE_RSSHOP_TO_SELL = "TYPE_RSSHOP_TO_SELL";
	public const string TYPE_RSSHOP_SOLD = "TYPE_RSSHOP_SOLD";
	public const string TYPE_RSSHOP_SOLD_OUT = "TYPE_RSSHOP_SOLD_OUT";
	public const string TYPE_RSSHOP_ADD_ITEM = "TYPE_RSSHOP_ADD_ITEM";
	public const string TYPE_RSSHOP_ADD_ITEM_BY_ADD_FRINEDS = "TYPE_RSSHOP_ADD_ITEM_BY_ADD_FRINEDS";

	// Friend list types; the friends code also writes these as literals.
	public const string FRIEND_TYPE_FRIEND = "FRIEND_TYPE_FRIEND";
	public const string FRIEND_TYPE_HELPER = "FRIEND_TYPE_HELPER";
	public const string FRIEND_TYPE_FOLLOWER = "FRIEND_TYPE_FOLLOWER";

	// Characters.
	public const string CHARACTER_NEIGHBOR_DEFAULT = "CHARACTER_NEIGHBOR_DEFAULT";
	public const string CHARACTER_NEIGHBOR_TUTORIAL = "CHARACTER_NEIGHBOR_TUTORIAL";

	public const string CHARACTER_COURIER_STATE_NONE = "CHARACTER_COURIER_STATE_NONE";
	public const string CHARACTER_COURIER_STATE_MOVE_TO = "CHARACTER_COURIER_STATE_MOVE_TO";
	public const string CHARACTER_COURIER_STATE_MOVE_TO_COMPLETE = "CHARACTER_COURIER_STATE_MOVE_TO_COMPLETE";
	public const string CHARACTER_COURIER_STATE_STAND = "CHARACTER_COURIER_STATE_STAND";
	public const string CHARACTER_COURIER_STATE_STAND_WITH_GOLD = "CHARACTER_COURIER_STATE_STAND_WITH_GOLD";
	public const string CHARACTER_COURIER_STATE_MOVE_OUT = "CHARACTER_COURIER_STATE_MOVE_OUT";
	public const string CHARACTER_COURIER_STATE_MOVE_OUT_WITH_GOODS = "CHARACTER_COURIER_STATE_MOVE_OUT_WITH_GOODS";
	public const string CHARACTER_COURIER_STATE_MOVE_OUT_COMPLETE = "CHARACTER_COURIER_STATE_MOVE_OUT_COMPLETE";

	// Ambient effects: the Type of an effect row.
	public const string VFX_TYPE_BUTTERFLY = "VFX_TYPE_BUTTERFLY";
	public const string VFX_TYPE_BIRD = "VFX_TYPE_BIRD";
	public const string VFX_TYPE_DRAGONFLY = "VFX_TYPE_DRAGONFLY";
	public const string VFX_TYPE_WATER_SPLASH = "VFX_TYPE_WATER_SPLASH";
	public const string VFX_TYPE_CLOUD = "VFX_TYPE_CLOUD";

	// Tutorial: game events (EventGame of a step).
	public const string TUTORIAL_EVENT_LEVEL_ADD = "TUTORIAL_EVENT_LEVEL_ADD";
	public const string TUTORIAL_EVENT_EXPIRIENCE_ADD = "TUTORIAL_EVENT_EXPIRIENCE_ADD";
	public const string TUTORIAL_EVENT_RESOURCE_ADD = "TUTORIAL_EVENT_RESOURCE_ADD";
	public const string TUTORIAL_EVENT_RESOURCE_REMOVE = "TUTORIAL_EVENT_RESOURCE_REMOVE";
	public const string TUTORIAL_EVENT_INVENTORY_ADD = "TUTORIAL_EVENT_INVENTORY_ADD";
	public const string TUTORIAL_EVENT_INVENTORY_REMOVE = "TUTORIAL_EVENT_INVENTORY_REMOVE";
	public const string TUTORIAL_EVENT_INVENTORY_READY = "TUTORIAL_EVENT_INVENTORY_READY";
	public const string TUTORIAL_EVENT_BUILDING_ON_MAP_ADD = "TUTORIAL_EVENT_BUILDING_ON_MAP_ADD";
	public const string TUTORIAL_EVENT_BUILDING_ON_MAP_REMOVE = "TUTORIAL_EVENT_BUILDING_ON_MAP_REMOVE";
	public const string TUTORIAL_EVENT_BUILDING_ON_MAP_SPEED_UP = "TUTORIAL_EVENT_BUILDING_ON_MAP_SPEED_UP";
	public const string TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE = "TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE";
	public const string TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE_OPEN = "TUTORIAL_EVENT_BUILDING_CONSTRUCTED_COMPLETE_OPEN";
	public const string TUTORIAL_EVENT_BUILDING_INVENTORY_ADD = "TUTORIAL_EVENT_BUILDING_INVENTORY_ADD";
	public const string TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE = "TUTORIAL_EVENT_BUILDING_INVENTORY_REMOVE";
	public const string TUTORIAL_EVENT_GET_CHARACTER = "TUTORIAL_EVENT_GET_CHARACTER";
	public const string TUTORIAL_EVENT_GET_CHARACTER_WITH_PARAMETER = "TUTORIAL_EVENT_GET_CHARACTER_WITH_PARAMETER";
	public const string TUTORIAL_EVENT_OUT_CHARACTER = "TUTORIAL_EVENT_OUT_CHARACTER";
	public const string TUTORIAL_EVENT_NEIGHBOR_BUY = "TUTORIAL_EVENT_NEIGHBOR_BUY";
	public const string TUTORIAL_EVENT_TARGET_TYPE_INVENTORY = "TUTORIAL_EVENT_TARGET_TYPE_INVENTORY";
	public const string TUTORIAL_EVENT_TAP_ONMAP = "TUTORIAL_EVENT_TAP_ONMAP";
	public const string TUTORIAL_EVENT_TAP_ROADSIDESHOP = "TUTORIAL_EVENT_TAP_ROADSIDESHOP";
	public const string TUTORIAL_EVENT_SEND_ORDER = "TUTORIAL_EVENT_SEND_ORDER";
	public const string TUTORIAL_EVENT_CLAIM_ORDER = "TUTORIAL_EVENT_CLAIM_ORDER";
	public const string TUTORIAL_EVENT_FRIENDS = "TUTORIAL_EVENT_FRIENDS";
	public const string TUTORIAL_EVENT_FRIENDS2 = "TUTORIAL_EVENT_FRIENDS2";

	// Tutorial: prompt types (UIType of a step) and UI events (UIEvent of a step).
	public const string TUTORIAL_UI_SPEECH = "TUTORIAL_UI_SPEECH";
	public const string TUTORIAL_UI_FADE = "TUTORIAL_UI_FADE";
	public const string TUTORIAL_UI_WINDOW = "TUTORIAL_UI_WINDOW";
	public const string TUTORIAL_UI_FARM_NAME = "TUTORIAL_UI_FARM_NAME";
	public const string TUTORIAL_UI_NEIGHBOR_BUY = "TUTORIAL_UI_NEIGHBOR_BUY";
	public const string TUTORIAL_UI_EVENT_BLINK = "TUTORIAL_UI_EVENT_BLINK";
}
