/*
 * Moves one butterfly around a rectangle at a steady speed. Init builds a holder, loads the pooled
 * object with a ViewTool added, places the root at a random point in the area and starts Move.
 * Each Move cancels the previous tween, picks a new random target, mirrors the sprite toward it
 * and tweens there linearly, calling itself again on completion. moveLocalPositionLast carries the
 * last target between legs for the facing check.
 */
using GameScene.CameraControl;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;


public class VFXEffectsButterfly : MonoBehaviour
{
    public VFXData data;

    public string moveAnimationID;
    public Vector3 moveLocalPositionLast;

    public GameObject buildingRoot;
    public GameObject buildingObject;
    public GameObject buildingObjectParent;

    public ViewTool buildingObjectViewTool;

    public float speedTime = 5f;

    public void GI_Init()
    {
        buildingRoot = gameObject;

        buildingObjectParent = buildingRoot.CreateObjectLocal(Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);

        GI_Object_Load(data.VFXType);
        // Placed inside the area before the first Move, so the first leg's distance, duration and
        // facing are measured from there.
        buildingRoot.transform.localPosition = moveLocalPositionLast = GetRandomPosition;

        Move();
    }

    public void GI_Object_Load(GameObjectType objectType)
    {
        foreach (Transform child in buildingObjectParent.transform)
        {
            Destroy(child.gameObject);
        }
        // Existing children are destroyed first, so reloading swaps the visual rather than
        // stacking copies.
        buildingObject = buildingObjectParent.InstantiatePoolObjectWorld(Vector3.zero, Vector3.one, objectType.objectName);
        GI_Init_ViewTool();
    }

    public void GI_Init_ViewTool()
    {
        buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
    }

    public void Move()
    {
        GOM.KillAnimationsByID(moveAnimationID);

        Vector3 randomPosition = GetRandomPosition;
        // On the first leg the previous target is the random start.
        Invert(moveLocalPositionLast, randomPosition);

        moveAnimationID = GOM.RandomString();
        // Duration is distance over 75, giving a constant speed of 75 units per second; a 300-unit
        // leg lasts 4 seconds.
        speedTime = Vector3.Distance(transform.localPosition, randomPosition) / 75;
        HOTween.To(transform, speedTime,
            new TweenParms().Prop("localPosition", randomPosition).Id(moveAnimationID).Ease(EaseType.Linear).
            OnComplete(Move));

        moveLocalPositionLast = randomPosition;
    }

    public Vector3 GetRandomPosition
    {
        get
        {
            // Random.Range on floats includes both ends; BorderLeftUp bounds x and BorderRightDown
            // bounds y.
            return new Vector3(Random.Range(data.BorderLeftUp.x, data.BorderLeftUp.y), Random.Range(data.BorderRightDown.x, data.BorderRightDown.y), 0);
        }
    }

    private void Invert(Vector3 From, Vector3 To)
    {
        // Moving left mirrors x and moving down mirrors y; equal coordinates keep the normal
        // orientation.
        if (From.x > To.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        if (From.y > To.y)
        {
            transform.localScale = new Vector3(transform.localScale.x, -1, 1);
        }
        else
        {
            transform.localScale = new Vector3(transform.localScale.x, 1, 1);
        }
    }
}
