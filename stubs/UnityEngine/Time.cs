// Engine stand-in: Time (the real clock), Input (set by the host), and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Follows the real clock (DateTime.Now): deltaTime is taken at the start of each frame.</summary>
	public static class Time
	{
		static readonly DateTime s_start = DateTime.Now;
		static double s_frameStart;
		static float s_deltaTime;

		internal static double realtimeSinceStartupDouble { get { return (DateTime.Now - s_start).TotalSeconds; } }

		internal static void BeginFrame()
		{
			double now = realtimeSinceStartupDouble;
			s_deltaTime = (float)(now - s_frameStart) * Math.Max(0f, timeScale);
			s_frameStart = now;
		}

		public static float deltaTime { get { return s_deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)realtimeSinceStartupDouble; } }
		public static int frameCount { get { return EngineLoop.frameCount; } }
		public static float timeScale { get; set; } = 1f;
	}

	/// <summary>The input state is set by the host (SetMouse, TapKey) and applied at the start of
	/// the next frame; the Up edges hold for that one frame.</summary>
	public static class Input
	{
		static Vector3 s_pendingMouse;
		static bool s_pendingHeld;
		static Vector3 s_mouse;
		static bool s_held, s_up;
		static readonly List<KeyCode> s_pendingTaps = new List<KeyCode>();
		static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

		// ---- host side (not part of the engine's API) ----

		/// <summary>The mouse position (screen pixels) and whether the left button is held, from the next frame on.</summary>
		public static void SetMouse(Vector3 screenPosition, bool buttonHeld)
		{
			s_pendingMouse = screenPosition;
			s_pendingHeld = buttonHeld;
		}

		/// <summary>The key is down in the next frame and up (GetKeyUp) in the frame after.</summary>
		public static void TapKey(KeyCode key)
		{
			s_pendingTaps.Add(key);
		}

		internal static void BeginFrame()
		{
			s_mouse = s_pendingMouse;
			s_up = !s_pendingHeld && s_held;
			s_held = s_pendingHeld;

			s_keysUp.Clear();
			s_keysUp.UnionWith(s_keysHeld);
			s_keysHeld.Clear();
			s_keysHeld.UnionWith(s_pendingTaps);
			s_keysUp.ExceptWith(s_pendingTaps);
			s_pendingTaps.Clear();
		}

		internal static void Reset()
		{
			s_pendingMouse = s_mouse = Vector3.zero;
			s_pendingHeld = s_held = s_up = false;
			s_pendingTaps.Clear();
			s_keysHeld.Clear();
			s_keysUp.Clear();
		}

		// ---- the engine's API ----

		public static Vector3 mousePosition { get { return s_mouse; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }

		/// <summary>Mouse only: no touches.</summary>
		public static int touchCount { get { return 0; } }
	}

	/// <summary>The keys that the game reads.</summary>
	public enum KeyCode
	{
		Escape = 27
	}
}
