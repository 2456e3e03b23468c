using GameAnalyticsSDK.Events;

/// <summary>
/// The store's analytics: the store opened by the player, a pack tapped, a purchase completed.
/// Reported to the analytics SDK through the GA_* events.
/// </summary>
public class BGGameAnalytics
{
	public static readonly BGGameAnalytics Instance = new BGGameAnalytics();

	public void SubmitIAPOpen()
	{
		GA_Design.NewEvent("IAP:Open");
	}

	public void SubmitIAPClick(string productID)
	{
		GA_Design.NewEvent("IAP:Click:" + productID);
	}

	/// <summary>
	/// A completed purchase, with the store's receipt and signature. amount is in cents of
	/// currency ("USD" when billing gives no currency); itemType is "ruby" or "gold".
	/// </summary>
	public void SubmitIAPPurchase(string productID, string currency, int amount, string receipt, string signature)
	{
		string itemType = productID.Contains("ruby") ? "ruby" : "gold";
		GA_Business.NewEventGooglePlay(string.IsNullOrEmpty(currency) ? "USD" : currency, amount, itemType, productID, "Shop", receipt, signature);
	}
}
