using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The map's cell grid: 40 x 40 square cells of one world unit on the ground plane (x and z; y is
/// height). Cell (0,0) has its centre at world (-20, 0, -20), so cell (x,y) is centred at
/// (x - 20, 0, y - 20). A building's Position is its bottom-left cell and its BuildingCellShape
/// lists the cells it covers relative to that cell. Each cell remembers what was put on it; a cell
/// can hold more than one object (an animal stands on its paddock's cells).
/// </summary>
public class CellHandler : MonoBehaviour
{
    public const int cellCountX = 40;
    public const int cellCountY = 40;
    public const float cellSize = 1f;

    /// <summary>
    /// World position of the centre of cell (0,0).
    /// </summary>
    public Vector3 cellOrigin = new Vector3(-20f, 0f, -20f);

    /// <summary>
    /// Depth of an object standing at world z = 0. Objects further back (larger z) get a smaller
    /// depth, so they are drawn behind.
    /// </summary>
    public int cellDepthMinusValue = 20000;

    /// <summary>
    /// The grid overlay that is shown while a building is dragged.
    /// </summary>
    public GameObject mapShadowParent;

    // Occupants of every cell, and the cells each occupant holds (so it can be removed whole).
    private List<object>[,] cells = new List<object>[cellCountX, cellCountY];
    private Dictionary<object, List<CellVector>> occupiedCells = new Dictionary<object, List<CellVector>>();

    public static CellHandler get { get { return Singleton<CellHandler>.Instance; } }

    #region Conversion

    /// <summary>
    /// The cell that contains the world point (the nearest cell centre). Points outside the map
    /// give cells outside 0..39.
    /// </summary>
    public CellVector WorldPositionToCellVector(Vector3 worldPosition)
    {
        int x = Mathf.FloorToInt((worldPosition.x - cellOrigin.x) / cellSize + 0.5f);
        int y = Mathf.FloorToInt((worldPosition.z - cellOrigin.z) / cellSize + 0.5f);
        return new CellVector(x, y);
    }

    /// <summary>
    /// The world position of the centre of the cell, on the ground (y = 0).
    /// </summary>
    public Vector3 CellVectorToWorldPosition(CellVector cellPosition)
    {
        return new Vector3(cellOrigin.x + cellPosition.x * cellSize, 0f, cellOrigin.z + cellPosition.y * cellSize);
    }

    /// <summary>
    /// The position of a building whose bottom-left cell is cellPosition. The shape is only
    /// allowed to move the point inside that cell, toward the middle of the shape, so that
    /// WorldPositionToCellVector of the result is cellPosition again.
    /// </summary>
    public Vector3 CellVectorToWorldPosition(CellVector cellPosition, List<CellVector> shape)
    {
        Vector3 position = CellVectorToWorldPosition(cellPosition);
        if (shape == null || shape.Count == 0)
        {
            return position;
        }

        float sumX = 0f;
        float sumY = 0f;
        for (int i = 0; i < shape.Count; i++)
        {
            sumX += shape[i].x;
            sumY += shape[i].y;
        }

        // The middle of the shape, kept just inside the bottom-left cell.
        float offsetX = Mathf.Clamp(sumX / shape.Count, -0.45f, 0.45f) * cellSize;
        float offsetY = Mathf.Clamp(sumY / shape.Count, -0.45f, 0.45f) * cellSize;
        return position + new Vector3(offsetX, 0f, offsetY);
    }

    #endregion

    #region Placement

    public bool IsInside(CellVector cellPosition)
    {
        return cellPosition.x >= 0 && cellPosition.x < cellCountX && cellPosition.y >= 0 && cellPosition.y < cellCountY;
    }

    /// <summary>
    /// True when every cell of the shape, put at the position, lies on the map and holds nothing.
    /// A null or empty shape stands for the single cell at the position.
    /// </summary>
    public bool CanObjectBePlacedAtPosition(List<CellVector> shape, CellVector cellPosition)
    {
        List<CellVector> shapeCells = ShapeCells(shape, cellPosition);
        for (int i = 0; i < shapeCells.Count; i++)
        {
            CellVector cell = shapeCells[i];
            if (!IsInside(cell))
            {
                return false;
            }
            if (cells[cell.x, cell.y] != null && cells[cell.x, cell.y].Count > 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Puts the object on the cells of its shape at the position. An object already on the grid is
    /// taken off its old cells first, so a second call moves it instead of doubling it. Cells
    /// outside the map are skipped.
    /// </summary>
    public void AddObjectAtPosition(CellObject cellObject, CellVector cellPosition)
    {
        Occupy(cellObject, cellObject.Shape, cellPosition);
    }

    /// <summary>
    /// The same for a building that is not a CellObject (the mine and the other special kinds that
    /// the loader puts on the map).
    /// </summary>
    public void AddBuildingAtPosition(BuildingType building, CellVector cellPosition)
    {
        Occupy(building, building.data != null ? building.data.BuildingCellShape : null, cellPosition);
    }

    /// <summary>
    /// Frees every cell that the object holds. An object that is not on the grid is ignored.
    /// </summary>
    public void RemoveObject(CellObject cellObject)
    {
        Release(cellObject);
    }

    /// <summary>
    /// The building standing on the cell: the first object put there (a paddock before the animals
    /// on it), or null for an empty cell or a cell outside the map.
    /// </summary>
    public BuildingType GetBuildingAtPosition(CellVector cellPosition)
    {
        if (!IsInside(cellPosition) || cells[cellPosition.x, cellPosition.y] == null)
        {
            return null;
        }

        List<object> occupants = cells[cellPosition.x, cellPosition.y];
        for (int i = 0; i < occupants.Count; i++)
        {
            BuildingType building = occupants[i] as BuildingType;
            // A destroyed building compares equal to null through the engine's object rules.
            if (building != null && !(building is Object && (Object)building == null))
            {
                return building;
            }
        }
        return null;
    }

    /// <summary>
    /// Empties the whole grid (used before another farm's map is built).
    /// </summary>
    public void Clear()
    {
        cells = new List<object>[cellCountX, cellCountY];
        occupiedCells.Clear();
    }

    private void Occupy(object occupant, List<CellVector> shape, CellVector cellPosition)
    {
        Release(occupant);

        List<CellVector> taken = new List<CellVector>();
        List<CellVector> shapeCells = ShapeCells(shape, cellPosition);
        for (int i = 0; i < shapeCells.Count; i++)
        {
            CellVector cell = shapeCells[i];
            if (!IsInside(cell))
            {
                continue;
            }
            if (cells[cell.x, cell.y] == null)
            {
                cells[cell.x, cell.y] = new List<object>();
            }
            cells[cell.x, cell.y].Add(occupant);
            taken.Add(cell);
        }
        occupiedCells[occupant] = taken;
    }

    private void Release(object occupant)
    {
        List<CellVector> taken;
        if (occupant == null || !occupiedCells.TryGetValue(occupant, out taken))
        {
            return;
        }

        for (int i = 0; i < taken.Count; i++)
        {
            List<object> occupants = cells[taken[i].x, taken[i].y];
            if (occupants != null)
            {
                occupants.Remove(occupant);
            }
        }
        occupiedCells.Remove(occupant);
    }

    /// <summary>
    /// The map cells of the shape put at the position; a null or empty shape stands for the
    /// position's own cell.
    /// </summary>
    public List<CellVector> ShapeCells(List<CellVector> shape, CellVector cellPosition)
    {
        List<CellVector> result = new List<CellVector>();
        if (shape == null || shape.Count == 0)
        {
            result.Add(cellPosition);
            return result;
        }

        for (int i = 0; i < shape.Count; i++)
        {
            result.Add(cellPosition + shape[i]);
        }
        return result;
    }

    #endregion
}
