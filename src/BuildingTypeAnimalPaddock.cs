using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A paddock: the home of the animals whose first required building ID is this paddock's ID. It
/// holds up to SlotsCount animals, keeps the pool of cells they walk to, keeps them drawn in front
/// of each other by depth, and a tap opens the paddock menu with the feed and the collect tool.
/// </summary>
public class BuildingTypeAnimalPaddock : BuildingTypeBase
{
	/// <summary>
	/// The animals living here, in the order they came.
	/// </summary>
	public List<BuildingTypeAnimal> buildingChilds = new List<BuildingTypeAnimal>();

	/// <summary>
	/// Cells the animals may walk to. An animal takes its next target out of the pool and gives
	/// back the cell it leaves, so two animals never head for the same cell.
	/// </summary>
	public List<CellVector> buildingChildsMovePositions = new List<CellVector>();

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
		if (!CellHandler.get.ShapeCells(Shape, Position).Contains(cell))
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

	public override void GI_Init()
	{
		base.GI_Init();
		buildingChildsMovePositions = CellHandler.get.ShapeCells(Shape, Position);
	}

	/// <summary>
	/// The animals are drawn in front of the paddock.
	/// </summary>
	public override void GI_Object_SetDepth()
	{
		base.GI_Object_SetDepth();
		Building_Child_Handle();
	}
}
