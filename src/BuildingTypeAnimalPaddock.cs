using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A paddock: the home of the animals whose first required building ID is this paddock's ID. It
/// holds up to SlotsCount animals, keeps the pool of cells they walk to, keeps them drawn in front
/// of each other by depth, and a tap opens the paddock menu with the feed and the collect tool.
/// </summary>
public class BuildingTypeAnimalPaddock : MonoBehaviour, BuildingType, CellObject
{
	[System.NonSerialized] public GameObject buildingObjectParent;
	[System.NonSerialized] public ViewTool buildingObjectViewTool;
	[System.NonSerialized] public PolygonCollider2D polygonCollider;
	public bool Placed;

	/// <summary>
	/// The animals living here, in the order they came.
	/// </summary>
	public List<BuildingTypeAnimal> buildingChilds = new List<BuildingTypeAnimal>();

	/// <summary>
	/// Cells the animals may walk to. An animal takes its next target out of the pool and gives
	/// back the cell it leaves, so two animals never head for the same cell.
	/// </summary>
	public List<CellVector> buildingChildsMovePositions = new List<CellVector>();

	public List<CellVector> Shape
	{
		get { return data.BuildingCellShape; }
		set { data.BuildingCellShape = value; }
	}

	public CellVector Position
	{
		get { return data.BuildingPosition; }
		set { data.BuildingPosition = value; }
	}

	public BuildingData data { get; set; }

	public Dictionary<string, InventoryData> inventoryInReady { get; set; }

	public InventoryData inventoryCurrent { get; set; }

	public GameObject buildingRoot { get; set; }

	public GameObject buildingObject { get; set; }

	/// <summary>
	/// True while fewer animals live here than the paddock has slots. A paddock without a slot
	/// count takes one animal per two cells, so the walk pool never runs empty.
	/// </summary>
	public bool GetCanAddAnimal
	{
		get
		{
			buildingChilds.RemoveAll(b => b == null);
			int slots = data.SlotsCount > 0 ? data.SlotsCount : Mathf.Max(1, Shape.Count / 2);
			return buildingChilds.Count < slots;
		}
	}

	public void OnClick()
	{
		UICMAnimalPaddock.get.UI_DoVisible_ByType(this);
	}

	public void OnPress(bool pressed)
	{
		GI_Object_SetColor(pressed ? Color.gray : Color.white);
	}

	/// <summary>
	/// A newly bought animal moves in on the cell it was dropped on, is registered on the map and
	/// is announced to the server. Gold is charged by the animal itself.
	/// </summary>
	public void Building_Child_Add(BuildingType buildingTypeChild, object buildingChildObject)
	{
		BuildingTypeAnimal animal = buildingChildObject as BuildingTypeAnimal;

		Building_Child_Attach(animal, animal.GetCellPosition);

		BuildingHandler.get.data.Building_OnMap_Add(animal);
		// The animal is not Placed, so this sends a first placement with its cell.
		animal.Network_Building_Place();
	}

	/// <summary>
	/// An animal restored from the server map moves in without being charged or announced. It keeps
	/// its saved cell when that cell lies in the paddock.
	/// </summary>
	public void Network_Building_Child_Add(BuildingType buildingTypeChild, object buildingChildObject)
	{
		BuildingTypeAnimal animal = buildingChildObject as BuildingTypeAnimal;

		Building_Child_Attach(animal, animal.data.BuildingPosition);
	}

	private void Building_Child_Attach(BuildingTypeAnimal animal, CellVector cell)
	{
		animal.buildingAnimalPaddock = this;
		// An animal that lives here stays here: dragging it no longer moves (or re-buys) it.
		animal.onDragLock = true;

		if (!buildingChilds.Contains(animal))
		{
			buildingChilds.Add(animal);
		}

		// Animals stand on the paddock's cells without taking them on the grid, so the paddock
		// stays the building found there. A cell outside the paddock is replaced by a random one
		// of the walk pool.
		if (!GetPaddockCells().Contains(cell))
		{
			cell = buildingChildsMovePositions.Count > 0
				? buildingChildsMovePositions[Random.Range(0, buildingChildsMovePositions.Count)]
				: GetCellPosition;
		}

		animal.data.BuildingPosition = cell;
		animal.Building_SetPosition(cell);

		Building_Child_Handle();
	}

	/// <summary>
	/// Sets the depth of every animal here: all above the paddock, and the ones further forward
	/// (smaller z) above the ones behind them. Each animal gets five depth steps, so its product,
	/// drawn four above it, stays below the next animal.
	/// </summary>
	public void Building_Child_Handle()
	{
		buildingChilds.RemoveAll(b => b == null);

		List<BuildingTypeAnimal> childsByDepth = buildingChilds
			.Where(b => b.buildingRoot != null && b.buildingObjectViewTool != null)
			.OrderByDescending(b => b.buildingRoot.transform.position.z)
			.ToList();

		int depth = GetDepthByPosition;

		for (int i = 0; i < childsByDepth.Count; i++)
		{
			int childDepth = depth + (i + 1) * 5;
			childsByDepth[i].buildingObjectViewTool.SetDepth(childDepth);

			if (childsByDepth[i].buildingInventoryObjectViewTool != null)
			{
				childsByDepth[i].buildingInventoryObjectViewTool.SetDepth(childDepth + 4);
			}
		}
	}

	public void Network_Inventory_Add(InventoryData inventoryItem)
	{
	}

	public void Inventory_SpeedUp(int speedUpCost)
	{
	}

	public void Building_SpeedUp(int speedUpCost)
	{
	}

	public void Building_Place()
	{
		CellHandler.get.AddObjectAtPosition(this, GetCellPosition);
		Placed = true;
	}

	public void Building_SetCollision()
	{
		polygonCollider = GOM.CreatePolygonCollider(buildingRoot, GOM.SerializableVectorToVector(data.BuildingCollisionVectors));
	}

	public void Building_ResetPosition()
	{
		GetBuildingWorldPosition = CellHandler.get.CellVectorToWorldPosition(Position, Shape);
		GI_Object_SetDepth();
	}

	/// <summary>
	/// The paddock's cells on the map: its shape counted from its position.
	/// </summary>
	public List<CellVector> GetPaddockCells()
	{
		return Shape.Select(b => new CellVector(Position.x + b.x, Position.y + b.y)).ToList();
	}

	public void GI_Init()
	{
		buildingRoot = gameObject;
		inventoryInReady = new Dictionary<string, InventoryData>();

		buildingObjectParent = GOM.CreateObjectLocal(gameObject, Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);

		GI_Object_Load(data.BuildingType);
		Building_SetCollision();
		Building_ResetPosition();

		buildingChildsMovePositions = GetPaddockCells();
	}

	public void GI_Object_Load(GameObjectType objectType)
	{
		buildingObject = GOM.InstantiatePoolObjectWorld(buildingObjectParent, objectType.Vector, objectType.ScaleVector, objectType.objectName);
		buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
		GI_Object_SetDepth();
	}

	public void GI_Object_SetDepth()
	{
		buildingObjectViewTool.SetDepth(GetDepthByPosition);
		Building_Child_Handle();
	}

	public void GI_Object_SetColor(Color buildingColor)
	{
		buildingObjectViewTool.SetColor(buildingColor);
	}

	public CellVector GetCellPosition
	{
		get { return CellHandler.get.WorldPositionToCellVector(GetBuildingWorldPosition); }
	}

	public Vector3 GetWorldPosition
	{
		get { return CellHandler.get.CellVectorToWorldPosition(GetCellPosition, Shape); }
	}

	public Vector3 GetBuildingWorldPosition
	{
		get { return buildingRoot.transform.position; }
		set { buildingRoot.transform.position = GOM.ZeroY(value); }
	}

	public int GetDepthByPosition
	{
		get { return CellHandler.get.cellDepthMinusValue - (int)GetWorldPosition.z; }
	}
}
