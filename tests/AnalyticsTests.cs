/*
 * Checks the strings the game hands the analytics SDK wrapper: each test clears the wrapper's
 * recorded events, drives the game through taps or direct calls, and then matches recorded events
 * by kind, text or arguments.
 */
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK.Wrapper;
using Xunit;

// J19: what the game reports to the analytics SDK.
public class AnalyticsTests : GameTest
{
	const string Store = "UI Root/UIInAppPurchase/panel/inAppRuby/ruby_pack_1";
	const string Pile = "com.cyrevex.sf.ruby.pile";

	/// <summary>
	/// Gives the text form of each recorded event of one kind, in the order they were recorded.
	/// </summary>
	static List<string> Sent(string kind)
	{
		return GA_Wrapper.Events.Where(e => e.Kind == kind).Select(e => e.ToString()).ToList();
	}

	[Fact]
	public void StoreTapsAndACropSpeedUpReachTheSdk()
	{
		GA_Wrapper.ClearEvents();
		Click("UI Root/UICoin/uiRubyAddButtonOpen");
		Click(Store);
		Assert.Contains("AddDesignEvent(IAP:Open)", Sent("AddDesignEvent"));
		Assert.Contains("AddDesignEvent(IAP:Click:" + Pile + ")", Sent("AddDesignEvent"));
		Assert.Contains("AddDesignEvent(PackTap:" + Pile + ":1)", Sent("AddDesignEvent"));
		// No purchase was marked paid, so no business event of either kind may appear.
		Assert.Empty(Sent("AddBusinessEventWithReceipt").Concat(Sent("AddBusinessEvent")));
		UIInAppPurchase.get.UI_DoHide();

		// Half grown: the report gives the part still left, in percent.
		Click("Field_0");
		Drag(Find("UI Root/UICMField/panel/ui_context_menu_items/ITEM_[7001]"), Find("Field_0"));
		Frames(2.5f);
		int rubies = ResourceHandler.get.Ruby;
		Click("Field_0");
		// The first tap only asks to tap again; the second spends the rubies and sends the report.
		Click("UI Root/UIInventoryProgressBar/ui_speedup_button");
		Click("UI Root/UIInventoryProgressBar/ui_speedup_button");
		Assert.True(Until(() => Sent("AddDesignEvent").Any(e => e.StartsWith("AddDesignEvent(SpeedUp:Crop:1, "))));

		// The reported value is the rubies the speed-up took, read as the balance before minus the
		// balance after.
		Assert.Contains("AddDesignEvent(SpeedUp:Crop:1, " + (rubies - ResourceHandler.get.Ruby) + ")", Sent("AddDesignEvent"));
		string left = Sent("AddDesignEvent").Single(e => e.Contains("EVENT_SPEEDUP_CROP_STRING"));
		// The pattern accepts a ten-point band from 10-20 up to 60-70, so small timing shifts in
		// growth still match.
		Assert.Matches(@"EVENT_SPEEDUP_CROP_STRING:[1-6]0-[2-7]0:PARAMETER_LEVEL_STRING:1\)$", left);
	}

	[Fact]
	public void DesignEventCarriesAValueEvenZeroAndNoneWithout()
	{
		GA_Wrapper.ClearEvents();
		BGGoogleAnalytics.Instance.SpeedUp("Order", 1, 0);
		BGGoogleAnalytics.Instance.SpeedUp("Advertising", 1);

		// A zero value is still passed on as a float argument after the event name.
		Assert.Equal(new object[] { "SpeedUp:Order:1", 0f }, GA_Wrapper.Events[0].Args);
		Assert.Equal(new object[] { "SpeedUp:Advertising:1" }, GA_Wrapper.Events[1].Args);
	}

	[Fact]
	public void PaidPurchaseGoesWithItsReceiptAndTheStoresName()
	{
		AndroidInAppPurchaseManager.Instance.MarkNextPurchasePaid(Pile);
		GA_Wrapper.ClearEvents();
		Click("UI Root/UICoin/uiRubyAddButtonOpen");
		Click(Store);

		BillingPurchase purchase = AndroidInAppPurchaseManager.Instance.PurchaseHistory.Last().Purchase;
		GAEvent business = GA_Wrapper.Events.Single(e => e.Kind.StartsWith("AddBusinessEvent"));
		Assert.Equal("AddBusinessEventWithReceipt", business.Kind);
		// The first two arguments are skipped; the rest are compared in order.
		Assert.Equal(new object[] { "ruby", Pile, "Shop", purchase.Receipt, "google_play", purchase.Signature }, business.Args.Skip(2));
		NoErrors();
	}
}
