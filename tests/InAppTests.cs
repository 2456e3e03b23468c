/*
 * Drives the ruby and gold store through its buttons and checks the balances, the coin bar label
 * and the result window's message.
 */
using UnityEngine;
using Xunit;

// J14: the in-app store. Billing answers unpaid; only the test's own mark lets a purchase complete.
public class InAppTests : GameTest
{
	const string RubyPile = "com.cyrevex.sf.ruby.pile";
	const string CoinPile = "com.cyrevex.sf.coin.pile";

	static string Message { get { return Label("UI Root/UIInAppSuccess/panel/messageLabel"); } }

	[Fact]
	public void AnUnpaidPurchaseCreditsNothingAndShowsTheFailure()
	{
		int rubies = ResourceHandler.get.Ruby;

		Click("UI Root/UICoin/uiRubyAddButtonOpen");
		Assert.True(UIInAppPurchase.get.visible);
		Assert.Equal("$0.99", Label("ruby_pack_1/prices_0"));
		Click("ruby_pack_1");

		Assert.True(UIInAppSuccess.get.visible);
		Assert.Equal(UIInAppSuccess.get.failMessage, Message);
		Assert.Equal(rubies, ResourceHandler.get.Ruby);
		// The coin bar must show the unchanged balance too.
		Assert.Equal(rubies.ToString(), Label("UI Root/UICoin/RubyLabel"));
		NoErrors();
	}

	[Fact]
	public void APurchaseMarkedPaidCreditsItsPackAndShowsTheSuccess()
	{
		int rubies = ResourceHandler.get.Ruby;
		int gold = ResourceHandler.get.Gold;

		AndroidInAppPurchaseManager.Instance.MarkNextPurchasePaid(RubyPile);
		Click("UI Root/UICoin/uiRubyAddButtonOpen");
		Click("ruby_pack_1");
		Assert.Equal(rubies + 50, ResourceHandler.get.Ruby);
		Assert.True(UIInAppSuccess.get.visible);
		Assert.Equal(UIInAppSuccess.get.successMessage, Message);
		// Tapping the dark background closes the result window before the gold store is opened.
		Click("UI Root/UIInAppSuccess/ui_dark_background_panel/ui_dark_background");

		AndroidInAppPurchaseManager.Instance.MarkNextPurchasePaid(CoinPile);
		Click("UI Root/UICoin/uiGoldAddButtonOpen");
		Click("gold_pack_1");
		// The gold pack scales with the level and the cast truncates: at level 2, 30 × (12 + √4) =
		// 420; at level 1, 30 × 13.414… gives 402.
		int levelScaled = (int)(30 * (12f + Mathf.Sqrt(2f * LevelHandler.get.Level)));
		Assert.Equal(gold + levelScaled, ResourceHandler.get.Gold);
		Assert.Equal(levelScaled.ToString(), Label("UI Root/UIInAppSuccess/panel/productCount"));
		Assert.Equal(UIInAppSuccess.get.successMessage, Message);
		NoErrors();
	}
}
