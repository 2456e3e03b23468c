using UnityEngine;

/// <summary>
/// Shown when the server refused or did not answer a request (a reply with isDone false). What
/// the screen shows may then differ from the farm the server keeps, so the only way on is the
/// "Retry" button, which loads the game again from the server. While it is up the back key is
/// ignored (UIExitGameHandler).
/// </summary>
public class UIConnectionLost : UIPanelMenu
{
    public static UIConnectionLost get { get { return Singleton<UIConnectionLost>.Instance; } }

    public string messageText = "Connection lost. Please check your connection and try again.";

    /// <summary>
    /// Not added to the handler's list: no other window may close it.
    /// </summary>
    protected override bool UI_Listed
    {
        get { return false; }
    }

    protected override void UI_OnInit()
    {
        UIScreenPrefabs.Button(panel.transform.FindChild("ui_connection_lost_button_retry").gameObject, gameObject, "UI_Button_Retry", 0, new Vector3(300, 100, 1));
    }

    /// <summary>
    /// Closes every other window (once the start has made the handler's list) and stays on top
    /// until Retry. Several failed replies in a row show it once.
    /// </summary>
    public override void UI_DoVisible()
    {
        UI_DoInit();

        if (!visible)
        {
            UI_Register_Visible(UIHanlder.get._providers != null);

            panel.SetActive(true);
            panel.transform.FindChild("ui_connection_lost_label").GetComponent<UILabel>().text = messageText;
            GameObject retryButton = panel.transform.FindChild("ui_connection_lost_button_retry").gameObject;
            retryButton.transform.FindChild("ui_connection_lost_button_retry_label").GetComponent<UILabel>().text = "Retry";
        }
    }

    /// <summary>
    /// Only Retry closes the window.
    /// </summary>
    public override void UI_DoHide()
    {
    }

    /// <summary>
    /// The callback of a command whose reply is only checked: a refused or missing reply shows
    /// the window.
    /// </summary>
    public static void Network_Command_Complete(object networkResponseData)
    {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
        if (response == null || !response.isDone)
        {
            get.UI_DoVisible();
        }
    }

    /// <summary>
    /// Loads the game again: the scene is rebuilt and the farm read from the server.
    /// </summary>
    public void UI_Button_Retry()
    {
        if (visible)
        {
            base.UI_DoHide();
            Application.LoadLevel("Main");
        }
    }
}
