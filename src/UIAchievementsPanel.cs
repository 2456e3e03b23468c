/*
 * Scrolls the achievement list vertically under touch drags. It resists movement past either end,
 * snaps back into range on release, and lets momentum decay after release. Each drag step turns
 * screen points into world points through the UI camera and moves ui_panel_dragged by the
 * difference. UI_Move_End then starts one tween tagged with touchAnimationID, and UI_Move_Start
 * kills it when a new drag begins.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIAchievementsPanel : MonoBehaviour
{
    public Vector3 size;
    public bool locked;

    public GameObject ui_panel_dragged;

    public Vector3 touchPos;

    public Vector3 touchPosition;
    public Vector3 touchDelta;
    public Vector3 touchLastPosition;
    public string touchAnimationID;

    public bool touchDragEnd;
    public bool outOfBorderTop;
    public bool outOfBorderBottom;

    public float borderMin;
    public float borderMax;

    //Default Methods
    public void UI_DoInit()
    {
    }
    
    #region Dragging Event

    public void OnDragStart()
    {
        UI_Move_Start();
    }

    public void OnDrag(Vector2 delta)
    {
        UI_Move(delta);
    }

    public void OnDragEnd()
    {
        UI_Move_End();
    }

    #endregion

    #region Position Default

    //Getters and Setters
    public Vector3 GetWorldPosition
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    public Vector3 GetLocalPosition
    {
        get
        {
            return transform.localPosition;
        }
        set
        {
            transform.localPosition = value;
        }
    }

    #endregion

    #region Move

    public void UI_Move_Start()
    {
        // A new drag stops any snap-back or momentum tween from the last release.
        GOM.KillAnimationsByID(touchAnimationID);

        touchDragEnd = false;

        // touchPosition holds the last world point, and each move subtracts it to get touchDelta.
        touchPosition = touchPos = CameraHandler.get.uiCamera.ScreenToWorldPoint(CameraHandler.get.currentTouch.pos);
    }

    public void UI_Move(Vector3 delta)
    {
        // The drag passes the touch's screen position (as the game's input sends it), and successive
        // world points are subtracted to get the movement.
        touchPos = CameraHandler.get.uiCamera.ScreenToWorldPoint(delta);

        touchLastPosition = touchPos;
        touchDelta = touchLastPosition - touchPosition;
        touchPosition = touchLastPosition;

        UI_Move_Delta();
    }

    public void UI_Move_Delta()
    {
        // Past either border only 35% of the movement is applied; for example, a 20-unit drag
        // moves the list 7 units.
        if (outOfBorderTop)
        {
            touchDelta *= 0.35f;
        }
        else if (outOfBorderBottom)
        {
            touchDelta *= 0.35f;
        }

        ui_panel_dragged.transform.position += touchDelta;
        ui_panel_dragged.transform.position = new Vector3(ui_panel_dragged.transform.position.x, ui_panel_dragged.transform.position.y, ui_panel_dragged.transform.position.z);
        
        float scrollHeight;
        float itemsCount = ui_panel_dragged.transform.childCount;
        scrollHeight = ui_panel_dragged.transform.localPosition.y;
        // Only local y is kept; x and z are reset to zero on every step.
        ui_panel_dragged.transform.localPosition = new Vector3(0f, scrollHeight, 0f);
        borderMin = 0;
        // The scroll range is 350 units per child minus 950 of visible height. For example, 5
        // items give 1750 - 950 = 800. With 2 items there is nothing to scroll: it stays at borderMin.
        borderMax = Mathf.Max(borderMin, itemsCount * 350 - 950);

        if (ui_panel_dragged.transform.localPosition.y < borderMin)
        {
            outOfBorderTop = true;
            outOfBorderBottom = false;
            // touchDragEnd is true only after a release, while the momentum tween drives this
            // method. Crossing a border then kills that tween and starts the snap back.
            if (touchDragEnd)
            {
                GOM.KillAnimationsByID(touchAnimationID);
                UI_Move_End();
            }
        }
        else if (ui_panel_dragged.transform.localPosition.y > borderMax)
        {
            outOfBorderTop = false;
            outOfBorderBottom = true;
            if (touchDragEnd)
            {
                GOM.KillAnimationsByID(touchAnimationID);
                UI_Move_End();
            }
        }
        else {
            outOfBorderTop = false;
            outOfBorderBottom = false;
        }
    }

    public void UI_Move_End()
    {
        // A fresh ID on each release lets UI_Move_Start or a border crossing kill exactly this
        // tween.
        touchAnimationID = GOM.RandomString();

        touchDragEnd = true;

        // Out of range, the list tweens back to the border it crossed in 0.25 seconds.
        if (outOfBorderTop)
        {
            Vector3 localPos = ui_panel_dragged.transform.localPosition;
            HOTween.To(ui_panel_dragged.transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(localPos.x, borderMin, localPos.z)).Id(touchAnimationID).OnComplete(GOM.DestroyAnimatedById, new object[] { touchAnimationID }));
        }
        else if (outOfBorderBottom)
        {
            Vector3 localPos = ui_panel_dragged.transform.localPosition;
            HOTween.To(ui_panel_dragged.transform, 0.25f, new TweenParms().Prop("localPosition", new Vector3(localPos.x, borderMax, localPos.z)).Id(touchAnimationID).OnComplete(GOM.DestroyAnimatedById, new object[] { touchAnimationID }));
        }
        else
        {
            // Inside the borders, the leftover touchDelta decays to zero while UI_Move_Delta keeps
            // applying it each frame. The duration is the size of touchDelta.y in seconds, in
            // either direction.
            HOTween.To(this, Mathf.Abs(touchDelta.y), new TweenParms().Prop("touchDelta", Vector3.zero).Id(touchAnimationID).OnComplete(GOM.DestroyAnimatedById, new object[] { touchAnimationID }).OnUpdate(UI_Move_Delta));
        }
    }

    #endregion
}
