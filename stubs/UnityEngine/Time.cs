// Engine stand-in: Time (the real clock), Input (set by the host), and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Follows the real clock (DateTime.Now): time and deltaTime are taken at the start of each frame.</summary>
	public static class Time
	{
		static readonly DateTime s_start = DateTime.Now;
		static double s_frameStart;
		static double s_time;
		static double s_levelStart;
		static float s_deltaTime;
		static float s_unscaledDeltaTime;
		static float s_timeScale = 1f;

		internal static double realtimeSinceStartupDouble { get { return (DateTime.Now - s_start).TotalSeconds; } }

		internal static void BeginFrame()
		{
			double now = realtimeSinceStartupDouble;
			s_unscaledDeltaTime = (float)(now - s_frameStart);
			s_frameStart = now;
			s_deltaTime = s_unscaledDeltaTime * s_timeScale;
			s_time += s_deltaTime;
		}

		internal static void OnLevelLoaded() { s_levelStart = s_time; }

		public static float time { get { return (float)s_time; } }
		public static float unscaledTime { get { return (float)s_frameStart; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		public static float smoothDeltaTime { get { return s_deltaTime; } }
		public static float realtimeSinceStartup { get { return (float)realtimeSinceStartupDouble; } }
		public static float timeSinceLevelLoad { get { return (float)(s_time - s_levelStart); } }
		public static int frameCount { get { return EngineLoop.frameCount; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get { return (float)s_time; } }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static int captureFramerate { get; set; }

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = Math.Max(0f, value); }
		}
	}

	/// <summary>The input state is set by the host (SetMouse, TapKey, SetTouchCount) and applied at the start of
	/// the next frame; the Down/Up edges hold for that one frame.</summary>
	public static class Input
	{
		static Vector3 s_pendingMouse;
		static bool s_pendingHeld;
		static Vector3 s_mouse;
		static Vector3 s_lastMouse;
		static bool s_held, s_down, s_up;
		static readonly List<KeyCode> s_pendingTaps = new List<KeyCode>();
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();
		static int s_touchCount;

		// ---- host side (not part of the engine's API) ----

		/// <summary>The mouse position (screen pixels) and whether the left button is held, from the next frame on.</summary>
		public static void SetMouse(Vector3 screenPosition, bool buttonHeld)
		{
			s_pendingMouse = screenPosition;
			s_pendingHeld = buttonHeld;
		}

		/// <summary>The key is down (GetKeyDown, GetKey) in the next frame and up (GetKeyUp) in the frame after.</summary>
		public static void TapKey(KeyCode key)
		{
			s_pendingTaps.Add(key);
		}

		/// <summary>The number of touches reported by touchCount (0 unless set: mouse only).</summary>
		public static void SetTouchCount(int count)
		{
			s_touchCount = Math.Max(0, count);
		}

		internal static void BeginFrame()
		{
			s_lastMouse = s_mouse;
			s_mouse = s_pendingMouse;
			s_down = s_pendingHeld && !s_held;
			s_up = !s_pendingHeld && s_held;
			s_held = s_pendingHeld;

			s_keysUp.Clear();
			foreach (KeyCode k in s_keysHeld) s_keysUp.Add(k);
			s_keysHeld.Clear();
			s_keysDown.Clear();
			foreach (KeyCode k in s_pendingTaps)
			{
				s_keysDown.Add(k);
				s_keysHeld.Add(k);
				s_keysUp.Remove(k);
			}
			s_pendingTaps.Clear();
		}

		internal static void Reset()
		{
			s_pendingMouse = s_mouse = s_lastMouse = Vector3.zero;
			s_pendingHeld = s_held = s_down = s_up = false;
			s_pendingTaps.Clear();
			s_keysDown.Clear();
			s_keysHeld.Clear();
			s_keysUp.Clear();
			s_touchCount = 0;
		}

		// ---- the engine's API ----

		public static Vector3 mousePosition { get { return s_mouse; } }
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		public static bool mousePresent { get { return true; } }
		public static bool touchSupported { get { return false; } }
		public static bool multiTouchEnabled { get; set; }
		public static bool simulateMouseWithTouches { get; set; }
		public static string inputString { get { return ""; } }
		public static string compositionString { get { return ""; } }
		public static Vector3 acceleration { get { return Vector3.zero; } }

		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }

		public static bool GetKey(KeyCode key) { return s_keysHeld.Contains(key) || (key == KeyCode.Mouse0 && s_held); }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key) || (key == KeyCode.Mouse0 && s_down); }
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key) || (key == KeyCode.Mouse0 && s_up); }

		public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
		public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
		public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }

		static bool TryKey(string name, out KeyCode key)
		{
			return Enum.TryParse(name == null ? "" : name.Replace(" ", ""), true, out key);
		}

		public static bool anyKey { get { return s_keysHeld.Count > 0 || s_held; } }
		public static bool anyKeyDown { get { return s_keysDown.Count > 0 || s_down; } }

		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }

		public static int touchCount { get { return s_touchCount; } }

		public static void ResetInputAxes() { }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Exclaim = 33,
		DoubleQuote = 34,
		Hash = 35,
		Dollar = 36,
		Ampersand = 38,
		Quote = 39,
		LeftParen = 40,
		RightParen = 41,
		Asterisk = 42,
		Plus = 43,
		Comma = 44,
		Minus = 45,
		Period = 46,
		Slash = 47,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Colon = 58,
		Semicolon = 59,
		Less = 60,
		Equals = 61,
		Greater = 62,
		Question = 63,
		At = 64,
		LeftBracket = 91,
		Backslash = 92,
		RightBracket = 93,
		Caret = 94,
		Underscore = 95,
		BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadPeriod = 266,
		KeypadDivide = 267,
		KeypadMultiply = 268,
		KeypadMinus = 269,
		KeypadPlus = 270,
		KeypadEnter = 271,
		KeypadEquals = 272,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
		Numlock = 300,
		CapsLock = 301,
		ScrollLock = 302,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		LeftCommand = 310,
		LeftWindows = 311,
		RightCommand = 309,
		RightWindows = 312,
		Help = 315,
		Print = 316,
		SysReq = 317,
		Break = 318,
		Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
	}
}
