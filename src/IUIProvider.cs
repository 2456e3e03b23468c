/// <summary>
/// A screen that UIHanlder registers, shows, hides and updates. name is the screen's object name
/// (UIExitGameHandler and UIHanlder compare it with "UILoadingScreen", "UIUserMap" ...).
/// </summary>
public interface IUIProvider
{
	bool inited { get; set; }

	bool visible { get; set; }

	bool resizable { get; set; }

	string name { get; set; }

	void UI_DoInit();

	void UI_DoVisible();

	void UI_DoHide();

	void UI_DoUpdate();
}
