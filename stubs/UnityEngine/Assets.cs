// Engine stand-in: assets (Sprite, Texture2D, Material, TextAsset) and Resources.Load.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public abstract class Texture : Object { }

	/// <summary>A blank texture; nothing is drawn.</summary>
	public sealed class Texture2D : Texture
	{
		Texture2D() { }

		internal static Texture2D Placeholder(string name) { return new Texture2D { name = name }; }
	}

	/// <summary>A blank 100x100 sprite.</summary>
	public sealed class Sprite : Object
	{
		public Rect rect { get { return new Rect(0f, 0f, 100f, 100f); } }

		public Sprite() { }

		internal static Sprite Placeholder(string name) { return new Sprite { name = name }; }
	}

	/// <summary>Nothing is drawn: a material is its name.</summary>
	public class Material : Object
	{
		Material() { }

		internal static Material Placeholder(string name) { return new Material { name = name }; }
	}

	/// <summary>A data file from Resources/: its text.</summary>
	public class TextAsset : Object
	{
		internal TextAsset(string text, string name)
		{
			this.text = text;
			this.name = name;
		}

		public string text { get; private set; }

		public override string ToString() { return text; }
	}

	/// <summary>Resources.Load: data files (TextAsset) from the folder Resources/ beside the game's assembly
	/// (extensions .xml .json .txt .bytes tried); a sprite, material or prefab, and a missing file, is a blank placeholder of
	/// that name (a GameObject prefab is a placeholder prefab, not in the scene). Loaded assets are cached.</summary>
	public static class Resources
	{
		static readonly string[] s_extensions = { ".xml", ".json", ".txt", ".bytes" };
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void ClearCache() { s_cache.Clear(); }

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>The file for a resource path (no extension, '/' separators), matched without regard to case; or null.</summary>
		static string FindFile(string path)
		{
			string root = Root;
			if (!Directory.Exists(root) || string.IsNullOrEmpty(path)) return null;
			string rel = path.Replace('\\', '/').Trim('/');
			foreach (string ext in s_extensions)
			{
				string exact = Path.Combine(root, rel + ext);
				if (File.Exists(exact)) return exact;
			}
			string direct = Path.Combine(root, rel);
			if (File.Exists(direct)) return direct;
			// case-insensitive walk
			string[] parts = rel.Split('/');
			string dir = root;
			for (int i = 0; i < parts.Length - 1; i++)
			{
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				if (next == null) return null;
				dir = next;
			}
			string last = parts[parts.Length - 1];
			foreach (string ext in s_extensions)
				foreach (string f in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileName(f), last + ext, StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		static string LastSegment(string path)
		{
			if (path == null) return "";
			string p = path.Replace('\\', '/').TrimEnd('/');
			int i = p.LastIndexOf('/');
			return i < 0 ? p : p.Substring(i + 1);
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + "|" + path;
			Object cached;
			if (s_cache.TryGetValue(key, out cached) && cached != null) return cached;
			Object result = Create(path, systemTypeInstance);
			if (result != null) s_cache[key] = result;
			return result;
		}

		static Object Create(string path, Type type)
		{
			string name = LastSegment(path);
			if (type == typeof(TextAsset))
			{
				string file = FindFile(path);
				if (file != null) return new TextAsset(File.ReadAllText(file), Path.GetFileNameWithoutExtension(file));
				Debug.LogWarning("Resources.Load: no data file for '" + path + "' under " + Root + "; a blank TextAsset stands in.");
				return new TextAsset("", name);
			}
			if (type == typeof(GameObject)) return Placeholders.CreatePrefab(name);
			if (type == typeof(Sprite)) return Sprite.Placeholder(name);
			if (type == typeof(Material)) return Material.Placeholder(name);
			return null;
		}
	}
}
