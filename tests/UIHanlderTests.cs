using Xunit;

// F1: the registry of screens, as GameLogic's start sets it up.
public class UIHanlderTests : GameTest
{
	[Fact]
	public void RegisteredScreensOpenCloseAndWaitTheirTurn()
	{
		UIHanlder ui = UIHanlder.get;

		ui.UI_Open(Singleton<UISettings>.Instance);
		Assert.True(Singleton<UISettings>.Instance.visible);
		Assert.Same(Singleton<UISettings>.Instance, ui.current_visible);

		// Shown while another is visible: held until that one hides.
		ui.UI_Delay_DoVisible(UIGoogleConnect.get);
		Assert.False(UIGoogleConnect.get.visible);
		ui.UI_Close(Singleton<UISettings>.Instance);
		Assert.False(Singleton<UISettings>.Instance.visible);
		Assert.True(UIGoogleConnect.get.visible);
		Assert.Empty(ui.held_providers);

		// The top screen asking for its turn is not held, so it stays closed once closed.
		ui.UI_Delay_DoVisible(UIGoogleConnect.get);
		ui.UI_Close(UIGoogleConnect.get);
		Assert.False(UIGoogleConnect.get.visible);

		// Closing all shows none of the held screens.
		ui.UI_Open(UIGoogleConnect.get);
		ui.UI_Delay_DoVisible(Singleton<UISettings>.Instance);
		ui.CloseAll();
		Assert.False(Singleton<UISettings>.Instance.visible);

		// The farm-name window never registers, so the registry does not open it.
		ui.UI_Open(UIFarmName.get);
		Assert.False(UIFarmName.get.visible);
	}
}
