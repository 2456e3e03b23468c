using System;
using System.Xml.Serialization;

/// <summary>
/// A cell of the map grid, or an offset between cells. Data files write it as
/// &lt;CellVector x="2" y="0"/&gt;. Two cell vectors are equal when x and y are.
/// </summary>
[Serializable]
public struct CellVector
{
	[XmlAttribute]
	public int x;

	[XmlAttribute]
	public int y;

	public CellVector(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static CellVector operator +(CellVector a, CellVector b)
	{
		return new CellVector(a.x + b.x, a.y + b.y);
	}

	public static bool operator ==(CellVector a, CellVector b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(CellVector a, CellVector b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is CellVector && this == (CellVector)obj;
	}

	public override int GetHashCode()
	{
		return x * 397 ^ y;
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
