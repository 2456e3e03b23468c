// Stand-in for the device's local notifications: keeps the notifications scheduled (time, title, text) until cancelled; nothing is shown.
using System;
using System.Collections.Generic;

/// <summary>A notification waiting for its time.</summary>
public class LocalNotification
{
	public string Title;
	public string Text;
	public DateTime FireTime;
}

/// <summary>
/// The device's notification schedule. Schedule adds one; CancelAll
/// removes them. Scheduled lists what is waiting, in the order it was scheduled.
/// </summary>
public static class LocalNotifications
{
	private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

	public static List<LocalNotification> Scheduled
	{
		get { return new List<LocalNotification>(scheduled); }
	}

	public static void Schedule(string title, string text, DateTime fireTime)
	{
		scheduled.Add(new LocalNotification { Title = title, Text = text, FireTime = fireTime });
	}

	public static void CancelAll()
	{
		scheduled.Clear();
	}
}
