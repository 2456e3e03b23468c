using GameAnalyticsSDK.Events;

/// <summary>
/// The game's event analytics: an event of a category with a value and, optionally, one named
/// parameter. Each event is reported to the analytics SDK as a design event whose id joins the
/// parts with ':' ("CATEGORY_INTERACTION:EVENT_INTERACTION_ORDER_DONE_STRING:5").
/// </summary>
public class BGUnityAnalytics
{
	private static BGUnityAnalytics instance;

	public static BGUnityAnalytics Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new BGUnityAnalytics();
			}
			return instance;
		}
	}

	public void SubmitEvent(string category, string eventName, string value)
	{
		GA_Design.NewEvent(string.Join(":", category, eventName, value));
	}

	public void SubmitEvent(string category, string eventName, string value, string parameterName, string parameterValue)
	{
		GA_Design.NewEvent(string.Join(":", category, eventName, value, parameterName, parameterValue));
	}

	/// <summary>
	/// The first ruby spend after a purchase: what the rubies were spent on, optionally with one
	/// named parameter.
	/// </summary>
	public void SubmitFirstBuyEvent(string category, string eventName, string spentOn)
	{
		GA_Design.NewEvent(string.Join(":", category, eventName, spentOn));
	}

	public void SubmitFirstBuyEvent(string category, string eventName, string spentOn, string parameterName, string parameterValue)
	{
		GA_Design.NewEvent(string.Join(":", category, eventName, spentOn, parameterName, parameterValue));
	}
}
