using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The tutorial's speaking character: the character ("ui_tutorial_speech_character") slides in
/// and the bubble ("ui_tutorial_speech_bubble") shows the text of the step's UIMessage in its
/// label ("ui_tutorial_speech_label"). The
/// tutorial drives the character and the bubble separately (TutorialHandler.Tutorial_Start and
/// Tutorial_Stop). It is not added to the UI handler's list, so closing the windows (CloseAll
/// before a camera move) leaves it on screen. A step that waits for no game event ends with a tap
/// on the bubble.
/// </summary>
public class UITutorialSpeech : UIPanelMenu
{
    public static UITutorialSpeech get { get { return Singleton<UITutorialSpeech>.Instance; } }

    /// <summary>
    /// Set by the tutorial while a speech step shows.
    /// </summary>
    public bool uiSpeechVisible;

    public float animationTime = 0.3f;

    protected override bool UI_Listed
    {
        get { return false; }
    }

    protected override void UI_OnInit()
    {
        UIScreenPrefabs.Button(Bubble, gameObject, "UI_Button_Bubble", 0, new Vector3(700, 250, 1));
        // At the bottom of the screen, clear of the middle where the camera brings the step's target.
        panel.transform.localPosition = new Vector3(0f, -230f, 0f);
    }

    /// <summary>
    /// The whole speech: message, character and bubble.
    /// </summary>
    public override void UI_DoVisible()
    {
        UpdateMessage();
        UI_DoVisible_Animation();
        UI_DoVisible_Animation_Speech();
    }

    public override void UI_DoHide()
    {
        UI_DoHide_();
    }

    /// <summary>
    /// Writes the running step's message into the bubble.
    /// </summary>
    public void UpdateMessage()
    {
        UI_DoInit();

        TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
        // UIMessage is a key of the language file.
        Bubble.transform.FindChild("ui_tutorial_speech_label").GetComponent<UILabel>().text =
            tutorialData != null && !string.IsNullOrEmpty(tutorialData.UIMessage) ? LanguageHandler.get.data.GetText(tutorialData.UIMessage) : string.Empty;
    }

    /// <summary>
    /// The character slides in from below.
    /// </summary>
    public void UI_DoVisible_Animation()
    {
        UI_DoInit();
        panel.SetActive(true);
        visible = true;

        GameObject character = Character;
        if (!character.activeSelf)
        {
            character.SetActive(true);
            character.transform.localPosition = new Vector3(0f, -300f, 0f);
            HOTween.To(character.transform, animationTime, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutBack));
        }
    }

    /// <summary>
    /// The bubble pops up beside the character.
    /// </summary>
    public void UI_DoVisible_Animation_Speech()
    {
        UI_DoInit();
        panel.SetActive(true);
        visible = true;

        GameObject bubble = Bubble;
        bubble.SetActive(true);
        bubble.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        HOTween.To(bubble.transform, animationTime, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
    }

    public void UI_DoHide_Animation()
    {
        Character.SetActive(false);
        Panel_Check();
    }

    public void UI_DoHide_Animation_Speech()
    {
        Bubble.SetActive(false);
        Panel_Check();
    }

    /// <summary>
    /// Hides everything at once (another window such as the neighbour's takes over).
    /// </summary>
    public void UI_DoHide_()
    {
        uiSpeechVisible = false;
        Character.SetActive(false);
        Bubble.SetActive(false);
        panel.SetActive(false);
        visible = false;
    }

    /// <summary>
    /// A tap on the bubble ends a step that only talks; steps waiting for a game event go on.
    /// </summary>
    public void UI_Button_Bubble()
    {
        TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
        if (tutorialData != null && tutorialData.UIType == TypesData.TUTORIAL_UI_SPEECH && string.IsNullOrEmpty(tutorialData.EventGame))
        {
            TutorialHandler.get.Tutorial_Stop();
        }
    }

    private void Panel_Check()
    {
        if (!Character.activeSelf && !Bubble.activeSelf)
        {
            panel.SetActive(false);
            visible = false;
        }
    }

    private GameObject Character
    {
        get { return panel.transform.FindChild("ui_tutorial_speech_character").gameObject; }
    }

    private GameObject Bubble
    {
        get { return panel.transform.FindChild("ui_tutorial_speech_bubble").gameObject; }
    }
}
