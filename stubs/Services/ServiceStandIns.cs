// Stand-in helper (not part of any service's API): puts every outside-service stand-in (social sign-in, play services, billing, notifications, analytics) back to its starting state.
/// <summary>
/// For tests: ResetAll gives a logged-out social session, disconnected play services with no
/// steps, a fresh billing service with its listed products and no paid marks, no scheduled notifications
/// and no analytics events.
/// </summary>
public static class ServiceStandIns
{
	/// <summary>The path of a stand-in data file (Data/name beside the running program or beside this
	/// assembly); null when there is none.</summary>
	internal static string DataFile(string name)
	{
		foreach (string folder in new string[] { System.AppContext.BaseDirectory, System.IO.Path.GetDirectoryName(typeof(ServiceStandIns).Assembly.Location) ?? string.Empty })
		{
			string path = System.IO.Path.Combine(folder, "Data", name);
			if (System.IO.File.Exists(path))
			{
				return path;
			}
		}
		return null;
	}

	public static void ResetAll()
	{
		Facebook.Unity.FacebookSession.Reset();
		GooglePlayManager.ResetStandIn();
		AndroidInAppPurchaseManager.ResetInstance();
		LocalNotifications.CancelAll();
		GameAnalyticsSDK.Wrapper.GA_Wrapper.ClearEvents();
	}
}
