using UnityEngine;

public class VFXDataManager : MonoBehaviour
{
	/// <summary>
	/// Copies a row of the effects file field by field; the vectors and the look are shared with the
	/// row.
	/// </summary>
	public VFXData GetDataFromTypeData(VFXTypeData typeData)
	{
		return new VFXData()
		{
			ID = typeData.ID,
			UID = typeData.UID,
			Type = typeData.Type,
			VFXType = typeData.VFXType,
			SpeedTime = typeData.SpeedTime,
			BorderLeftUp = typeData.BorderLeftUp,
			BorderRightDown = typeData.BorderRightDown,
			GenerateCount = typeData.GenerateCount
		};
	}
}
