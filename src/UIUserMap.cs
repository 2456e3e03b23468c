using UnityEngine;

/// <summary>
/// The bar shown while visiting a friend's farm: "Anna's farm" in "ui_user_map_label" and the way
/// back, "ui_user_map_button_home". UserHandler opens it once the friend's map is built
/// (Network_LoadUserMap) and closes it on the way home (Network_LoadMainUserMap). It is reported
/// to the UI handler, so the back key goes home while it is the window on top
/// (UIExitGameHandler), but it is not in the handler's list: windows opened during the visit,
/// such as the friend's shop, do not close it. In the friends tutorial the home button blinks.
/// </summary>
public class UIUserMap : UIPanelMenu
{
    public static UIUserMap get { get { return Singleton<UIUserMap>.Instance; } }

    /// <summary>
    /// The login of the farmer whose farm is shown (UserHandler sets it; the friend's shop is
    /// fetched with it).
    /// </summary>
    public string friendId;

    private string uiAnimationBlinkTargetID;
    private string uiAnimationHTID;

    protected override bool UI_Listed
    {
        get { return false; }
    }

    protected override void UI_OnInit()
    {
        UIScreenPrefabs.Button(HomeButton, gameObject, "UI_Button_Home", 0, new Vector3(200, 200, 1));
        HomeButton.transform.FindChild("ui_user_map_button_home_label").GetComponent<UILabel>().text = "Home";
    }

    public override void UI_DoVisible()
    {
        UI_DoInit();

        UserType user = UserHandler.get.visitedUser;
        string farmName = user != null && !string.IsNullOrEmpty(user.name) ? user.name : friendId;
        panel.transform.FindChild("ui_user_map_label").GetComponent<UILabel>().text = farmName;

        UI_Register_Visible(false);
        panel.SetActive(true);

        UI_AnimationBlinkSendButton_Start();
    }

    protected override void UI_OnHide()
    {
        UI_AnimationBlinkSendButton_Stop();
    }

    /// <summary>
    /// Back to the player's own farm. In the friends tutorial this ends the step that made the
    /// button blink.
    /// </summary>
    public void UI_Button_Home()
    {
        if (!string.IsNullOrEmpty(uiAnimationBlinkTargetID))
        {
            UI_AnimationBlinkSendButton_Stop();
            UI_AnimationBlinkSendButton_Remove();

            TutorialData tutorialData = TutorialHandler.get.currentTutorialData;
            if (tutorialData != null && tutorialData.UIName == name)
            {
                TutorialHandler.get.Tutorial_Stop();
            }
        }

        UserHandler.get.Network_LoadMainUserMap();
    }

    #region Blink

    /// <summary>
    /// Marks the home button to blink; it blinks while the bar is shown.
    /// </summary>
    public void UI_AnimationBlinkSendButton_Add()
    {
        uiAnimationBlinkTargetID = "ok";
    }

    public void UI_AnimationBlinkSendButton_Remove()
    {
        uiAnimationBlinkTargetID = string.Empty;
    }

    /// <summary>
    /// The marked button pulses ("ui_blink" shows on it) until stopped.
    /// </summary>
    public void UI_AnimationBlinkSendButton_Start()
    {
        if (string.IsNullOrEmpty(uiAnimationBlinkTargetID) || !string.IsNullOrEmpty(uiAnimationHTID) || !visible)
        {
            return;
        }

        uiAnimationHTID = GOM.BlinkStart(HomeButton);
    }

    public void UI_AnimationBlinkSendButton_Stop()
    {
        if (!string.IsNullOrEmpty(uiAnimationHTID))
        {
            GOM.BlinkStop(HomeButton, uiAnimationHTID);
            uiAnimationHTID = string.Empty;
        }
    }

    #endregion

    private GameObject HomeButton
    {
        get { return panel.transform.FindChild("ui_user_map_button_home").gameObject; }
    }
}
