/*
 * Moves one dragonfly around a rectangle at a steady speed of 50 units per second. Init builds a
 * holder, loads the pooled object with a ViewTool, sets a random start and calls Move, which
 * cancels the previous tween, picks a random target, orients the sprite and tweens there, chaining
 * to itself on completion. Orientation uses mirroring plus a quarter-turn rotation instead of
 * flipping y.
 */
using GameScene.CameraControl;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;


public class VFXEffectsDragonfly : MonoBehaviour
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
        // Start inside the area, so the first leg is measured and faced from a point in it.
        buildingRoot.transform.localPosition = moveLocalPositionLast = GetRandomPosition;


        Move();
    }

    public void GI_Object_Load(GameObjectType objectType)
    {
        foreach (Transform child in buildingObjectParent.transform)
        {
            Destroy(child.gameObject);
        }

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
        // Distance over 50: a 200-unit leg lasts 4 seconds.
        speedTime = Vector3.Distance(transform.localPosition, randomPosition) / 50;
        HOTween.To(transform, speedTime,
            new TweenParms().Prop("localPosition", randomPosition).Id(moveAnimationID).Ease(EaseType.Linear).
            OnComplete(Move));

        moveLocalPositionLast = randomPosition;
    }

    public Vector3 GetRandomPosition
    {
        get
        {
            return new Vector3(Random.Range(data.BorderLeftUp.x, data.BorderLeftUp.y), Random.Range(data.BorderRightDown.x, data.BorderRightDown.y), 0);
        }
    }

    private void Invert(Vector3 From, Vector3 To)
    {
        // Rotation and scale are reset each leg so a turn from the last leg does not carry over.
        transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));

        transform.localScale = new Vector3(1, 1, 1);

        // Ties count as leftward or downward. Left and down gives mirrored x plus +90 degrees;
        // right and down gives -90 degrees; upward gives no rotation, mirrored only when going
        // left. From (0,0) to (-10,-10) yields scale (-1,1,1) and rotation 90.
        if (From.x >= To.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            if (From.y >= To.y)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
            }
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            if (From.y >= To.y)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
            }
        }

    }
}
