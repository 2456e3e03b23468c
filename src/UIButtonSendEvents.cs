/// <summary>
/// What a UIButtonSend parameter does on press and release: bounce the target's scale, or send
/// the named method to the target on release.
/// </summary>
public enum UIButtonSendEvents
{
	SCALE_PINGPONG,
	CALL_METHOD
}
