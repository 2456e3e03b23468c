using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Works on BuildingHandler's lists: the building catalogue (read from the building file), the
/// buildings on the map by UID, and the stock of decorations put back into the store.
/// </summary>
public class BuildingDataManager : MonoBehaviour
{
    #region Catalogue

    /// <summary>
    /// The building types by ID, read from the building file the first time they are asked for.
    /// </summary>
    public Dictionary<string, BuildingData> BuildingsTypeData
    {
        get
        {
            if (BuildingHandler.get.buildingsTypeData == null)
            {
                Dictionary<string, BuildingData> buildingsTypeData = new Dictionary<string, BuildingData>();

                XMLManager<BuildingData> xml = new XMLManager<BuildingData>();
                foreach (BuildingData buildingData in xml.Load(StaticData.GAME_BUILDING_DATA_FILE_NAME))
                {
                    // A repeated ID keeps the first row.
                    if (!string.IsNullOrEmpty(buildingData.ID) && !buildingsTypeData.ContainsKey(buildingData.ID))
                    {
                        buildingsTypeData.Add(buildingData.ID, buildingData);
                    }
                }

                BuildingHandler.get.buildingsTypeData = buildingsTypeData;
            }
            return BuildingHandler.get.buildingsTypeData;
        }
    }

    /// <summary>
    /// A copy of the building type with that ID, or null for an unknown ID. The copy has its own
    /// lists, cells and timer, so a building on the map can change them (mirroring rewrites its
    /// shape) without touching the catalogue. The model types, prices and texts are shared.
    /// </summary>
    public BuildingData GetBuildingDataByID(string buildingID)
    {
        BuildingData source;
        if (buildingID == null || !BuildingsTypeData.TryGetValue(buildingID, out source))
        {
            return null;
        }
        return GetData(source);
    }

    public BuildingData GetData(BuildingData source)
    {
        BuildingData buildingData = new BuildingData();

        buildingData.ID = source.ID;
        buildingData.UID = source.UID;
        buildingData.Name = source.Name;
        buildingData.Type = source.Type;
        buildingData.CreateID = source.CreateID;

        buildingData.BuildingType = source.BuildingType;
        buildingData.ConstructionIncompleteType = source.ConstructionIncompleteType;
        buildingData.ConstructionCompleteType = source.ConstructionCompleteType;

        buildingData.BuildingCellShape = source.BuildingCellShape != null ? new List<CellVector>(source.BuildingCellShape) : new List<CellVector>();
        buildingData.BuildingCollisionVectors = source.BuildingCollisionVectors != null ? new List<SerializableVector>(source.BuildingCollisionVectors) : new List<SerializableVector>();
        buildingData.ColliderPath = source.ColliderPath != null ? new List<SerializableVector>(source.ColliderPath) : new List<SerializableVector>();
        buildingData.BuildingPosition = source.BuildingPosition;
        buildingData.Invert = source.Invert;

        buildingData.SlotsCount = source.SlotsCount;
        buildingData.TimeAction = source.TimeAction != null ? TimeActionHandler.get.data.GetTypeDataClone(source.TimeAction) : new TimeAction();

        buildingData.RequireID = source.RequireID != null ? new List<string>(source.RequireID) : new List<string>();
        buildingData.RequireBuildingID = source.RequireBuildingID != null ? new List<string>(source.RequireBuildingID) : new List<string>();
        buildingData.RequireLevel = source.RequireLevel;
        buildingData.Resource = source.Resource != null ? new List<ResourceType>(source.Resource) : new List<ResourceType>();
        buildingData.ExperienceData = source.ExperienceData != null ? source.ExperienceData : new LevelType();
        buildingData.UiType = source.UiType;

        buildingData.FarmName = source.FarmName;
        buildingData.HelperID = source.HelperID;
        buildingData.FacebookID = source.FacebookID;

        return buildingData;
    }

    /// <summary>
    /// The gold a building costs now: its gold price entry, or 0 when it has none (a ruby-only
    /// decoration, or a building that is not sold).
    /// </summary>
    public int GetBuildingCurrentGoldPrice(BuildingData buildingData)
    {
        return GetPrice(buildingData, TypesData.TYPE_RESOURCE_GOLD);
    }

    public int GetBuildingCurrentRubyPrice(BuildingData buildingData)
    {
        return GetPrice(buildingData, TypesData.TYPE_RESOURCE_RUBY);
    }

    private int GetPrice(BuildingData buildingData, string resourceType)
    {
        if (buildingData == null)
        {
            return 0;
        }

        // The price is the catalogue's, so a building on the map whose data was saved or copied
        // earlier still costs what the store asks today.
        BuildingData typeData;
        List<ResourceType> resources = (buildingData.ID != null && BuildingsTypeData.TryGetValue(buildingData.ID, out typeData)) ? typeData.Resource : buildingData.Resource;
        if (resources == null)
        {
            return 0;
        }

        ResourceType resource = resources.FirstOrDefault(b => b != null && b.Type == resourceType);
        return resource != null ? resource.Value : 0;
    }

    #endregion

    #region On Map

    /// <summary>
    /// Registers a building that the player has just put on the map (bought, or an animal moved
    /// into its paddock) and reports it to the tutorial.
    /// </summary>
    public void Building_OnMap_Add(BuildingType buildingType)
    {
        BuildingHandler.get.BuildingsOnMap[buildingType.data.UID] = buildingType;

        TutorialHandler.get.Check_Building_OnMap_Add(buildingType.data.ID, buildingType.data.UID, 1);
    }

    /// <summary>
    /// The building on the map with that UID, or null.
    /// </summary>
    public BuildingType Building_OnMap_Get(string buildingUID)
    {
        BuildingType buildingType;
        if (buildingUID != null && BuildingHandler.get.BuildingsOnMap.TryGetValue(buildingUID, out buildingType))
        {
            return buildingType;
        }
        return null;
    }

    public BuildingType GetBuildingOnMapByUID(string buildingUID)
    {
        return Building_OnMap_Get(buildingUID);
    }

    /// <summary>
    /// The first building on the map of that type ID, or null.
    /// </summary>
    public BuildingType Building_OnMap_Get_By_ID(string buildingID)
    {
        return BuildingHandler.get.BuildingsOnMap.Values.FirstOrDefault(b => b.data != null && b.data.ID == buildingID);
    }

    /// <summary>
    /// The first building on the map with that name, or null.
    /// </summary>
    public BuildingType Building_OnMap_Get_By_Name(string buildingName)
    {
        return BuildingHandler.get.BuildingsOnMap.Values.FirstOrDefault(b => b.data != null && b.data.Name == buildingName);
    }

    public BuildingType[] GetFieldsOnMap()
    {
        return BuildingHandler.get.BuildingsOnMap.Values.Where(b => b.data != null && b.data.Type == TypesData.TYPE_FIELD).ToArray();
    }

    /// <summary>
    /// A UID for a new building of that type: its catalogue UID (or name) and the lowest number
    /// that no building on the map or in the store uses, e.g. "Field_4" after Field_0..Field_3.
    /// </summary>
    public string GetNewBuildingUID(BuildingData buildingData)
    {
        string prefix = buildingData.Name;
        BuildingData typeData;
        if (buildingData.ID != null && BuildingsTypeData.TryGetValue(buildingData.ID, out typeData) && !string.IsNullOrEmpty(typeData.UID))
        {
            prefix = typeData.UID;
        }

        for (int i = 0; ; i++)
        {
            string uid = prefix + "_" + i;
            if (!BuildingHandler.get.BuildingsOnMap.ContainsKey(uid) && !BuildingHandler.get.DeletedDecorBuildings.Any(b => b.UID == uid))
            {
                return uid;
            }
        }
    }

    #endregion

    #region Stored Decor

    /// <summary>
    /// Keeps a decoration in the store (put back from the map, or won). A copy is kept, because the
    /// decoration's object on the map is destroyed.
    /// </summary>
    public void DeletedDecorBuilding_Add(BuildingData buildingData)
    {
        if (buildingData == null)
        {
            return;
        }
        BuildingHandler.get.DeletedDecorBuildings.Add(GetData(buildingData));
    }

    public int DeletedDecorBuildingCountByID(string buildingID)
    {
        return BuildingHandler.get.DeletedDecorBuildings.Count(b => b.ID == buildingID);
    }

    /// <summary>
    /// The stored decoration of that ID that is placed next (the oldest), or null.
    /// </summary>
    public BuildingData DeletedDecorBuildingGetByID(string buildingID)
    {
        return BuildingHandler.get.DeletedDecorBuildings.FirstOrDefault(b => b.ID == buildingID);
    }

    /// <summary>
    /// Takes the oldest stored decoration of that ID out of the store (it has been placed).
    /// </summary>
    public void DeletedDecorBuildingRemove(string buildingID)
    {
        BuildingData buildingData = DeletedDecorBuildingGetByID(buildingID);
        if (buildingData != null)
        {
            BuildingHandler.get.DeletedDecorBuildings.Remove(buildingData);
        }
    }

    #endregion
}
