/*
 * Spawns a short-lived water splash with a click sound where the current touch lands, and removes
 * each splash 2.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameScene.CameraControl;

public class VFXEffectsWaterSplash : MonoBehaviour 
{
    private GameObject uiRoot;

    public Queue<GameObject> go = new Queue<GameObject>();
    public void OnClick()
    {
        Vector3 position =  CameraHandler.get.mainCamera.ScreenToWorldPoint(CameraHandler.get.currentTouch.pos);
        AudioHandler.get.AudioPlay("water_click", gameObject);
        var splash = Instantiate(ObjectPoolHandler.get.GetPrefab("vfx_water_splash"), Vector3.zero, Quaternion.identity);
        splash.transform.GetOrAddComponent<ViewTool>().SetDepth(31000);

        splash.transform.parent = GameObjectHandler.get.VFXObjectParent.transform;
        splash.transform.localScale = transform.localScale;
        // Set after parenting as a world position, so the splash lands at the touch point.
        splash.transform.position = position;
        go.Enqueue(splash);
        StartCoroutine(DestroyObjects(2.5f));
    }

    private IEnumerator DestroyObjects(float time)
    {
        yield return new WaitForSeconds(time);
        // Every splash waits the same 2.5 seconds, so the oldest in the queue is the one due;
        // ToArray()[0] is the queue's front.
        Destroy(go.ToArray()[0]);
        go.Dequeue();
    }

   
}
