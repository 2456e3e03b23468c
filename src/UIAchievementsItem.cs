/*
 * Scales the row on press and release and tells a tap from a drag using touch positions from
 * CameraHandler. A tap calls UIAchievements.UI_Claim_Reward with the row's achievement ID.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// One achievement row. A tap claims its reward: a release within 5 units of the press point counts
/// as a tap rather than a drag.
/// </summary>
public class UIAchievementsItem : MonoBehaviour
{
    //Variables
    public AchievementData achievement_data;

    //Object
    public GameObject item_object;

    //Vector 3 - Size
    public Vector3 size;
    public Vector3 size_source;
    public Vector3 size_target;

    //Vector 3 - Touch position
    public Vector3 touch_pos_start;
    public Vector3 touch_pos_end;

    public bool drag_started;
    /// <summary>
    /// Set by UIAchievements.CreateItem; UI_Select reads its Id.
    /// </summary>
    public GPAchievement achievement;

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            touch_pos_start = CameraHandler.get.currentTouch.pos;
            Pressed();
        }
        else
        {
            touch_pos_end = CameraHandler.get.currentTouch.pos;
            // A release past the threshold only restores the scale, and no claim is made.
            if (is_dragged)
            {
                Dragged();
            }
            else
            {
                Unpressed();
            }
        }
    }

    private void Pressed()
    {
        UI_Button_Pressed_Animation();
    }

    private void Unpressed()
    {
        UI_Select();
        UI_Button_Unpressed_Animation();
    }

    private void Dragged()
    {
        UI_Button_Unpressed_Animation();
    }

    private void UI_Select()
    {
        UIAchievements.get.UI_Claim_Reward(achievement.Id);
    }

    private void UI_Button_Pressed_Animation()
    {
        HOTween.To(transform, 0.25f, new TweenParms().Prop("localScale", size_target));
    }

    private void UI_Button_Unpressed_Animation()
    {
        HOTween.To(transform, 0.25f, new TweenParms().Prop("localScale", size_source));
    }

    #region Dragging

    /// <summary>
    /// Compares the press point with the latest release or drag point on each axis, and a move of
    /// at most 5 units on both axes counts as still. For example, a move of (3, -4) is a tap and
    /// (6, 0) is a drag.
    /// </summary>
    public bool is_dragged
    {
        get
        {
            bool touch_dragged = false;

            if (touch_pos_end.x > touch_pos_start.x + 5.0f || touch_pos_end.x < touch_pos_start.x - 5.0f || touch_pos_end.y > touch_pos_start.y + 5.0f || touch_pos_end.y < touch_pos_start.y - 5.0f)
            {
                touch_dragged = true;
            }

            return touch_dragged;
        }
    }

    public void OnDragStart()
    {
        drag_started = false;
    }

    public void OnDrag(Vector2 delta)
    {
        // drag_started makes Dragged run once per drag; OnDragStart resets it.
        if (!drag_started)
        {
            touch_pos_end = CameraHandler.get.currentTouch.pos;
            if (is_dragged)
            {
                drag_started = true;
                Dragged();
            }
        }
    }

    public void OnDragEnd()
    {
    }

    #endregion
}
