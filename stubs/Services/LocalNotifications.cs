// Stand-in for the device's local notifications: keeps the notifications scheduled (time, title, text) until cancelled; nothing is shown.
using System;
using System.Collections.Generic;

/// <summary>A notification waiting for its time.</summary>
public class LocalNotification
{
	public int Id;
	public string Title;
	public string Text;
	public DateTime FireTime;
}

/// <summary>
/// The device's notification schedule. Schedule adds one and answers its id; Cancel / CancelAll
/// remove them. Scheduled lists what is waiting, in the order it was scheduled.
/// </summary>
public static class LocalNotifications
{
	private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();
	private static int lastId;

	public static List<LocalNotification> Scheduled
	{
		get { return new List<LocalNotification>(scheduled); }
	}

	public static int Schedule(string title, string text, DateTime fireTime)
	{
		lastId++;
		scheduled.Add(new LocalNotification { Id = lastId, Title = title, Text = text, FireTime = fireTime });
		return lastId;
	}

	public static void Cancel(int id)
	{
		scheduled.RemoveAll(n => n.Id == id);
	}

	public static void CancelAll()
	{
		scheduled.Clear();
	}

	/// <summary>Back to the start: nothing scheduled.</summary>
	public static void Reset()
	{
		scheduled.Clear();
		lastId = 0;
	}
}
