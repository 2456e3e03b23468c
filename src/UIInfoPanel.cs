/*
 * Shows a small info window with a name, description and build time next to a tapped object or the
 * current touch point. DoVisible_ByType fills the labels and stores the target. UI_DoVisible
 * positions the window and starts the TrackPosition coroutine, and UI_DoHide stops it. On first
 * init, CalculatePoints derives vertical and horizontal limits from the root panel and the
 * window's background size. Each frame, TrackPosition compares the window's world position with
 * those limits and moves it in local units.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class UIInfoPanel : MonoBehaviour, IUIProvider
{
    /// <summary>
    /// World-space y limits from CalculatePoints: above infoPanelMaxTop the window is pushed down,
    /// and at or below infoPanelThresholdTop it is snapped to a fixed local y.
    /// </summary>
    private float infoPanelMaxTop;
    private float infoPanelThresholdTop;

    /// <summary>
    /// World-space x limits, checked the same way against the window's x.
    /// </summary>
    private float infoPanelMaxRight;
    private float infoPanelThresholdRight;

    #region IUIProvider Definitons

    public static UIInfoPanel get
    {
        get
        {
            return Singleton<UIInfoPanel>.Instance;
        }
    }

    public bool inited
    {
        get
        ;
        set
        ;
    }
    public bool visible
    {
        get
        ;
        set
        ;
    }

    public bool resizable
    {
        get
        {
            return uiResizableByScreenSize;
        }
        set
        {
            uiResizableByScreenSize = value;
        }
    }
#endregion

    public GameObject panel;
    public bool uiResizableByScreenSize = false;

    public GameObject ui_info_panel_window;
    public UILabel ui_info_panel_name;
    public UILabel ui_info_panel_description;
    public UILabel ui_info_panel_build_time;
    public GameObject ui_target_object;

    #region IUIProvider Implementation

    public string name
    {
        get
        {
            return transform.name;
        }
        set
        {
            transform.name = value;
        }
    }

    public void UI_DoInit()
    {
        if(inited == false)
        {
            // Set before CalculatePoints runs; the limits are computed only this once.
            inited = true;

            CalculatePoints();
        }
    }

    public void UI_DoVisible()
    {
        if(visible == false)
        {
            // INIT

            if (inited == false)
            {
                UI_DoInit();
            }

            UI_SetPosition();
            // Started by name so that StopCoroutine("TrackPosition") in UI_DoHide can stop it;
            // both strings must match the method name.
            StartCoroutine("TrackPosition");
            // ANIMATION

            UI_DoVisible_Animation();

            // UI

            // DATA

            visible = true;

            UIHanlder.get.UI_DoVisibled(this);
        }
    }

    public void UI_DoHide()
    {
        if(visible == true)
        {
            // ANIMATION

            UI_DoHide_Animation();

            // UI

            // DATA

            visible = false;
            UIHanlder.get.UI_Hided(this);

            // Stopped after the flag is cleared, so a hidden window no longer adjusts its
            // position.
            StopCoroutine("TrackPosition");
        }
    }

    #endregion

    /// <summary>
    /// Example: a root top y of 1, a bottom y of -1 and a background half-height of 0.2 give
    /// infoPanelMaxTop 0.8. The span down to the bottom is 1.8, and 60% of it is 1.08, so
    /// infoPanelThresholdTop is -0.28. Horizontally, the span runs from the left edge to
    /// infoPanelMaxRight, and 80% of it is subtracted.
    /// </summary>
    public void CalculatePoints()
    {
        // First() throws if no UIRoot is registered, so a root must exist before the first show.
        UIRoot root = UIRoot.list.First();
        UIPanel rootPanel = root.GetComponent<UIPanel>();

        GameObject ui_info_panel_backgroud = GOM.FindChild(ui_info_panel_window, "ui_info_panel_table_background");
        UI2DSprite sprite = ui_info_panel_backgroud.GetComponent<UI2DSprite>();
        // worldCorners run bottom-left, top-left, top-right, bottom-right, so these are the
        // background's half-height and half-width in world units.
        float halfBackgroundHeight = sprite.worldCorners[1].y - sprite.worldCenter.y;
        float halfBackgroundWidth = sprite.worldCorners[2].x - sprite.worldCenter.x;

        #region Dynamic Position to root widget
        Vector3 rootPosition_bottomLeft = rootPanel.worldCorners[0];
        Vector3 rootPosition_topLeft = rootPanel.worldCorners[1];
        Vector3 rootPosition_topRight = rootPanel.worldCorners[2];
        Vector3 rootPosition_bottomRight = rootPanel.worldCorners[3];

        infoPanelMaxTop = rootPosition_topLeft.y - halfBackgroundHeight ;
        float rootPosition_maxBottom = rootPosition_bottomRight.y;
        float heightOfFullSizeDown = infoPanelMaxTop - rootPosition_maxBottom;
        float heightOfHalfSize = heightOfFullSizeDown * 0.6f;
        infoPanelThresholdTop = infoPanelMaxTop - heightOfHalfSize;

        infoPanelMaxRight = rootPosition_bottomRight.x - halfBackgroundWidth;
        float rootPosition_maxLeft = rootPosition_bottomLeft.x;
        float widthOfFullSizeRight = infoPanelMaxRight - rootPosition_maxLeft;
        float widthOfHalfSize = widthOfFullSizeRight * 0.8f;
        infoPanelThresholdRight = infoPanelMaxRight - widthOfHalfSize;
        #endregion
    }

    /// <summary>
    /// Runs once per frame until stopped. The 100-unit downward move repeats each frame until the
    /// window drops below infoPanelMaxTop.
    /// </summary>
    public IEnumerator TrackPosition() {
        while(true){
            if (ui_info_panel_window.transform.position.y >= infoPanelMaxTop)
            {
                ui_info_panel_window.transform.localPosition = new Vector3(ui_info_panel_window.transform.localPosition.x, ui_info_panel_window.transform.localPosition.y - 100, ui_info_panel_window.transform.localPosition.z);
            }else if (ui_info_panel_window.transform.position.y <= infoPanelThresholdTop)
            {
                // Snaps the local y to 253 and zeroes the local z.
                ui_info_panel_window.transform.localPosition = new Vector3(ui_info_panel_window.transform.localPosition.x, 253, 0);
            }



            // Past the right limit x is pinned to 317.
            if (ui_info_panel_window.transform.position.x >= infoPanelMaxRight)
            {
                ui_info_panel_window.transform.localPosition = new Vector3(317, ui_info_panel_window.transform.localPosition.y, ui_info_panel_window.transform.localPosition.z);
            }
            else if (ui_info_panel_window.transform.position.x <= infoPanelThresholdRight)
            {
                // The left-side branch sets the same local x of 317 as the right-side one.
                ui_info_panel_window.transform.localPosition = new Vector3(317 , ui_info_panel_window.transform.localPosition.y, ui_info_panel_window.transform.localPosition.z);
            }
                    yield return null;
        }
    }

    public void UI_DoUpdate()
    {

    } 

    public void UI_DoResizeByScreenSize()
    {

    }

    public void DoVisible_ByType(string _name, string _description, string _build_time, GameObject _ui_target_object)
    {
        this.ui_info_panel_name.text = _name;
        this.ui_info_panel_description.text = _description;
		this.ui_info_panel_description.enabled = true;
        // A build time containing "Complete" clears the label.
        this.ui_info_panel_build_time.text = _build_time.Contains("Complete") ? string.Empty : _build_time;
        this.ui_target_object = _ui_target_object;
        // Already open for another object: it moves next to this one.
        if (visible)
        {
            UI_SetPosition();
        }
        UI_DoVisible();
    }

    public void UI_SetPosition()
    {
        // Without a target object, the current touch's screen position is converted to world space
        // through the UI camera.
        Vector3 buttonPosition = ui_target_object != null ? this.ui_target_object.transform.position : CameraHandler.get.uiCamera.ScreenToWorldPoint(CameraHandler.get.currentTouch.pos);

        this.ui_info_panel_window.transform.position = buttonPosition;
        // The window is placed on the target, then shifted 200 right and 200 up in local units;
        // TrackPosition then corrects it against the limits.
        this.ui_info_panel_window.transform.localPosition += new Vector3(200, 200,0);
    }

    #region Visible
    /// <summary>
    /// Showing and hiding only toggle the panel's active state, with no tween.
    /// </summary>
    private void UI_DoVisible_Animation()
    {
        panel.gameObject.SetActive(true);
    }
    #endregion

    #region Hide

    private void UI_DoHide_Animation()
    {
        panel.gameObject.SetActive(false);
    }


    #endregion
}
