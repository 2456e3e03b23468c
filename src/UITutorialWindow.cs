using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// The tutorial's message window: the step's message ("ui_tutorial_window_label"), the picture
/// of what it is about (UITarget, a sprite name, in "ui_tutorial_window_sprite") and an amount
/// (UITargetValue, in "ui_tutorial_window_value_label"). "ui_tutorial_window_button_ok" closes
/// it; a step that waits for no game event ends there. It is reported to the UI handler (the back
/// key is ignored while it is the window on top) but not added to its list, so closing the
/// windows before a camera move leaves it up.
/// </summary>
public class UITutorialWindow : UIPanelMenu
{
    public static UITutorialWindow get { get { return Singleton<UITutorialWindow>.Instance; } }

    public string message = string.Empty;
    public string target = string.Empty;
    public string targetValue = string.Empty;

    /// <summary>
    /// The tutorial step the window was last shown for.
    /// </summary>
    public string shownTutorialID;

    protected override bool UI_Listed
    {
        get { return false; }
    }

    protected override void UI_OnInit()
    {
        GameObject button = panel.transform.FindChild("ui_tutorial_window_button_ok").gameObject;
        UIScreenPrefabs.Button(button, gameObject, "UI_Button_Ok", 0, new Vector3(300, 100, 1));
        button.transform.FindChild("ui_tutorial_window_button_ok_label").GetComponent<UILabel>().text = "OK";
    }

    public override void UI_DoVisible()
    {
        UI_DoVisible_By_Addit_Value(message, target, targetValue);
    }

    /// <summary>
    /// Shows the message (a key of the language file) with the picture named by tutorialTarget
    /// (a sprite name; none when empty) and the amount tutorialTargetValue.
    /// </summary>
    public void UI_DoVisible_By_Addit_Value(string tutorialMessage, string tutorialTarget, string tutorialTargetValue)
    {
        message = tutorialMessage ?? string.Empty;
        target = tutorialTarget ?? string.Empty;
        targetValue = tutorialTargetValue ?? string.Empty;

        TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
        shownTutorialID = tutorialData != null ? tutorialData.ID : null;

        UI_DoInit();

        panel.transform.FindChild("ui_tutorial_window_label").GetComponent<UILabel>().text = string.IsNullOrEmpty(message) ? string.Empty : LanguageHandler.get.data.GetText(message);
        panel.transform.FindChild("ui_tutorial_window_value_label").GetComponent<UILabel>().text = targetValue;

        UI2DSprite sprite = panel.transform.FindChild("ui_tutorial_window_sprite").GetComponent<UI2DSprite>();
        sprite.gameObject.SetActive(!string.IsNullOrEmpty(target));
        if (!string.IsNullOrEmpty(target))
        {
            sprite.sprite2D = ObjectPoolHandler.get.GetSprite(target);
        }

        if (!visible)
        {
            panel.SetActive(true);
            Vector3[] scale = new Vector3[] { new Vector3(1.15f, 1.15f, 1f), Vector3.one };
            HOTween.To(panel.transform, 0.45f, new TweenParms().Prop("localScale", new PlugVector3Path(scale, PathType.Linear)).Ease(EaseType.EaseOutBack));

            UI_Register_Visible(false);
        }
    }

    /// <summary>
    /// Closes the window; a step that only shows the window ends here.
    /// </summary>
    public void UI_Button_Ok()
    {
        UI_DoHide();

        TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
        if (tutorialData != null && tutorialData.UIType == TypesData.TUTORIAL_UI_WINDOW && string.IsNullOrEmpty(tutorialData.EventGame))
        {
            TutorialHandler.get.Tutorial_Stop();
        }
    }
}
