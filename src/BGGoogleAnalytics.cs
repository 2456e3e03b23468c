using GameAnalyticsSDK.Events;

/// <summary>
/// The game's action analytics: what the player did (a speed-up, an order, a sale, ...) with the
/// player's level and, where rubies were spent, their number. Each action is reported to the
/// analytics SDK as a design event "Category:Action:Level", with the rubies as its value.
/// </summary>
public class BGGoogleAnalytics
{
	public static readonly BGGoogleAnalytics Instance = new BGGoogleAnalytics();

	/// <summary>A pack of the store tapped.</summary>
	public void PackTap(string productID, int level)
	{
		Send("PackTap", productID, level);
	}

	/// <summary>Something finished with rubies ("Crop", "Building", "Advertising", ...).</summary>
	public void SpeedUp(string what, int level)
	{
		Send("SpeedUp", what, level);
	}

	public void SpeedUp(string what, int level, int rubies)
	{
		Send("SpeedUp", what, level, rubies);
	}

	/// <summary>The first ruby spend after a purchase ("Speedup-Crop", ...).</summary>
	public void FBAfterPurchase(string what, int level)
	{
		Send("FirstBuyAfterPurchase", what, level);
	}

	public void FBAfterPurchase(string what, int level, int rubies)
	{
		Send("FirstBuyAfterPurchase", what, level, rubies);
	}

	/// <summary>A production slot bought for a building (its name).</summary>
	public void IncrementSlot(string buildingName, int level, int rubies)
	{
		Send("IncrementSlot", buildingName, level, rubies);
	}

	/// <summary>An order sent or removed ("Done", "Golden remove", ...).</summary>
	public void Order(string action, int level)
	{
		Send("Order", action, level);
	}

	/// <summary>A roadside shop action ("Create", "Buy bot", "sold", ...).</summary>
	public void RSS(string action, int level)
	{
		Send("RSS", action, level);
	}

	/// <summary>A newspaper action ("Bought").</summary>
	public void News(string action, int level)
	{
		Send("News", action, level);
	}

	private void Send(string category, string action, int level)
	{
		GA_Design.NewEvent(category + ":" + action + ":" + level);
	}

	private void Send(string category, string action, int level, int rubies)
	{
		GA_Design.NewEvent(category + ":" + action + ":" + level, rubies);
	}
}
