/*
 * Drives a lily that drifts in a straight line across the map and can be tapped once per trip.
 * StartMoving places it at a start point and tweens it linearly to an end point, fading it out
 * over the last three seconds. OnMoveEnd hides it and hands control back to MapLifeHandler, which
 * decides when it comes again.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Lily : MonoBehaviour {
    public Animator anim;
    public ViewTool lilyViewTool;

    public bool clickable = false;
    public bool moving = false;

    private float speed = 20f;

    private Vector3[] startPoints = { new Vector3(2717f, 2172f, 0f), new Vector3(2717f, 2172f, 0f), new Vector3(2717f, 2172f, 0f), new Vector3(2717f, 2172f, 0f), new Vector3(2717f, 2172f, 0f) };

    private Vector3[] endPoints = { new Vector3(-76f, 3394f, 0f), new Vector3(-76f, 3394f, 0f), new Vector3(-76f, 3394f, 0f), new Vector3(-76f, 3394f, 0f), new Vector3(-76f, 3394f, 0f) };

    public void OnClick() {
        if (clickable) {
            // Cleared before the reward call, so a second tap during the same drift does nothing.
            clickable = false;
            anim.SetTrigger(Animator.StringToHash("click"));
            MapLifeHandler.get.OnClickLily();
        }
    }
 
    public void StartMoving() {
        clickable = true;
        moving = true;
        lilyViewTool.SetColor(new Color32(255, 255, 255, 255));
        transform.localPosition = startPoints[Random.Range(0, startPoints.Length)];
        MoveTo();
    }

    private void MoveTo() {
        if (clickable) {
            Vector3 endPosition = endPoints[Random.Range(0, endPoints.Length)];

            // Duration is distance over speed, so each trip moves at 20 units per second; a
            // 100-unit path, for example, takes 5 seconds.
            float time = Vector3.Distance(transform.localPosition, endPosition) / speed;
            HOTween.To(transform, time, new TweenParms().Prop("localPosition", endPosition).Ease(EaseType.Linear).OnComplete(OnMoveEnd));
            Invoke("Disappear", time - 3f);
        }
    }

    private void Disappear() {
        lilyViewTool.SetColorDisappear(3f, null);
    }

    private void OnMoveEnd() {
        moving = false;
        transform.gameObject.SetActive(false);
        // A tapped lily has already asked the server for its next time, so only an untapped one
        // schedules its own return here; a time that came during the drift brings it back now.
        if (clickable) {
            MapLifeHandler.get.OnLilyOut();
        }
        MapLifeHandler.get.CheckLily();
    }
}
