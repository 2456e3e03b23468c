using UnityEngine;

/// <summary>
/// Plain data for one prize box; boxObject is the scene object showing it.
/// </summary>
public class FortuneBox   {

	public string UID;
	public string typeID;
	public string state;
	public int index;
	public int count;
	public bool isDone;
	public bool canBuy;
	public int gold;
	public GameObject boxObject;
}
