/// <summary>
/// An ambient effect as VFXHandler creates it, converted from a VFXTypeData row. BorderLeftUp is
/// the x range (min, max) and BorderRightDown the y range of the area the effect moves in.
/// </summary>
public class VFXData
{
	public string ID;
	public string UID;
	public string Type;
	public GameObjectType VFXType;
	public float SpeedTime;
	public SerializableVector BorderLeftUp;
	public SerializableVector BorderRightDown;
	public int GenerateCount;
}
