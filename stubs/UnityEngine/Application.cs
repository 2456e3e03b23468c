// Engine stand-in: Application, Screen, Debug, PlayerPrefs (in memory), WWW (no network), TouchScreenKeyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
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

		/// <summary>At the end of the frame the scene is destroyed, then
		/// EngineLoop.LevelLoader(name) builds the level.</summary>
		public static void LoadLevel(string name) { EngineLoop.RequestLevel(name); }

		/// <summary>Sets EngineLoop.QuitRequested; the host ends its loop.</summary>
		public static void Quit() { EngineLoop.QuitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>Messages go to standard error (and to Application.logMessageReceived).</summary>
	public static class Debug
	{
		static void Write(LogType type, string message, string stack)
		{
			string prefix = type == LogType.Log ? "" : "[" + type + "] ";
			Console.Error.WriteLine(prefix + message + (string.IsNullOrEmpty(stack) ? "" : Environment.NewLine + stack));
			Application.RaiseLog(message, stack ?? "", type);
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Text(message), null); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message), null); }
		public static void LogError(object message) { Write(LogType.Error, Text(message), null); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message, exception == null ? null : exception.StackTrace); }
	}

	/// <summary>In memory: kept across levels and EngineLoop.ResetScene; DeleteAll clears.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_values[key] = value; }
		public static void SetString(string key, string value) { s_values[key] = value ?? ""; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static bool HasKey(string key) { return key != null && s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (key != null) s_values.Remove(key); }
		public static void DeleteAll() { s_values.Clear(); }
		public static void Save() { }
	}

	/// <summary>No network: every request is done at once, with a blank texture; Dispose has nothing to release.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly string m_url;
		Texture2D m_texture;

		public WWW(string url) { m_url = url; }

		public Texture2D texture
		{
			get
			{
				if (m_texture == null) m_texture = Texture2D.Placeholder(m_url ?? "");
				return m_texture;
			}
		}

		public override bool keepWaiting { get { return false; } }

		public void Dispose() { }
	}

	/// <summary>No on-screen keyboard here: nothing opens one.</summary>
	public class TouchScreenKeyboard
	{
		public bool active { get; set; }
	}
}
