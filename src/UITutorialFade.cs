using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The tutorial's dimmed screen with a message ("ui_tutorial_fade_label") and, when the step
/// names a target object in UITarget, a ring over it ("ui_tutorial_fade_target"). A tap on the
/// fade ("ui_tutorial_fade_background") lifts it; a step that waits for no game event ends with
/// that tap. It is not added to the UI handler's list, so closing the windows leaves it up, and
/// it waits while the loading screen is shown.
/// </summary>
public class UITutorialFade : UIPanelMenu
{
    public static UITutorialFade get { get { return Singleton<UITutorialFade>.Instance; } }

    public string message = string.Empty;
    public string target = string.Empty;

    /// <summary>
    /// The tutorial step the fade was last shown for.
    /// </summary>
    public string shownTutorialID;

    /// <summary>
    /// True while the loading screen is up; a fade asked for then shows when it goes.
    /// </summary>
    public bool onLoadingScreen;
    private bool waitingForLoadingScreen;

    protected override bool UI_Listed
    {
        get { return false; }
    }

    protected override void UI_OnInit()
    {
        GameObject background = panel.transform.FindChild("ui_tutorial_fade_background").gameObject;
        UIScreenPrefabs.Button(background, gameObject, "UI_Button_Fade", 0, new Vector3(ResolutionManager.WidthForBoxCollider, ResolutionManager.HeightForBoxCollider, 1));
    }

    /// <summary>
    /// Shows the fade again with the last message and target.
    /// </summary>
    public override void UI_DoVisible()
    {
        UI_DoVisible_By_Addit_Value(message, target);
    }

    /// <summary>
    /// Dims the screen with the step's message (a key of the language file); target is the name
    /// of the object to point at (none when empty or not found).
    /// </summary>
    public void UI_DoVisible_By_Addit_Value(string tutorialMessage, string tutorialTarget)
    {
        message = tutorialMessage ?? string.Empty;
        target = tutorialTarget ?? string.Empty;

        TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
        shownTutorialID = tutorialData != null ? tutorialData.ID : null;

        if (onLoadingScreen)
        {
            waitingForLoadingScreen = true;
            return;
        }

        UI_DoInit();

        panel.transform.FindChild("ui_tutorial_fade_label").GetComponent<UILabel>().text = string.IsNullOrEmpty(message) ? string.Empty : LanguageHandler.get.data.GetText(message);

        GameObject ring = panel.transform.FindChild("ui_tutorial_fade_target").gameObject;
        GameObject targetObject = string.IsNullOrEmpty(target) ? null : GameObject.Find(target);
        ring.SetActive(targetObject != null);
        if (targetObject != null)
        {
            ring.transform.position = targetObject.transform.position;
        }

        if (!visible)
        {
            panel.SetActive(true);
            UI2DSprite background = panel.transform.FindChild("ui_tutorial_fade_background").GetComponent<UI2DSprite>();
            background.color = new Color(0f, 0f, 0f, 0f);
            HOTween.To(background, 0.35f, new TweenParms().Prop("color", new Color(0f, 0f, 0f, 0.6f)));
            visible = true;
        }
    }

    /// <summary>
    /// Like the showing, not reported to the UI handler.
    /// </summary>
    public override void UI_DoHide()
    {
        waitingForLoadingScreen = false;

        if (visible)
        {
            panel.SetActive(false);
            visible = false;
        }
    }

    /// <summary>
    /// The loading screen shows (true) or goes (false). The fade hides under it and comes back
    /// after it.
    /// </summary>
    public void OnLoadingScreen(bool loadingScreenVisible)
    {
        onLoadingScreen = loadingScreenVisible;

        if (loadingScreenVisible)
        {
            if (visible)
            {
                UI_DoHide();
                waitingForLoadingScreen = true;
            }
        }
        else if (waitingForLoadingScreen)
        {
            waitingForLoadingScreen = false;
            UI_DoVisible_By_Addit_Value(message, target);
        }
    }

    /// <summary>
    /// A tap lifts the fade so the player can act; a step that only shows the fade ends here.
    /// </summary>
    public void UI_Button_Fade()
    {
        UI_DoHide();

        TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
        if (tutorialData != null && tutorialData.UIType == TypesData.TUTORIAL_UI_FADE && string.IsNullOrEmpty(tutorialData.EventGame))
        {
            TutorialHandler.get.Tutorial_Stop();
        }
    }
}
