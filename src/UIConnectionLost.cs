using UnityEngine;

/// <summary>
/// Shown when the server refused or did not answer a request (a reply with isDone false). What
/// the screen shows may then differ from the farm the server keeps, so the only way on is the
/// "Retry" button, which loads the game again from the server. While it is up the back key is
/// ignored (UIExitGameHandler).
/// </summary>
public class UIConnectionLost : MonoBehaviour, IUIProvider
{
    public static UIConnectionLost get { get { return Singleton<UIConnectionLost>.Instance; } }

    public GameObject panel;
    public bool uiResizableByScreenSize;

    public string messageText = "Connection lost. Please check your connection and try again.";

    public bool inited { get; set; }
    public bool visible { get; set; }
    public bool resizable { get { return uiResizableByScreenSize; } set { uiResizableByScreenSize = value; } }
    public string name { get { return transform.name; } set { transform.name = value; } }

    void Awake()
    {
        if (panel != null && !visible)
        {
            panel.SetActive(false);
        }
    }

    public void UI_DoInit()
    {
        if (!inited)
        {
            // Not added to the handler's list: no other window may close it.
            UIScreenPrefabs.Button(panel.transform.FindChild("ui_connection_lost_button_retry").gameObject, gameObject, "UI_Button_Retry", 0, new Vector3(300, 100, 1));

            inited = true;
        }
    }

    /// <summary>
    /// Closes every other window and stays on top until Retry. Several failed replies in a row
    /// show it once.
    /// </summary>
    public void UI_DoVisible()
    {
        UI_DoInit();

        if (!visible)
        {
            if (UIHanlder.get._providers != null)
            {
                UIHanlder.get.UI_Close_BesidesThis(this);
            }

            panel.SetActive(true);
            panel.transform.FindChild("ui_connection_lost_label").GetComponent<UILabel>().text = messageText;
            GameObject retryButton = panel.transform.FindChild("ui_connection_lost_button_retry").gameObject;
            retryButton.transform.FindChild("ui_connection_lost_button_retry_label").GetComponent<UILabel>().text = "Retry";

            visible = true;
            UIHanlder.get.UI_DoVisibled(this);
        }
    }

    /// <summary>
    /// Only Retry closes the window.
    /// </summary>
    public void UI_DoHide()
    {
    }

    public void UI_DoUpdate()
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
            panel.SetActive(false);
            visible = false;
            UIHanlder.get.UI_Hided(this);

            Application.LoadLevel("Main");
        }
    }
}
