/// <summary>
/// One row of the hint data file: the language key of a hint.
/// </summary>
public class HintTypeData
{
	public string ID;
}
