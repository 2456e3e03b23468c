using System;

/// <summary>
/// A timed job (a crop growing, a product in the making, a building under construction): it runs
/// from StartTime for DurationInSeconds, until EndTime. In data files only DurationInSeconds is
/// written (&lt;TimeAction&gt;&lt;DurationInSeconds&gt;10&lt;/DurationInSeconds&gt;&lt;/TimeAction&gt;); the
/// game starts a copy of it when the job begins. State holds the server's state of the job
/// (TypesData.STATE_*). A job that was sped up counts as complete.
/// </summary>
[Serializable]
public class TimeAction
{
	public string Type;
	public int DurationInSeconds;
	public DateTime StartTime;
	public DateTime EndTime;
	public string State;
	public bool SpeedUp;

	public TimeAction()
	{
	}

	/// <summary>
	/// A job of the given length that started at startTime, so it ends durationInSeconds later.
	/// </summary>
	public TimeAction(string type, int durationInSeconds, DateTime startTime, string state = "")
	{
		Type = type;
		DurationInSeconds = durationInSeconds;
		StartTime = startTime;
		EndTime = startTime.AddSeconds(durationInSeconds);
		State = state;
	}

	/// <summary>
	/// The part of the time from StartTime to EndTime that has passed, from 0 to 1. A job whose end
	/// is not after its start, or that was sped up, gives 1.
	/// </summary>
	public float PercentageComplete
	{
		get
		{
			if (SpeedUp)
			{
				return 1f;
			}

			double total = (EndTime - StartTime).TotalSeconds;

			if (total <= 0)
			{
				return 1f;
			}

			double passed = (DateTime.Now - StartTime).TotalSeconds;

			return (float)Math.Min(1.0, Math.Max(0.0, passed / total));
		}
	}

	/// <summary>
	/// The time left until EndTime; zero once it has passed or the job was sped up.
	/// </summary>
	public TimeSpan RemainingTime
	{
		get
		{
			if (SpeedUp)
			{
				return TimeSpan.Zero;
			}

			TimeSpan remaining = EndTime - DateTime.Now;

			return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
		}
	}
}
