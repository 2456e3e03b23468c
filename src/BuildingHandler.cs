using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Owns the buildings: the catalogue, the buildings on the map by UID, the decorations kept in the
/// store, and the building of a farm's map from the server's map reply. New buildings, from the
/// map reply or from the store, are all made by CreateBuilding.
/// </summary>
public class BuildingHandler : MonoBehaviour
{
    #region Members
    public BuildingDataManager buildingDataManager;

    /// <summary>
    /// Parent of every building's root object.
    /// </summary>
    public GameObject buildingsParent;

    /// <summary>
    /// The building catalogue by ID; BuildingDataManager reads it from the building file on first
    /// use.
    /// </summary>
    public Dictionary<string, BuildingData> buildingsTypeData;

    /// <summary>
    /// The buildings on the map by UID (animals included).
    /// </summary>
    public Dictionary<string, BuildingType> BuildingsOnMap = new Dictionary<string, BuildingType>();

    /// <summary>
    /// Decorations put back into the store (or won), waiting to be placed again for free.
    /// </summary>
    public List<BuildingData> DeletedDecorBuildings = new List<BuildingData>();

    /// <summary>
    /// The login whose map is shown.
    /// </summary>
    public string mapLogin;

    /// <summary>
    /// The map state of a decoration that is in the player's store, not on the map.
    /// </summary>
    public const string STATE_STORED = "STORED";
    #endregion

    #region Accessors
    public static BuildingHandler get { get { return Singleton<BuildingHandler>.Instance; } }

    public BuildingDataManager data { get { return buildingDataManager; } }
    #endregion

    #region Map Loading

    /// <summary>
    /// Asks the server for a farm's map (the player's own, or a friend's) and builds it in place of
    /// the map shown now. onComplete runs once the map is built.
    /// </summary>
    public void Network_GetUserMap(string login, Action onComplete = null)
    {
        BGClientHandler.get.GetUserMap(login, delegate(object networkResponseData)
        {
            mapLogin = login;
            Network_UpdateUserMap(networkResponseData);

            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    /// <summary>
    /// The building loader. Every map object becomes a building of its kind, put on its cell and
    /// filled with its saved goods; a paddock's animals come after all the other buildings, so
    /// their paddock exists. On the player's own map, decorations kept in the store (state
    /// "STORED") go to the store's stock instead, and the shells glow for an unclaimed achievement;
    /// a friend's map is shown without its taps.
    /// </summary>
    public void Network_UpdateUserMap(object networkResponseData)
    {
        BGLoadingData.BGUserMapResponse response = networkResponseData as BGLoadingData.BGUserMapResponse;
        if (response == null)
        {
            UIConnectionLost.get.UI_DoVisible();
            return;
        }

        // A reply handed in without Network_GetUserMap is taken for the player's own map.
        bool ownMap = string.IsNullOrEmpty(mapLogin) || mapLogin == UserHandler.get.data.GetLogin;

        Map_Clear(ownMap);

        List<BGLoadingData.BGMapObject> animals = new List<BGLoadingData.BGMapObject>();
        foreach (BGLoadingData.BGMapObject mapObject in response.item)
        {
            BuildingData buildingData = Building_FromMap(mapObject);
            if (buildingData == null)
            {
                continue;
            }

            if (mapObject.state == STATE_STORED)
            {
                if (ownMap)
                {
                    DeletedDecorBuildings.Add(buildingData);
                }
                continue;
            }

            if (buildingData.Type == TypesData.TYPE_ANIMAL)
            {
                animals.Add(mapObject);
                continue;
            }

            Building_Restore(buildingData, mapObject);
        }

        foreach (BGLoadingData.BGMapObject mapObject in animals)
        {
            Building_Restore(Building_FromMap(mapObject), mapObject);
        }

        if (ownMap)
        {
            CharacterNeighborHandler.get.Initialization();
            UIAchievements.get.HighlightShells();
        }
        else
        {
            // A friend's map is only looked at: their buildings keep their models but lose the
            // components that take taps and drags, all but the roadside shop that sells to the player,
            // and their timers stop (a mine's repair ending would pay the player its experience).
            foreach (BuildingType buildingType in BuildingsOnMap.Values.Where(b => b.data.ID != BuildingTypeSpecialBuilding.ID_ROADSIDE_SHOP))
            {
                Destroy((MonoBehaviour)buildingType);
            }
            TimeActionHandler.get.Clear();
        }
    }

    /// <summary>
    /// The building's data as saved on the map: the catalogue entry with the object's UID, cell,
    /// mirroring, slots, state and construction start. Null for an ID the catalogue lacks.
    /// </summary>
    private BuildingData Building_FromMap(BGLoadingData.BGMapObject mapObject)
    {
        BuildingData buildingData = data.GetBuildingDataByID(mapObject.id_type);
        if (buildingData == null)
        {
            Debug.LogError("BuildingHandler: unknown building ID " + mapObject.id_type + " (" + mapObject.id_obj + ")");
            return null;
        }

        buildingData.UID = mapObject.id_obj;
        buildingData.BuildingPosition = new CellVector(mapObject.x, mapObject.y);
        buildingData.Invert = mapObject.invert;
        if (mapObject.slots > 0)
        {
            buildingData.SlotsCount = mapObject.slots;
        }

        TimeAction_FromMap(buildingData.TimeAction, mapObject.state, mapObject.timeStart);

        return buildingData;
    }

    /// <summary>
    /// A saved good as an item: the catalogue copy with the saved UID, state and start. A good
    /// without a start time starts now (a queued product).
    /// </summary>
    private InventoryData Inventory_FromMap(BGLoadingData.BGMapInventory mapInventory)
    {
        InventoryData inventoryData = InventoryHandler.get.data.GetInventoryDataByID(mapInventory.id_type);
        if (inventoryData == null)
        {
            Debug.LogError("BuildingHandler: unknown item ID " + mapInventory.id_type + " (" + mapInventory.id_obj + ")");
            return null;
        }

        if (inventoryData.TimeAction == null)
        {
            inventoryData.TimeAction = new TimeAction();
        }

        inventoryData.UID = mapInventory.id_obj;
        TimeAction_FromMap(inventoryData.TimeAction, string.IsNullOrEmpty(mapInventory.state) ? TypesData.STATE_IN_PROGRESS : mapInventory.state, mapInventory.timeStart);

        return inventoryData;
    }

    /// <summary>
    /// The saved state and start (ms; none: now) of a timer, which then ends its duration later.
    /// </summary>
    private void TimeAction_FromMap(TimeAction timeAction, string state, long timeStart)
    {
        timeAction.State = state;
        timeAction.StartTime = timeStart > 0 ? TimeConverter.LongToDateTime(timeStart) : DateTime.Now;
        timeAction.EndTime = timeAction.StartTime.AddSeconds(timeAction.DurationInSeconds);
    }

    /// <summary>
    /// Makes one saved building and restores it the way each kind expects: on the grid, its
    /// construction resumed, its goods put back, its mirroring applied.
    /// </summary>
    private void Building_Restore(BuildingData buildingData, BGLoadingData.BGMapObject mapObject)
    {
        BuildingType buildingType = CreateBuilding(buildingData, false);
        if (buildingType == null)
        {
            return;
        }

        List<InventoryData> inventories = mapObject.inventory
            .Select(b => Inventory_FromMap(b))
            .Where(b => b != null)
            .ToList();

        if (buildingType is BuildingTypeField)
        {
            BuildingTypeField field = (BuildingTypeField)buildingType;
            field.Building_Place();
            Inventories_Restore(field, inventories);
            field.GI_Check_Invert();
        }
        else if (buildingType is BuildingTypeDecor)
        {
            BuildingTypeDecor decor = (BuildingTypeDecor)buildingType;
            decor.Building_Place();
            Inventories_Restore(decor, inventories);
            // Re-applies a saved mirror (shape and offsets); it takes the decoration off the grid
            // and puts it back with the mirrored shape.
            decor.GI_Check_Invert();
        }
        else if (buildingType is BuildingTypeProductionBuilding)
        {
            BuildingTypeProductionBuilding productionBuilding = (BuildingTypeProductionBuilding)buildingType;
            // Resumes a construction by the saved state: the timer from the saved start, or the
            // finished model.
            productionBuilding.Building_Common();
            productionBuilding.Building_Place();
            Inventories_Restore(productionBuilding, inventories);
            // Starts the oldest queued product.
            productionBuilding.Network_Inventory_Add_Complete();
            productionBuilding.GI_Check_Invert();
        }
        else if (buildingType is BuildingTypeMine)
        {
            BuildingTypeMine mine = (BuildingTypeMine)buildingType;
            mine.SetState(mapObject.state);
            CellHandler.get.AddBuildingAtPosition(mine, buildingData.BuildingPosition);
            Inventories_Restore(mine, inventories);
            mine.GI_Check_Invert();
        }
        else if (buildingType is BuildingTypeAnimal)
        {
            BuildingTypeAnimal animal = (BuildingTypeAnimal)buildingType;
            BuildingTypeAnimalPaddock paddock = Building_Paddock_Find(animal);
            if (paddock == null)
            {
                Debug.LogError("BuildingHandler: no paddock for " + buildingData.UID);
                BuildingsOnMap.Remove(buildingData.UID);
                animal.GI_Destroy();
                return;
            }
            paddock.Network_Building_Child_Add(animal, animal);
            Inventories_Restore(animal, inventories);
        }
        else if (buildingType is BuildingTypeBase)
        {
            // Paddock, tree, obstacle, special building. An item handed to an obstacle is a
            // clearing tool, so it gets no saved goods.
            ((BuildingTypeBase)buildingType).Building_Place();
            if (!(buildingType is BuildingTypeObstacle))
            {
                Inventories_Restore(buildingType, inventories);
            }
        }

        BuildingsOnMap[buildingData.UID] = buildingType;
    }

    private void Inventories_Restore(BuildingType buildingType, List<InventoryData> inventories)
    {
        for (int i = 0; i < inventories.Count; i++)
        {
            buildingType.Network_Inventory_Add(inventories[i]);
        }
    }

    /// <summary>
    /// The paddock an animal lives in: the one of its required ID under the animal's saved cell,
    /// or else the first of that ID with room.
    /// </summary>
    private BuildingTypeAnimalPaddock Building_Paddock_Find(BuildingTypeAnimal animal)
    {
        string paddockID = (animal.data.RequireBuildingID != null && animal.data.RequireBuildingID.Count > 0) ? animal.data.RequireBuildingID[0] : null;

        BuildingTypeAnimalPaddock paddock = CellHandler.get.GetBuildingAtPosition(animal.data.BuildingPosition) as BuildingTypeAnimalPaddock;
        if (paddock != null && paddock.data.ID == paddockID)
        {
            return paddock;
        }

        return BuildingsOnMap.Values
            .OfType<BuildingTypeAnimalPaddock>()
            .FirstOrDefault(b => b.data.ID == paddockID && b.GetCanAddAnimal);
    }

    /// <summary>
    /// Destroys the buildings of the map shown now, empties the grid and drops their timers. The
    /// store's stock is kept when a friend's map comes next.
    /// </summary>
    private void Map_Clear(bool ownMap)
    {
        List<GameObject> buildingObjects = new List<GameObject>();
        foreach (Transform child in buildingsParent.transform)
        {
            buildingObjects.Add(child.gameObject);
        }
        for (int i = 0; i < buildingObjects.Count; i++)
        {
            Destroy(buildingObjects[i]);
        }

        BuildingsOnMap.Clear();
        CellHandler.get.Clear();
        TimeActionHandler.get.Clear();

        if (ownMap)
        {
            DeletedDecorBuildings.Clear();
        }
    }

    #endregion

    #region Creation

    /// <summary>
    /// Makes a building on the map from its data: a root object under buildingsParent at
    /// data.BuildingPosition carrying the component of its kind (data.Type), set up by that
    /// component's GI_Init. It is not put on the grid or registered here.
    ///
    /// fromStore: a building the player is buying (the store spawns it where it is dragged from,
    /// then the drag places or discards it). It gets a new UID ("Field_4"), or the UID of the
    /// stored decoration that will be placed for free, and no saved state, so a production
    /// building starts its construction when placed. An animal bought this way waits for its
    /// paddock instead of standing idle.
    /// </summary>
    public BuildingType CreateBuilding(BuildingData buildingData, bool fromStore)
    {
        if (buildingData == null)
        {
            return null;
        }

        if (buildingData.TimeAction == null)
        {
            buildingData.TimeAction = new TimeAction();
        }

        if (fromStore)
        {
            BuildingData storedDecor = buildingData.Type == TypesData.TYPE_DECOR ? data.DeletedDecorBuildingGetByID(buildingData.ID) : null;
            buildingData.UID = storedDecor != null ? storedDecor.UID : data.GetNewBuildingUID(buildingData);
            buildingData.TimeAction.State = null;
        }

        GameObject buildingObject = GOM.CreateObjectWorld(buildingsParent, CellHandler.get.CellVectorToWorldPosition(buildingData.BuildingPosition), Vector3.one, buildingData.UID);

        BuildingType buildingType = null;

        if (buildingData.Type == TypesData.TYPE_FIELD)
        {
            BuildingTypeField field = buildingObject.AddComponent<BuildingTypeField>();
            field.data = buildingData;
            field.GI_Init();
            buildingType = field;
        }
        else if (buildingData.Type == TypesData.TYPE_DECOR)
        {
            BuildingTypeDecor decor = buildingObject.AddComponent<BuildingTypeDecor>();
            decor.data = buildingData;
            decor.GI_Init();
            buildingType = decor;
        }
        else if (buildingData.Type == TypesData.TYPE_PRODUCTION_BUILDING)
        {
            BuildingTypeProductionBuilding productionBuilding = buildingObject.AddComponent<BuildingTypeProductionBuilding>();
            productionBuilding.data = buildingData;
            productionBuilding.GI_Init();
            buildingType = productionBuilding;
        }
        else if (buildingData.Type == TypesData.TYPE_ANIMAL)
        {
            BuildingTypeAnimal animal = buildingObject.AddComponent<BuildingTypeAnimal>();
            animal.data = buildingData;
            // A saved animal stands idle in its paddock; a bought one is hungry once it is placed.
            animal.GI_Init(!fromStore);
            animal.Building_ResetPosition();
            buildingType = animal;
        }
        else if (buildingData.Type == TypesData.TYPE_ANIMAL_PADDOCK)
        {
            buildingType = Building_Init(buildingObject.AddComponent<BuildingTypeAnimalPaddock>(), buildingData);
        }
        else if (buildingData.Type == TypesData.TYPE_PRODUCTION_TREE)
        {
            buildingType = Building_Init(buildingObject.AddComponent<BuildingTypeProductionTree>(), buildingData);
        }
        else if (buildingData.Type == TypesData.TYPE_MINE)
        {
            BuildingTypeMine mine = buildingObject.AddComponent<BuildingTypeMine>();
            mine.data = buildingData;
            mine.GI_Init();
            buildingType = mine;
        }
        else if (buildingData.Type == TypesData.TYPE_OBSTACLE)
        {
            buildingType = Building_Init(buildingObject.AddComponent<BuildingTypeObstacle>(), buildingData);
        }
        else if (buildingData.Type == TypesData.TYPE_SPECIAL_BUILDING)
        {
            buildingType = Building_Init(buildingObject.AddComponent<BuildingTypeSpecialBuilding>(), buildingData);
        }
        else
        {
            Debug.LogError("BuildingHandler: unknown building type " + buildingData.Type + " (" + buildingData.ID + ")");
            Destroy(buildingObject);
        }

        return buildingType;
    }

    private BuildingType Building_Init(BuildingTypeBase building, BuildingData buildingData)
    {
        building.data = buildingData;
        building.GI_Init();
        return building;
    }

    #endregion
}
