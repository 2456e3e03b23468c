// Engine stand-in: assets (Sprite, Texture2D, Material, Shader, TextAsset, AudioClip) and Resources.Load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14 }
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public abstract class Texture : Object
	{
		internal int m_width = 100;
		internal int m_height = 100;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
		public Vector2 texelSize { get { return new Vector2(1f / Math.Max(1, m_width), 1f / Math.Max(1, m_height)); } }
	}

	/// <summary>A texture that keeps its size and pixels; nothing is drawn.</summary>
	public sealed class Texture2D : Texture
	{
		Color[] m_pixels;

		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
			format = TextureFormat.RGBA32;
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
		{
			format = textureFormat;
		}

		internal static Texture2D Placeholder(string name)
		{
			Texture2D t = new Texture2D(100, 100);
			t.name = name;
			return t;
		}

		public TextureFormat format { get; private set; }
		public int mipmapCount { get { return 1; } }
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); t.name = "white"; return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); t.name = "black"; t.m_pixels = new Color[16]; for (int i = 0; i < 16; i++) t.m_pixels[i] = Color.black; return t; } }

		Color[] Pixels()
		{
			int n = Math.Max(0, m_width * m_height);
			if (m_pixels == null || m_pixels.Length != n)
			{
				m_pixels = new Color[n];
				for (int i = 0; i < n; i++) m_pixels[i] = Color.white;
			}
			return m_pixels;
		}

		public Color GetPixel(int x, int y)
		{
			if (m_width <= 0 || m_height <= 0) return Color.clear;
			x = Mathf.Clamp(x, 0, m_width - 1);
			y = Mathf.Clamp(y, 0, m_height - 1);
			return Pixels()[y * m_width + x];
		}

		public Color GetPixelBilinear(float u, float v) { return GetPixel((int)(u * m_width), (int)(v * m_height)); }

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			Pixels()[y * m_width + x] = color;
		}

		public Color[] GetPixels() { return (Color[])Pixels().Clone(); }

		public void SetPixels(Color[] colors)
		{
			Color[] p = Pixels();
			Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
		}

		public Color32[] GetPixels32()
		{
			Color[] p = Pixels();
			Color32[] r = new Color32[p.Length];
			for (int i = 0; i < p.Length; i++) r[i] = p[i];
			return r;
		}

		public void SetPixels32(Color32[] colors)
		{
			Color[] p = Pixels();
			for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i];
		}

		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool Resize(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = null;
			return true;
		}

		/// <summary>Reads the size of a PNG image; other data leaves the size as it is.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				m_width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				m_height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				m_pixels = null;
				return true;
			}
			return data != null && data.Length > 0;
		}

		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 textureRectOffset { get { return Vector2.zero; } }
		/// <summary>In pixels, from the rect's bottom-left corner.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Vector4 border { get; private set; }
		public bool packed { get { return false; } }

		public Bounds bounds
		{
			get
			{
				Vector2 size = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
				Vector2 center = new Vector2((rect.width / 2f - pivot.x) / pixelsPerUnit, (rect.height / 2f - pivot.y) / pixelsPerUnit);
				return new Bounds(center, new Vector3(size.x, size.y, 0f));
			}
		}

		/// <summary>A blank 100x100 sprite (pivot in the middle, 100 pixels per unit).</summary>
		public Sprite()
		{
			texture = new Texture2D(100, 100);
			rect = new Rect(0f, 0f, 100f, 100f);
			pivot = new Vector2(50f, 50f);
			pixelsPerUnit = 100f;
			name = "";
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero); }

		/// <summary>pivot is normalized (0..1) as in the engine.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
		{
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit;
			s.border = border;
			s.name = texture == null ? "" : texture.name;
			return s;
		}

		/// <summary>A blank 100x100 sprite of that name (with a blank texture of the same name).</summary>
		internal static Sprite Placeholder(string name)
		{
			Texture2D t = Texture2D.Placeholder(name);
			Sprite s = Create(t, new Rect(0f, 0f, t.width, t.height), new Vector2(0.5f, 0.5f), 100f);
			s.name = name;
			return s;
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		Shader() { }

		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			if (!s_shaders.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				s_shaders[name] = s;
			}
			return s;
		}

		public static int PropertyToID(string name) { return Animator.StringToHash(name); }
		public int renderQueue { get { return 2000; } }
		public bool isSupported { get { return true; } }
	}

	/// <summary>Keeps its shader, colour, texture and named properties; nothing is drawn.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			if (source == null) return;
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, object> p in source.m_props) m_props[p.Key] = p.Value;
		}

		internal static Material Placeholder(string name)
		{
			Material m = new Material(Shader.Find("Sprites/Default"));
			m.name = name;
			return m;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public string[] shaderKeywords { get; set; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetVector("_MainTex_ST_offset"); } set { SetVector("_MainTex_ST_offset", value); } }
		public Vector2 mainTextureScale { get { object v; return m_props.TryGetValue("_MainTex_ST_scale", out v) ? (Vector2)(Vector4)v : Vector2.one; } set { SetVector("_MainTex_ST_scale", value); } }

		public bool HasProperty(string name) { return true; }
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public Color GetColor(string name) { object v; return m_props.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
		public void SetFloat(string name, float value) { m_props[name] = value; }
		public float GetFloat(string name) { object v; return m_props.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetInt(string name, int value) { m_props[name] = (float)value; }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetVector(string name, Vector4 value) { m_props[name] = value; }
		public Vector4 GetVector(string name) { object v; return m_props.TryGetValue(name, out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public Texture GetTexture(string name) { object v; return m_props.TryGetValue(name, out v) ? v as Texture : null; }
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null) return;
			foreach (KeyValuePair<string, object> p in mat.m_props) m_props[p.Key] = p.Value;
		}
	}

	/// <summary>A data file from Resources/: its text and bytes.</summary>
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		string m_text;

		public TextAsset() : this("") { }

		public TextAsset(string text)
		{
			m_text = text ?? "";
			m_bytes = Encoding.UTF8.GetBytes(m_text);
		}

		internal TextAsset(byte[] bytes, string name)
		{
			m_bytes = bytes ?? new byte[0];
			this.name = name;
		}

		public string text
		{
			get
			{
				if (m_text == null)
				{
					int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
					m_text = Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
				}
				return m_text;
			}
		}

		public byte[] bytes { get { return m_bytes; } }

		public override string ToString() { return text; }
	}

	/// <summary>A clip of that name; it plays silently for its length.</summary>
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public float length { get; private set; }
		public int samples { get { return (int)(length * frequency); } }
		public int channels { get { return 1; } }
		public int frequency { get { return 44100; } }
		public bool loadInBackground { get { return false; } }

		internal static AudioClip Placeholder(string name)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.length = 1f;
			return c;
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = Placeholder(name);
			c.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return c;
		}
	}

	/// <summary>Resources.Load: data files (TextAsset) from the folder Resources/ beside the game's assembly
	/// (extensions .xml .json .txt .bytes tried); any other asset, and a missing file, is a blank placeholder of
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

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + "|" + path;
			Object cached;
			if (s_cache.TryGetValue(key, out cached) && cached != null) return cached;
			Object result = Create(path, type);
			if (result != null) s_cache[key] = result;
			return result;
		}

		static Object Create(string path, Type type)
		{
			string name = LastSegment(path);
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string file = FindFile(path);
				if (file != null) return new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
				if (type == typeof(TextAsset))
				{
					Debug.LogWarning("Resources.Load: no data file for '" + path + "' under " + Root + "; a blank TextAsset stands in.");
					return new TextAsset(new byte[0], name);
				}
			}
			if (type == typeof(Object) || type == typeof(GameObject)) return Placeholders.CreatePrefab(name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Placeholders.CreatePrefab(name);
				return prefab.GetComponent(type);
			}
			if (type == typeof(Sprite)) return Sprite.Placeholder(name);
			if (type == typeof(Material)) return Material.Placeholder(name);
			if (typeof(Texture).IsAssignableFrom(type)) return Texture2D.Placeholder(name);
			if (type == typeof(AudioClip)) return AudioClip.Placeholder(name);
			if (type == typeof(AnimationClip)) return AnimationClip.Placeholder(name);
			if (type == typeof(Shader)) return Shader.Find(path);
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T)))
				if (o is T) list.Add((T)o);
			return list.ToArray();
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

		/// <summary>The data files in that folder (TextAssets); other asset kinds have no files here, so none.</summary>
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> list = new List<Object>();
			if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object)) return list.ToArray();
			string dir = Path.Combine(Root, (path ?? "").Replace('\\', '/').Trim('/'));
			if (!Directory.Exists(dir)) return list.ToArray();
			foreach (string f in Directory.GetFiles(dir))
			{
				if (Array.IndexOf(s_extensions, Path.GetExtension(f).ToLowerInvariant()) < 0) continue;
				string rel = (string.IsNullOrEmpty(path) ? "" : path.Trim('/') + "/") + Path.GetFileNameWithoutExtension(f);
				list.Add(Load(rel, typeof(TextAsset)));
			}
			return list.ToArray();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindSceneObjects(typeof(T), true, false)) list.Add((T)o);
			foreach (Object o in s_cache.Values)
				if (o is T && !list.Contains((T)o)) list.Add((T)o);
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }
	}
}
