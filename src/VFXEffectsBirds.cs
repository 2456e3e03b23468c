/*
 * Drives one bird effect. Init builds a child holder, loads the effect's pooled object into it and
 * starts an endless chain of linear tweens. Each leg picks a random point in the configured area,
 * mirrors the sprite toward the direction of travel and, on completion, calls Move again. Every
 * leg lasts data.SpeedTime seconds whatever its length, so short legs look slow and long ones
 * fast.
 */
using GameScene.CameraControl;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class VFXEffectsBirds : MonoBehaviour
{
    public VFXData data;

    public string moveAnimationID;
    public Vector3 moveLocalPositionLast;

    public GameObject buildingRoot;
    public GameObject buildingObject;
    public GameObject buildingObjectParent;

    public void GI_Init()
    {
        buildingRoot = gameObject;

        buildingObjectParent = buildingRoot.CreateObjectLocal(Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);

        GI_Object_Load(data.VFXType);


        Move();
    }

    public void GI_Object_Load(GameObjectType objectType)
    {
        foreach (Transform child in buildingObjectParent.transform)
        {
            Destroy(child.gameObject);
        }
        buildingObject = buildingObjectParent.InstantiatePoolObjectWorld(Vector3.zero, Vector3.one, objectType.objectName);
    }

    public void Move()
    {
        // Stops the previous leg by its ID before starting a new one, so only one movement tween
        // runs on this object.
        GOM.KillAnimationsByID(moveAnimationID);

        Vector3 randomPosition = GetRandomPosition;
        Invert(moveLocalPositionLast, randomPosition);

        moveAnimationID = GOM.RandomString();
        HOTween.To(transform, data.SpeedTime,
            new TweenParms().Prop("localPosition", randomPosition).Id(moveAnimationID).Ease(EaseType.Linear).
            OnComplete(Move));

        moveLocalPositionLast = randomPosition;
    }

    public Vector3 GetRandomPosition
    {
        get
        {
            // x comes from BorderLeftUp's two components and y from BorderRightDown's, so each
            // vector holds a min and max for one axis rather than a corner.
            return new Vector3(Random.Range(data.BorderLeftUp.x, data.BorderLeftUp.y), Random.Range(data.BorderRightDown.x, data.BorderRightDown.y), 0);
        }
    }

    private void Invert( Vector3 From, Vector3 To)
    {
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
