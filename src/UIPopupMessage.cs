using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Short message over the game ("Tap again to speed up!", "Not enough ruby!"). The text shows in
/// the panel's label for a few seconds, then the panel hides by itself; a tap on it hides it at
/// once. It is a notice, not a window: it does not close other windows and is not reported to
/// the UI handler, so it never becomes the window that the back key closes.
/// </summary>
public class UIPopupMessage : UIPanelMenu
{
    public static UIPopupMessage get { get { return Singleton<UIPopupMessage>.Instance; } }

    /// <summary>
    /// Seconds the message stays up; a new message starts the time again.
    /// </summary>
    public float showTime = 2.5f;

    public string message = string.Empty;

    protected override bool UI_Listed
    {
        get { return false; }
    }

    protected override void UI_OnInit()
    {
        // A tap anywhere on the message closes it.
        UIScreenPrefabs.Button(panel, gameObject, "UI_DoHide", 0, new Vector3(900, 250, 1));
    }

    /// <summary>
    /// Shows text. While a message is up the new text replaces it and the time starts again.
    /// </summary>
    public void UI_DoVisible(string text)
    {
        message = text ?? string.Empty;
        UI_DoInit();

        panel.transform.FindChild("ui_popup_message_label").GetComponent<UILabel>().text = message;

        if (!visible)
        {
            panel.SetActive(true);
            panel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            HOTween.To(panel.transform, 0.25f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
            visible = true;
        }

        CancelInvoke("UI_DoHide");
        Invoke("UI_DoHide", showTime);
    }

    /// <summary>
    /// Shows the last message again.
    /// </summary>
    public override void UI_DoVisible()
    {
        UI_DoVisible(message);
    }

    public override void UI_DoHide()
    {
        CancelInvoke("UI_DoHide");

        if (visible)
        {
            panel.SetActive(false);
            panel.transform.localScale = Vector3.one;
            visible = false;
        }
    }
}
