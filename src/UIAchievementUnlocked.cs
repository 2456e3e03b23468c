/*
 * Shows an achievement banner. UI_DoVisible sets the label and slides the panel from its start
 * position to panelEndPosition; when that tween completes, the banner waits stayPositionTime
 * seconds, slides back and is switched off. The visible flag covers the whole cycle, so a call
 * made while the banner is out is dropped, not queued. In that case a name passed to
 * UI_DoVisibleByAchievementName is stored but not shown. UI_DoInit runs once: it builds the prefab
 * content and records the start position.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core.Easing;

public class UIAchievementUnlocked : MonoBehaviour, IUIProvider{

    public GameObject panel;
    public UILabel achievementNameLabel;

    public Vector3 panelEndPosition;
    public Vector3 panelStartPosition;

    public string achievementName;

    public float stayPositionTime = 1.5f;

    #region metods

    public static UIAchievementUnlocked get
    {
        get { return Singleton<UIAchievementUnlocked>.Instance; }
    }

    public bool inited { get; set; }

    public bool visible { get; set; }

    public bool resizable { get; set; }

    string IUIProvider.name { get { return base.name; } set { base.name = value; } }

    #region IUIProvider interface methods
    public void UI_DoInit() {

        if (inited)
            return;
        
        inited = true;
        UIScreenPrefabs.AchievementUnlocked(this);

        // Read from the panel after the prefab setup, replacing any value set in the inspector.
        panelStartPosition = panel.transform.localPosition;
        panel.transform.localPosition = panelStartPosition;
    }

    public void UI_DoVisibleByAchievementName(string achievementName) {
        this.achievementName = achievementName;
        UI_DoVisible();
    }

    public void UI_DoVisible() {

        if (!inited)
            UI_DoInit();

        if (visible)
            return;

        visible = true; 

        achievementNameLabel.text = achievementName;

        panel.SetActive(visible);
        UI_Do_Visible_Animation();
    }

    public void UI_Do_Visible_Animation() {   
        HOTween.To(panel.transform, 
                1.5f, 
                new TweenParms().NewProp("localPosition", panelEndPosition, false).Ease(EaseType.EaseOutBack).OnComplete(UI_DoHide));
    }

    public void UI_DoHide() {
        // Invoke looks the method up by name, so renaming UI_DoHide_Animation breaks the delayed
        // hide.
        Invoke("UI_DoHide_Animation", stayPositionTime);
    }
    public void UI_DoHide_Animation() {

        HOTween.To(panel.transform, 
                   1.5f, 
                   new TweenParms().NewProp("localPosition", panelStartPosition, false).Ease(EaseType.EaseOutBack).OnComplete(UI_DoHide_AnimationComplete));
    }

    public void UI_DoHide_AnimationComplete() {
        panel.SetActive(false);
        visible = false;
    }

    public void UI_DoUpdate() {
        Debug.Log("Achievement Unclocked UI_DoUpdate");
    }

    #endregion

    #endregion
}
