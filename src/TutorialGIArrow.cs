/*
 * Shows a bobbing arrow over a map cell for the current tutorial step. GI_DoVisible_By_Addit_Value
 * places the panel at the cell's world position plus an offset, starts a looping tween on the
 * arrow and turns the panel on. GI_DoHide kills that tween by its id and turns the panel off. When
 * the tutorial step differs from the one last seen, placing the arrow also closes open UI and
 * moves the camera to the target.
 */
using System;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class TutorialGIArrow : MonoBehaviour
{
    public GameObject panel;

    public GameObject tutorialArrow;

    public Vector3 targetWorldPosition;

    public TutorialData lastTutorialData;

    public Vector3 additionalPosition;

    //! Animation
    public string htAnimationIDArrow;

    //! Properties
    public static TutorialGIArrow get { get { return Singleton<TutorialGIArrow>.Instance; } }
    public bool inited   { get;set; }
    /// <summary>
    /// Guards both show and hide, so repeated calls of either have no further effect.
    /// </summary>
    public bool visible  { get;set; }

    //! Common Methods
    public void GI_DoInit()
    {

    }
    public void GI_DoVisible()
    {
        if(!visible){
            GI_DoVisible_Animation();
            visible = true;
        }
    }
    public void GI_DoHide()
    {
        if (visible)
        {
            if (!string.IsNullOrEmpty(htAnimationIDArrow))
            {
                foreach (Tweener tween in HOTween.GetTweensById(htAnimationIDArrow, false))
                {
                    tween.Kill();
                }
                htAnimationIDArrow = string.Empty;
            }

            GI_DoHide_Animation();
            visible = false;
        }
    }
    public void UI_DoUpdate()
    {

    }

    //! Tutorial
    public void GI_DoVisible_By_Addit_Value(CellVector targetCellPosition, Vector3 additionalPos)
    {
        // Must be stored before GI_Position_Set, which adds it to the cell position.
        additionalPosition = additionalPos;
        GI_Position_Set(targetCellPosition);
        GI_Animation_Bubble();

        GI_DoVisible();
    }

    //! Animations
        //? Visibility
        public void GI_DoVisible_Animation()
        {
            panel.gameObject.SetActive(true);
        }
        public void GI_DoHide_Animation()
        {
            panel.gameObject.SetActive(false);
        }

        //! Tracker: Положение во время перемещения стрелки
        public void GI_Position_Set(CellVector targetCellPosition)
        {
            targetWorldPosition = CellHandler.get.CellVectorToWorldPosition(targetCellPosition);
            panel.transform.position = targetWorldPosition.ZeroY() + additionalPosition;

            // Compares by reference, so UI closing and the camera move happen once per tutorial
            // step, not on every repositioning.
            if (TutorialHandler.get.currentTutorialData != lastTutorialData)
            {
                UIHanlder.get.CloseAll();
                lastTutorialData = TutorialHandler.get.currentTutorialData;
                CameraHandler.get.moveToObject = true;
                CameraHandler.get.moveToArrow = true;
                CameraHandler.get.CameraMove_ByPosition(targetWorldPosition);
            }
        }

        public void GI_Animation_Bubble()
        {
            if (string.IsNullOrEmpty(htAnimationIDArrow))
            {
                htAnimationIDArrow = Guid.NewGuid().ToString();

                // The path runs from 15 units above the local origin down to it; with a 1 second
                // duration and endless yoyo loops, the arrow keeps rising and falling.
                Vector3[] positionsArrow = { new Vector3(0, 15, 0), new Vector3(0, 0, 0)};

                HOTween.To(tutorialArrow.transform, 1.0f, new TweenParms().Prop("localPosition",
                    new PlugVector3Path(
                        positionsArrow,
                        PathType.Curved
                    )
                )
                .Id(htAnimationIDArrow)
                .Ease(EaseType.EaseInOutCubic)
                .Loops(-1, LoopType.Yoyo));
            }
        }
}
