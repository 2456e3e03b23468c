/// <summary>
/// The runtime copy of one courier's configuration, filled from CharacterOrderCourierTypeData by
/// the data manager. The courier reads its object type, collision points, move-in and move-out
/// waypoints and their durations; UID is given a fresh value on each spawn.
/// </summary>
public class CharacterOrderCourierData
{
	public string UID;
	public string ID;
	public string Name;
	public string Description;
	public int PercentRandom;
	public float RandomTimeStart;
	public float RandomTimeEnd;
	public GameObjectType CharacterObjectType;
	public float CharacterLocalMoveToTime;
	public float CharacterLocalMoveOutTime;
	public System.Collections.Generic.List<SerializableVector> CharacterLocalMoveToWaypoints;
	public System.Collections.Generic.List<SerializableVector> CharacterLocalMoveOutWaypoints;
	public System.Collections.Generic.List<SerializableVector> CharacterWorldMoveToWaypoints;
	public System.Collections.Generic.List<SerializableVector> CharacterWorldMoveOutWaypoints;
	public System.Collections.Generic.List<SerializableVector> CharacterCollisionVectors;
}
