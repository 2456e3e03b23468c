// Stand-in helper (not part of any service's API): puts every outside-service stand-in (social sign-in, play services, billing, notifications, analytics) back to its starting state.
/// <summary>
/// For tests: ResetAll gives a logged-out social session, disconnected play services with no
/// steps, a fresh billing service with its listed products and no paid marks, no scheduled notifications
/// and no analytics events.
/// </summary>
public static class ServiceStandIns
{
	public static void ResetAll()
	{
		Facebook.Unity.FacebookSession.Reset();
		GooglePlayManager.ResetStandIn();
		AndroidInAppPurchaseManager.ResetInstance();
		LocalNotifications.Reset();
		GameAnalyticsSDK.Wrapper.GA_Wrapper.ClearEvents();
	}
}
