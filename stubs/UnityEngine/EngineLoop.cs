// Engine stand-in: the frame loop run by the host (EngineLoop), the scene's object registry and the life cycle.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>Not part of the engine's API: the host side of the engine stand-in. The host (or a test) runs the
	/// frames; nothing runs by itself.</summary>
	public static class EngineLoop
	{
		/// <summary>Frames run so far.</summary>
		public static int frameCount { get; private set; }

		/// <summary>Called by Application.LoadLevel(name) at the end of the frame, after the scene was destroyed: it
		/// should build the scene again (the host registers how it first built it).</summary>
		public static Action<string> LevelLoader;

		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested;

		// ---- registry ----

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static string s_pendingLevel;
		static bool s_inStep;
		internal static GameObject s_constructing;

		struct PendingDestroy
		{
			public Object target;
			public double time;
		}

		internal static void RegisterGameObject(GameObject go) { s_objects.Add(go); }

		internal static void RegisterBehaviour(MonoBehaviour mb) { s_behaviours.Add(mb); }

		/// <summary>Live scene objects (not assets), in creation order.</summary>
		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < s_objects.Count; i++)
			{
				GameObject go = s_objects[i];
				if (!go.m_destroyed && !go.m_isAsset) yield return go;
			}
		}

		/// <summary>The scene's root objects, in creation order.</summary>
		public static List<GameObject> RootObjects()
		{
			Compact();
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed && !go.m_isAsset && go.m_transform.m_parent == null) list.Add(go);
			return list;
		}

		static void Compact()
		{
			s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		/// <summary>The components of that type on active scene objects, in creation order.</summary>
		internal static IEnumerable<Component> FindSceneObjects(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static IEnumerable<Component> ComponentsInChildren(GameObject root, Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(root, type, includeInactive, found);
			return found;
		}

		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !go.activeInChain) return;
			foreach (Component c in go.m_components)
				if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform t in go.m_transform.m_children)
				Collect(t.m_gameObject, type, includeInactive, found);
		}

		// ---- components and the life cycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null || go.m_destroyed) { Debug.LogError("AddComponent on a destroyed GameObject."); return null; }
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
			{
				Debug.LogError("AddComponent: '" + (type == null ? "null" : type.Name) + "' is not a component class that can be added.");
				return null;
			}
			if (type == typeof(Transform)) return go.m_transform;
			Component c = Construct(go, type);
			if (c == null) return null;
			go.m_components.Add(c);
			Placeholders.Fill(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.m_isAsset)
			{
				s_behaviours.Add(mb);
				if (go.activeInHierarchy && !mb.m_destroyed) Wake(mb);
			}
			return c;
		}

		internal static Component Construct(GameObject go, Type type)
		{
			GameObject previous = s_constructing;
			s_constructing = go;
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				c.m_gameObject = go;
				return c;
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
			finally
			{
				s_constructing = previous;
			}
		}

		// Awake on the first activation, then OnEnable.
		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				CallMessage(mb, "Awake");
			}
			TryEnable(mb);
		}

		internal static void TryEnable(MonoBehaviour mb)
		{
			if (mb.m_onEnabled || !mb.m_awoken || !mb.m_enabled || mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
			mb.m_onEnabled = true;
			CallMessage(mb, "OnEnable");
		}

		internal static void TryDisable(MonoBehaviour mb)
		{
			if (!mb.m_onEnabled) return;
			mb.m_onEnabled = false;
			CallMessage(mb, "OnDisable");
		}

		/// <summary>Runs Awake/OnEnable or OnDisable (and stops coroutines) after go's activeInHierarchy may have changed.</summary>
		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now) Activate(go);
			else Deactivate(go);
		}

		static void Activate(GameObject go)
		{
			if (!go.m_activeSelf || go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_destroyed && go.activeInHierarchy) Wake(mb);
			}
			foreach (Transform t in go.m_transform.m_children.ToArray())
				if (go.activeInHierarchy) Activate(t.m_gameObject);
		}

		static void Deactivate(GameObject go, bool isRoot = true)
		{
			if (!isRoot && !go.m_activeSelf) return;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				TryDisable(mb);
				Coroutines.StopAll(mb);
			}
			foreach (Transform t in go.m_transform.m_children.ToArray())
				Deactivate(t.m_gameObject, false);
		}

		/// <summary>Calls a life-cycle message (no parameter) if the behaviour has it; errors are logged, as the engine does.</summary>
		internal static void CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = Messages.FindMethod(mb.GetType(), name, 0, null);
			if (m == null) return;
			Messages.Invoke(mb, m, null);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			foreach (PendingDestroy p in s_destroys)
				if (ReferenceEquals(p.target, obj)) return;
			s_destroys.Add(new PendingDestroy { target = obj, time = Time.realtimeSinceStartupDouble + Math.Max(0f, t) });
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) { DestroyGameObject(go); return; }
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform) { Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead."); return; }
				DestroyComponent(c);
				if (c.m_gameObject != null) c.m_gameObject.m_components.Remove(c);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.m_destroying || go.m_destroyed) return;
			if (go.activeInHierarchy) Deactivate(go);
			DestroyTree(go);
			Transform p = go.m_transform.m_parent;
			if (p != null) p.m_children.Remove(go.m_transform);
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_destroying || go.m_destroyed) return;
			go.m_destroying = true;
			foreach (Component c in go.m_components.ToArray())
				if (!(c is Transform)) DestroyComponent(c);
			foreach (Transform t in go.m_transform.m_children.ToArray())
				DestroyTree(t.m_gameObject);
			go.m_transform.m_destroyed = true;
			go.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				TryDisable(mb);
				Coroutines.StopAll(mb);
				Invokes.Cancel(mb, null);
				if (mb.m_awoken) CallMessage(mb, "OnDestroy");
			}
			c.m_destroyed = true;
		}

		static void ProcessDestroys()
		{
			for (int guard = 0; guard < 100 && s_destroys.Count > 0; guard++)
			{
				double now = Time.realtimeSinceStartupDouble;
				List<PendingDestroy> due = s_destroys.FindAll(p => p.time <= now);
				if (due.Count == 0) break;
				s_destroys.RemoveAll(p => p.time <= now);
				foreach (PendingDestroy p in due) DestroyNow(p.target);
			}
		}

		// ---- levels ----

		internal static void RequestLevel(string name) { s_pendingLevel = name ?? ""; }

		static void LoadPendingLevel()
		{
			string level = s_pendingLevel;
			s_pendingLevel = null;
			foreach (GameObject root in RootObjects())
				DestroyNow(root);
			Compact();
			if (LevelLoader != null)
			{
				try { LevelLoader(level); }
				catch (Exception e) { Debug.LogException(e); }
			}
			else Debug.LogWarning("Application.LoadLevel(\"" + level + "\"): no EngineLoop.LevelLoader is set; the scene stays empty.");
		}

		// ---- the host API ----

		/// <summary>Runs one frame: Start of new behaviours, Update, invokes and coroutines, LateUpdate,
		/// end-of-frame coroutines, deferred destroys, a pending level load.</summary>
		public static void Step()
		{
			if (s_inStep) throw new InvalidOperationException("EngineLoop.Step() called from inside a frame.");
			s_inStep = true;
			try
			{
				frameCount++;
				Time.BeginFrame();
				Input.BeginFrame();
				Compact();

				MonoBehaviour[] snapshot = s_behaviours.ToArray();
				foreach (MonoBehaviour mb in snapshot)
				{
					if (mb.m_started || !mb.m_onEnabled || mb.m_destroyed) continue;
					mb.m_started = true;
					CallMessage(mb, "Start");
				}
				foreach (MonoBehaviour mb in snapshot)
					if (mb.m_started && mb.m_onEnabled && !mb.m_destroyed) CallMessage(mb, "Update");

				Invokes.Process();
				Coroutines.Process(false);

				foreach (MonoBehaviour mb in s_behaviours.ToArray())
					if (mb.m_started && mb.m_onEnabled && !mb.m_destroyed) CallMessage(mb, "LateUpdate");

				Coroutines.Process(true);
				ProcessDestroys();
				if (s_pendingLevel != null) LoadPendingLevel();
				Coroutines.Compact();
			}
			finally
			{
				s_inStep = false;
			}
		}

		/// <summary>Runs frames for that many real seconds, about 16 ms apart.</summary>
		public static void Run(float seconds) { RunUntil(() => false, seconds); }

		/// <summary>Runs frames (about 16 ms apart) until cond() is true or the timeout passes; returns cond().</summary>
		public static bool RunUntil(Func<bool> cond, float timeoutSeconds)
		{
			DateTime end = DateTime.Now.AddSeconds(timeoutSeconds);
			if (cond()) return true;
			while (true)
			{
				DateTime frameStart = DateTime.Now;
				Step();
				if (cond()) return true;
				if (DateTime.Now >= end) return false;
				int sleep = 16 - (int)(DateTime.Now - frameStart).TotalMilliseconds;
				if (sleep > 0) Thread.Sleep(sleep);
			}
		}

		/// <summary>Destroys every scene object at once and drops pending invokes,
		/// coroutines, destroys, a pending level load, the input state and the loaded assets. PlayerPrefs are kept
		/// (PlayerPrefs.DeleteAll clears them).</summary>
		public static void ResetScene()
		{
			if (s_inStep) throw new InvalidOperationException("EngineLoop.ResetScene() called from inside a frame.");
			s_pendingLevel = null;
			s_destroys.Clear();
			for (int pass = 0; pass < 5; pass++)
			{
				List<GameObject> roots = RootObjects();
				if (roots.Count == 0) break;
				foreach (GameObject go in roots) DestroyNow(go);
			}
			foreach (GameObject go in s_objects) go.m_destroyed = true;
			foreach (MonoBehaviour mb in s_behaviours) mb.m_destroyed = true;
			s_objects.Clear();
			s_behaviours.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			Input.Reset();
			Resources.ClearCache();
			Time.timeScale = 1f;
			QuitRequested = false;
		}
	}
}
