using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's own log: keeps the last lines it was given.
/// </summary>
public class Log : MonoBehaviour
{
	#region Singleton
	public static Log get { get { return Singleton<Log>.Instance; } }
	#endregion

	public List<string> lines = new List<string>();
	public int linesKept = 500;

	public void Set(string line)
	{
		lines.Add(line);
		if (lines.Count > linesKept)
			lines.RemoveAt(0);
	}
}
