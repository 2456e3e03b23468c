/// <summary>
/// The states of a time action; the names are the TypesData.STATE_* strings where both exist.
/// </summary>
public enum TimeActionState
{
	READY,
	BUILT,
	IN_PROGRESS,
	MOVING,
	PLACING
}
