/*
 * Schedules when the crab and the lily appear on the map and handles taps on them. InitMapLife
 * wires each creature's Animator and a new ViewTool into its script, then starts one wait per
 * creature: a random short wait when the given time is zero or less, otherwise the given
 * milliseconds. When a wait ends it sets that creature's ready flag and calls CheckCrab or
 * CheckLily, which show the creature only while the flag is set and UIRoadsideShop is not in
 * friend mode. A tap clears the flag, adds level XP and sends a command, and the server's reply
 * gives the next wait in milliseconds.
 */
using UnityEngine;
using System;
using System.Collections;


public class MapLifeHandler : MonoBehaviour {
    public GameObject crabObject;
    public GameObject lilyObject;

    private Crab crabScript;
    private Lily lilyScript;

    private long crabTime;
    private long lilyTime;
    private bool crabOk = false;
    private bool lilyOk = false;

    public static MapLifeHandler get {
        get {
            return Singleton<MapLifeHandler>.Instance;
        }
    }

	/// <summary>
	/// Must run before any Check call or tap, since those use the scripts cached here.
	/// </summary>
	public void InitMapLife(long crab, long lily) {
        crabScript = crabObject.GetComponent<Crab>();
        crabScript.anim = crabObject.GetComponent<Animator>();
        crabObject.AddComponent<ViewTool>();
        crabScript.crabViewTool = crabObject.GetComponent<ViewTool>();
        crabScript.crabViewTool.Initialization(false, 0);

        lilyScript = lilyObject.GetComponent<Lily>();
        lilyScript.anim = lilyObject.GetComponent<Animator>();
        lilyObject.AddComponent<ViewTool>();
        lilyScript.lilyViewTool = lilyObject.GetComponent<ViewTool>();
        lilyScript.lilyViewTool.Initialization(false, 0);
        lilyScript.lilyViewTool.SetDepth(300);

        if (crab <= 0) {
            StartCoroutine(WaitForShortCrab());
        } else {
            StartCoroutine(WaitForLongCrab(crab));
        }

        if (lily <= 0) {
            StartCoroutine(WaitForShortLily());
        } else {
            StartCoroutine(WaitForLongLily(lily));
        }
    }

    IEnumerator WaitForShortCrab() {
        yield return new WaitForSeconds(UnityEngine.Random.Range(60f, 240f));
        crabOk = true;
        CheckCrab();
    }

    IEnumerator WaitForLongCrab(long time) {
        // The time is in milliseconds; for example, 90000 waits 90 seconds.
        yield return new WaitForSeconds(time/1000.0f);
        crabOk = true;
        CheckCrab();
    }

    IEnumerator WaitForShortLily() {
        yield return new WaitForSeconds(UnityEngine.Random.Range(180f, 300f));
        lilyOk = true;
        CheckLily();
    }

    IEnumerator WaitForLongLily(long time) {
        yield return new WaitForSeconds(time/1000.0f);
        lilyOk = true;
        CheckLily();
    }

    public void CheckCrab() {
        if(crabOk && !UIRoadsideShop.get.isFriend) {
            crabObject.SetActive(true);
            crabScript.ArriveFromWater();
        } else {
            crabScript.StopTween();
            crabObject.SetActive(false);
        }
    }

    public void CheckLily() {
        if(lilyOk && !UIRoadsideShop.get.isFriend) {
            lilyObject.SetActive(true);
            // A lily that is already drifting is not restarted, so its current path and position
            // are kept.
            if (!lilyScript.moving) {
                lilyScript.StartMoving();
            }
        } else {
            lilyObject.SetActive(false);
        }
    }

    public void OnClickCrab() {
        crabOk = false;
        UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, LevelHandler.get.Level, crabObject.transform.position, false);
        BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10180001, string.Empty, string.Empty, string.Empty, 0, 0);
        BGClientHandler.get.SendCommand(Network_CheckCrabComplete);
    }

    public void OnClickLily() {
        lilyOk = false;
        UILevel.get.UI_Resource_Add(TypesData.TYPE_LEVEL_XP, LevelHandler.get.Level, lilyObject.transform.position, false);
        BGClientHandler.get.SetCommand(UserHandler.get.data.GetLogin, 10180002, string.Empty, string.Empty, string.Empty, 0, 0);
        BGClientHandler.get.SendCommand(Network_CheckLilyComplete);
    }

    public void OnLilyOut() {
        lilyOk = false;
        // An untapped lily comes back after 300000 to 900000 milliseconds, that is 5 to 15
        // minutes, without asking the server.
        StartCoroutine(WaitForLongLily(UnityEngine.Random.Range(300000, 900000)));
    }

    public void Network_CheckCrabComplete(object networkResponseData) {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
        // On a failed reply no new wait starts, so the crab stays away until InitMapLife runs
        // again.
        if (response.isDone) {
            StartCoroutine(WaitForLongCrab(long.Parse(response.data)));
        }
    }

    public void Network_CheckLilyComplete(object networkResponseData) {
        BGCommand.BGCommandResponse response = networkResponseData as BGCommand.BGCommandResponse;
        // As with the crab, a failed reply leaves lilyOk false and the lily hidden until another
        // wait is started.
        if (response.isDone) {
            StartCoroutine(WaitForLongLily(long.Parse(response.data)));
        }
    }
}
