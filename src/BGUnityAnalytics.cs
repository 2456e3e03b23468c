using GameAnalyticsSDK.Events;

/// <summary>
/// The game's event analytics: an event of a category with a value and, optionally, one named
/// parameter. Each event is reported to the analytics SDK as a design event whose id joins the
/// parts with ':' ("CATEGORY_INTERACTION:EVENT_INTERACTION_ORDER_DONE_STRING:5").
/// </summary>
public class BGUnityAnalytics
{
	public static readonly BGUnityAnalytics Instance = new BGUnityAnalytics();

	/// <summary>
	/// The parts: category, event name, value and, optionally, a parameter's name and value.
	/// </summary>
	public void SubmitEvent(params string[] parts)
	{
		GA_Design.NewEvent(string.Join(":", parts));
	}

	/// <summary>
	/// The first ruby spend after a purchase: the value is what the rubies were spent on.
	/// </summary>
	public void SubmitFirstBuyEvent(params string[] parts)
	{
		SubmitEvent(parts);
	}
}
