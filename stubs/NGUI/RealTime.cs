// UI toolkit replacement: the real-clock time that the toolkit's callers read.
using UnityEngine;

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
}
