using System;
using System.Collections.Generic;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The engine's scene is one for the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh scene, a fresh server and fresh outside services, and brings the
/// game up the way the host does; the helpers drive it through the toolkit's one event path.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> errors = new List<string>();

	protected GameTest()
	{
		EngineLoop.ResetScene();
		PlayerPrefs.DeleteAll();
		GameServer.Reset();
		ServiceStandIns.ResetAll();
		BeforeStart();
		Application.logMessageReceived += OnLog;
		HostCommands.StartGame();
		Assert.True(EngineLoop.RunUntil(() => GameStarted, 10f), "the game did not start");
	}

	/// <summary>Runs on the fresh server before the game starts (e.g. to change GameServer.Config.newFarm).</summary>
	protected virtual void BeforeStart() { }

	public virtual void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		EngineLoop.ResetScene();
	}

	void OnLog(string message, string stackTrace, LogType type)
	{
		if (type == LogType.Error || type == LogType.Exception) errors.Add(message);
	}

	protected static bool GameStarted
	{
		get { return UILoadingScreen.get != null && !UILoadingScreen.get.visible && BuildingHandler.get.BuildingsOnMap.Count > 0; }
	}

	protected static Farm Farm { get { return GameServer.CurrentFarm; } }

	protected static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no active object " + path);
		return go;
	}

	protected static void Click(GameObject go) { UICamera.Click(go); Frames(0.1f); }
	protected static void Click(string path) { Click(Find(path)); }
	protected static void Drag(GameObject go, GameObject target) { UICamera.Drag(go, target); Frames(0.1f); }
	protected static void Drag(GameObject go, Vector3 worldTarget) { UICamera.Drag(go, worldTarget); Frames(0.1f); }
	protected static void Frames(float seconds) { EngineLoop.Run(seconds); }
	// The scene loaded again (Application.LoadLevel("Main"), as the farm choice does): the game starts anew with the stored log-in.
	protected static void Restart() { Application.LoadLevel("Main"); Frames(0.1f); Assert.True(Until(() => GameStarted, 10f), "the game did not start again"); }
	protected static bool Until(Func<bool> condition, float seconds = 5f) { return EngineLoop.RunUntil(condition, seconds); }

	protected static int Count(string itemId) { return InventoryHandler.get.data.GetInventoryCount(itemId); }
	protected static InventoryData Item(string itemId) { return InventoryHandler.get.data.GetInventoryDataByID(itemId); }
	protected static void RemoveAll(string itemId) { InventoryHandler.get.data.RemoveInventory(Item(itemId), Count(itemId)); }

	// The tutorial's first step sends the camera to its field at the start; mouse and map drags wait until it rests.
	protected static void CameraAtRest()
	{
		Vector3 camera;
		do { camera = Camera.main.transform.position; Frames(0.2f); } while (camera != Camera.main.transform.position);
	}

	protected static string Label(string path) { return Find(path).GetComponent<UILabel>().text; }

	protected void NoErrors() { Assert.True(errors.Count == 0, string.Join("\n", errors)); }
}
