using System.Collections.Generic;

/// <summary>
/// An object that takes cells on the map grid: the cells of its Shape, counted from its Position
/// (the bottom-left cell).
/// </summary>
public interface CellObject
{
	List<CellVector> Shape { get; set; }

	CellVector Position { get; set; }
}
