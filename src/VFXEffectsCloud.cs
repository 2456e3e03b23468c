/*
 * Drifts one cloud down a fixed diagonal forever. Init places it at a random point in the area and
 * derives a line with the given slope through that point, ending at minY (toPosition) and starting
 * at maxY (fromPosition). Move first carries the cloud from its random start to the bottom end;
 * its completion calls MoveLoop, which jumps to the top end and tweens down to the bottom,
 * repeating indefinitely.
 */
using GameScene.CameraControl;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;


public class VFXEffectsCloud : MonoBehaviour
{
    public VFXData data;

    public string moveAnimationID;
    public Vector3 moveLocalPositionLast;

    public GameObject buildingRoot;
    public GameObject buildingObject;
    public GameObject buildingObjectParent;

    public ViewTool buildingObjectViewTool;

    public float speedTime = 5f;
    
    private Vector3 fromPosition;
    private Vector3 toPosition;

    private static float maxY = 4150f;
    private static float minY = -450f;

    /// <summary>
    /// Divisor in the line formula, so it must be nonzero; minY, maxY and slope are static and
    /// shared by every cloud.
    /// </summary>
    private static float slope = 1;

    public void GI_Init()
    {
        buildingRoot = gameObject;

        buildingObjectParent = buildingRoot.CreateObjectLocal(Vector3.zero, Vector3.one, GameObjectHandler.get.buildingObjectParent);

        GI_Object_Load(data.VFXType);
        buildingRoot.transform.localPosition = GetRandomPosition;


        // With slope 1 and a start of (100, 1000): toPosition x = (1000 + 450) + 100 = 1550, and
        // fromPosition x = (1000 - 4150) + 100 = -3050, on one line with the start.
        float x = (buildingRoot.transform.localPosition.y - minY) / slope + buildingRoot.transform.localPosition.x;

        toPosition = new Vector3(x, minY, 0);


        x = (buildingRoot.transform.localPosition.y - maxY) / slope + buildingRoot.transform.localPosition.x;

        fromPosition = new Vector3(x, maxY, 0);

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

    public void GI_Init_ViewTool()
    {
        buildingObjectViewTool = buildingObject.AddComponent<ViewTool>();
    }

    public void Move()
    {
        GOM.KillAnimationsByID(moveAnimationID);

        moveAnimationID = GOM.RandomString();
        // Random.Range with integers excludes the upper bound, so the speed is 25 to 124 units per
        // second; a 1000-unit path at 50 lasts 20 seconds.
        speedTime = Vector3.Distance(transform.localPosition, toPosition) / Random.Range(25, 125);
        HOTween.To(transform, speedTime,
            new TweenParms().Prop("localPosition", toPosition).Id(moveAnimationID).Ease(EaseType.Linear).
            OnComplete(MoveLoop));
    }

    public void MoveLoop()
    {
        GOM.KillAnimationsByID(moveAnimationID);

        // Jumping to the top end first makes the looped tween run the full path from maxY down to
        // minY.
        buildingRoot.transform.localPosition = fromPosition;
        moveAnimationID = GOM.RandomString();
        // Speed is drawn once here, so every repeated pass of this cloud runs at the same speed,
        // generally different from the first partial pass.
        speedTime = Vector3.Distance(transform.localPosition, toPosition) / Random.Range(25, 125);
        HOTween.To(transform, speedTime,
            new TweenParms().Prop("localPosition", toPosition).Id(moveAnimationID).Ease(EaseType.Linear).
            Loops(-1));
        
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
