using System;

/// <summary>
/// Times on the server's wire are the milliseconds from 1970-01-01 00:00 to the local clock's
/// reading (DateTime.Now), so a reply's time compares directly with DateTime.Now.
/// </summary>
public static class TimeConverter
{
	private static readonly DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

	public static DateTime LongToDateTime(long milliseconds)
	{
		return origin.AddMilliseconds(milliseconds);
	}

	public static long DateTimeToLong(DateTime dateTime)
	{
		return (long)(dateTime - origin).TotalMilliseconds;
	}
}
