using System;
using System.Collections.Generic;

/// <summary>
/// A building: a row of the building file, or a building on the map (then UID names it and
/// BuildingPosition, Invert, SlotsCount, TimeAction and the helper fields hold its own state).
///
/// The building file (StaticData.GAME_BUILDING_DATA_FILE_NAME, Resources/Data/buildings.xml) is
/// read with XMLManager&lt;BuildingData&gt;: &lt;ArrayOfBuildingData&gt; holding one &lt;BuildingData&gt;
/// per building type, each field an element of its name, for example:
///   &lt;BuildingData&gt;
///     &lt;ID&gt;1001&lt;/ID&gt;  &lt;UID&gt;Bakery&lt;/UID&gt;  &lt;Name&gt;Bakery&lt;/Name&gt;
///     &lt;Type&gt;TYPE_PRODUCTION_BUILDING&lt;/Type&gt;   (TypesData.TYPE_FIELD, TYPE_PRODUCTION_BUILDING,
///         PROD_TREE, TYPE_ANIMAL, TYPE_ANIMAL_PADDOCK, TYPE_DECOR, TYPE_OBSTACLE,
///         TYPE_SPECIAL_BUILDING, TYPE_MINE: picks the building class)
///     &lt;CreateID&gt;&lt;/CreateID&gt;   (an animal: the item it produces)
///     &lt;BuildingType objectName="building_bakery" idle="idle" click="click" work="work" done="done"/&gt;
///     &lt;ConstructionIncompleteType objectName="..."/&gt;  &lt;ConstructionCompleteType objectName="..."/&gt;
///         (GameObjectType: the pooled prefab and animation names of the built building, and of
///         the building while under construction and when construction has finished)
///     &lt;BuildingCellShape&gt;&lt;CellVector x="0" y="0"/&gt;&lt;CellVector x="1" y="0"/&gt;...&lt;/BuildingCellShape&gt;
///         (the cells covered, relative to the bottom-left cell; never negative)
///     &lt;BuildingCollisionVectors&gt;&lt;SerializableVector x="-1" y="0"/&gt;...&lt;/BuildingCollisionVectors&gt;
///         (the click polygon, local units)
///     &lt;ColliderPath&gt;...&lt;/ColliderPath&gt;   (a field: the polygon of the ripe crop)
///     &lt;SlotsCount&gt;2&lt;/SlotsCount&gt;   (a production building: queue length; a tree: its state)
///     &lt;TimeAction&gt;&lt;DurationInSeconds&gt;10&lt;/DurationInSeconds&gt;&lt;/TimeAction&gt;   (construction time)
///     &lt;RequireID&gt;&lt;string&gt;7026&lt;/string&gt;...&lt;/RequireID&gt;   (the items it makes, or takes)
///     &lt;RequireBuildingID&gt;&lt;string&gt;3001&lt;/string&gt;&lt;/RequireBuildingID&gt;   (an animal: its paddock)
///     &lt;RequireLevel&gt;1&lt;/RequireLevel&gt;
///     &lt;Resource&gt;&lt;ResourceType Type="TYPE_RESOURCE_GOLD" Value="50"/&gt;&lt;ResourceType Type="TYPE_RESOURCE_RUBY" Value="5"/&gt;&lt;/Resource&gt;
///         (the price; entry 0 is the one the mine shows)
///     &lt;ExperienceData&gt;&lt;AddedExperienceForBuy&gt;10&lt;/AddedExperienceForBuy&gt;&lt;/ExperienceData&gt;
///     &lt;UiType ui_type="STORE_PRODUCTION" sprite_name="preview_bakery" x="0" y="1.5" depth="0"/&gt;
///         (the store tab and icon, and the offset of the building's menu)
///   &lt;/BuildingData&gt;
/// Left-out elements keep their defaults (null lists and strings, 0, false).
/// </summary>
[Serializable]
public class BuildingData
{
	public string ID;
	public string UID;
	public string Name;
	public string Type;
	public string CreateID;

	public GameObjectType BuildingType;
	public GameObjectType ConstructionIncompleteType;
	public GameObjectType ConstructionCompleteType;

	public List<CellVector> BuildingCellShape;
	public List<SerializableVector> BuildingCollisionVectors;
	public List<SerializableVector> ColliderPath;
	public CellVector BuildingPosition;
	public bool Invert;

	public int SlotsCount;
	public TimeAction TimeAction;

	public List<string> RequireID;
	public List<string> RequireBuildingID;
	public int RequireLevel;
	public List<ResourceType> Resource;
	public LevelType ExperienceData;
	public UITypeData UiType;

	// A friend's tree that asks for help: the friend's farm, login and social ID.
	public string FarmName;
	public string HelperID;
	public string FacebookID;
}
