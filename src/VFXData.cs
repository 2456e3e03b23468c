/// <summary>
/// An ambient effect as VFXHandler creates it: a copy of a VFXTypeData row. BorderLeftUp is the x
/// range (min, max) and BorderRightDown the y range of the area the effect moves in.
/// </summary>
public class VFXData : VFXTypeData
{
}
