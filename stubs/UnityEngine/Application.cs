// Engine stand-in: Application, Screen, Debug, PlayerPrefs (in memory), WWW (no network), TouchScreenKeyboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7, Danish = 8,
		Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15, Greek = 16, Hebrew = 17,
		Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23, Latvian = 24, Lithuanian = 25,
		Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33,
		Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40,
		ChineseTraditional = 41, Unknown = 42
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Application
	{
		internal static string s_loadedLevelName = "";
		static string s_persistent;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Every Debug.Log* message, as in the engine.</summary>
		public static event LogCallback logMessageReceived;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback cb = logMessageReceived;
			if (cb == null) return;
			try { cb(condition, stackTrace, type); }
			catch (Exception) { }
		}

		/// <summary>At the end of the frame the scene is destroyed (DontDestroyOnLoad objects stay), then
		/// EngineLoop.LevelLoader(name) builds the level.</summary>
		public static void LoadLevel(string name) { EngineLoop.RequestLevel(name); }
		public static void LoadLevel(int index) { EngineLoop.RequestLevel(index.ToString()); }
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static int loadedLevel { get { return 0; } }
		public static int levelCount { get { return 1; } }
		public static bool isLoadingLevel { get { return false; } }

		/// <summary>Sets EngineLoop.QuitRequested; the host ends its loop.</summary>
		public static void Quit() { EngineLoop.QuitRequested = true; }
		public static void Quit(int exitCode) { Quit(); }

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isMobilePlatform { get { return false; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.6.0f3"; } }
		public static string productName { get { return "Game"; } }
		public static string companyName { get { return "DefaultCompany"; } }
		public static string identifier { get { return "com.example.game"; } }
		public static string bundleIdentifier { get { return identifier; } }
		public static bool genuine { get { return true; } }
		public static bool genuineCheckAvailable { get { return false; } }

		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		/// <summary>A folder of this run (under the system's temp folder): kept across levels and ResetScene, new for each process.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_persistent == null)
				{
					s_persistent = Path.Combine(Path.GetTempPath(), "engine-standin", "persistent-" + Environment.ProcessId);
					Directory.CreateDirectory(s_persistent);
				}
				return s_persistent;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				string p = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		/// <summary>No browser: the URL is written to the log.</summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void CaptureScreenshot(string filename) { }
	}

	public static class Screen
	{
		static int s_width = 1280;
		static int s_height = 720;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = s_width, height = s_height, refreshRate = 60 }; } }
		public static Resolution[] resolutions { get { return new[] { currentResolution }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			if (width > 0) s_width = width;
			if (height > 0) s_height = height;
			fullScreen = fullscreen;
		}

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
	}

	/// <summary>Messages go to standard error (and to Application.logMessageReceived).</summary>
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		static void Write(LogType type, string message, string stack)
		{
			string prefix = type == LogType.Log ? "" : "[" + type + "] ";
			Console.Error.WriteLine(prefix + message + (string.IsNullOrEmpty(stack) ? "" : Environment.NewLine + stack));
			Application.RaiseLog(message, stack ?? "", type);
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Text(message), null); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogFormat(Object context, string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message), null); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, Text(message), null); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message, exception == null ? null : exception.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", null); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Text(message), null); }
		public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message, null); }

		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void Break() { }
		public static void ClearDeveloperConsole() { }
	}

	/// <summary>In memory: kept across levels and EngineLoop.ResetScene; DeleteAll clears.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetFloat(string key, float value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static bool HasKey(string key) { return key != null && s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (key != null) s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
		public static void Save() { }
	}

	/// <summary>No network: every request is done at once, without error, with empty text and a blank texture.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly string m_url;
		Texture2D m_texture;

		public WWW(string url) { m_url = url; }
		public WWW(string url, byte[] postData) { m_url = url; }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { m_url = url; }

		public string url { get { return m_url; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public string error { get { return null; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public int bytesDownloaded { get { return 0; } }
		public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }

		public Texture2D texture
		{
			get
			{
				if (m_texture == null) m_texture = Texture2D.Placeholder(m_url ?? "");
				return m_texture;
			}
		}

		public Texture2D textureNonReadable { get { return texture; } }
		public AudioClip audioClip { get { return AudioClip.Placeholder(m_url ?? ""); } }

		public void LoadImageIntoTexture(Texture2D tex) { }

		public override bool keepWaiting { get { return false; } }

		public void Dispose() { }

		public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s); }
		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6,
		EmailAddress = 7, Social = 8, Search = 9
	}

	/// <summary>No on-screen keyboard here (isSupported is false); an opened keyboard keeps its text until closed.</summary>
	public class TouchScreenKeyboard
	{
		public static bool isSupported { get { return false; } }
		public static bool hideInput { get; set; }
		public static bool visible { get { return false; } }
		public static Rect area { get { return new Rect(0f, 0f, 0f, 0f); } }

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }
		public int characterLimit { get; set; }

		TouchScreenKeyboard(string text) { this.text = text ?? ""; active = true; }

		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return new TouchScreenKeyboard(text); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) { return new TouchScreenKeyboard(text); }
	}
}
