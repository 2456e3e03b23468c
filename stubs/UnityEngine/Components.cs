// Engine stand-in: the built-in components the game uses (renderers, colliders, Camera, Animator, Animation, AudioSource).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// ---------------- renderers (nothing is drawn; they keep their state) ----------------

	public abstract class Renderer : Component
	{
		public bool enabled = true;
		Material m_sharedMaterial;
		Material m_instance;

		public Material sharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; m_instance = null; }
		}

		/// <summary>The renderer's own copy of its material, made on first use, as in the engine.</summary>
		public Material material
		{
			get
			{
				if (m_instance == null)
				{
					m_instance = m_sharedMaterial == null ? new Material(Shader.Find("Sprites/Default")) : new Material(m_sharedMaterial);
					m_instance.name = (m_sharedMaterial == null ? "Default" : m_sharedMaterial.name) + " (Instance)";
					m_sharedMaterial = m_instance;
				}
				return m_instance;
			}
			set { m_sharedMaterial = value; m_instance = value; }
		}

		public Material[] sharedMaterials
		{
			get { return m_sharedMaterial == null ? new Material[0] : new[] { m_sharedMaterial }; }
			set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] materials
		{
			get { return new[] { material }; }
			set { material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public bool flipY;

		public Vector2 size
		{
			get { return sprite == null ? Vector2.zero : new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit); }
			set { }
		}

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = sprite.bounds;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))));
			}
		}
	}

	// ---------------- 3D colliders (bounds only) ----------------

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	// ---------------- 2D colliders (point tests) ----------------

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset = Vector2.zero;
		public bool isTrigger;

		/// <summary>Whether a world point lies inside the collider.</summary>
		public bool OverlapPoint(Vector2 point)
		{
			if (transform == null) return false;
			Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
			return ContainsLocal(new Vector2(local.x, local.y) - offset);
		}

		internal abstract bool ContainsLocal(Vector2 p);
		internal abstract Rect LocalRect { get; }

		public Bounds bounds
		{
			get
			{
				Rect r = LocalRect;
				Bounds b = new Bounds(transform.TransformPoint(new Vector3(r.xMin + offset.x, r.yMin + offset.y, 0f)), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(new Vector3(r.xMax + offset.x, r.yMin + offset.y, 0f)));
				b.Encapsulate(transform.TransformPoint(new Vector3(r.xMin + offset.x, r.yMax + offset.y, 0f)));
				b.Encapsulate(transform.TransformPoint(new Vector3(r.xMax + offset.x, r.yMax + offset.y, 0f)));
				return b;
			}
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override bool ContainsLocal(Vector2 p) { return Math.Abs(p.x) <= size.x / 2f && Math.Abs(p.y) <= size.y / 2f; }
		internal override Rect LocalRect { get { return new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y); } }
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> m_paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

		public int pathCount
		{
			get { return m_paths.Count; }
			set
			{
				while (m_paths.Count < value) m_paths.Add(new Vector2[0]);
				if (m_paths.Count > value) m_paths.RemoveRange(value, m_paths.Count - value);
			}
		}

		public Vector2[] points
		{
			get { return m_paths.Count > 0 ? (Vector2[])m_paths[0].Clone() : new Vector2[0]; }
			set { m_paths = new List<Vector2[]> { value == null ? new Vector2[0] : (Vector2[])value.Clone() }; }
		}

		public Vector2[] GetPath(int index) { return (Vector2[])m_paths[index].Clone(); }

		public void SetPath(int index, Vector2[] points)
		{
			if (index >= m_paths.Count) pathCount = index + 1;
			m_paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
		}

		public void SetPath(int index, List<Vector2> points) { SetPath(index, points == null ? null : points.ToArray()); }

		public int GetTotalPointCount()
		{
			int n = 0;
			foreach (Vector2[] p in m_paths) n += p.Length;
			return n;
		}

		public void CreatePrimitive(int sides) { CreatePrimitive(sides, Vector2.one, Vector2.zero); }

		public void CreatePrimitive(int sides, Vector2 scale, Vector2 offset)
		{
			Vector2[] pts = new Vector2[Math.Max(3, sides)];
			for (int i = 0; i < pts.Length; i++)
			{
				double a = 2 * Math.PI * i / pts.Length;
				pts[i] = new Vector2((float)Math.Cos(a) * scale.x * 0.5f + offset.x, (float)Math.Sin(a) * scale.y * 0.5f + offset.y);
			}
			m_paths = new List<Vector2[]> { pts };
		}

		internal override bool ContainsLocal(Vector2 p)
		{
			bool inside = false;
			foreach (Vector2[] path in m_paths)
			{
				for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
				{
					if (((path[i].y > p.y) != (path[j].y > p.y)) &&
						(p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x))
						inside = !inside;
				}
			}
			return inside;
		}

		internal override Rect LocalRect
		{
			get
			{
				bool any = false;
				float x0 = 0, y0 = 0, x1 = 0, y1 = 0;
				foreach (Vector2[] path in m_paths)
					foreach (Vector2 v in path)
					{
						if (!any) { x0 = x1 = v.x; y0 = y1 = v.y; any = true; }
						x0 = Math.Min(x0, v.x); x1 = Math.Max(x1, v.x); y0 = Math.Min(y0, v.y); y1 = Math.Max(y1, v.y);
					}
				return Rect.MinMaxRect(x0, y0, x1, y1);
			}
		}
	}

	// ---------------- Camera (orthographic) ----------------

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>An orthographic camera: screen (Screen.width x Screen.height pixels, origin bottom-left) maps to
	/// world = position + ((screen - centre) / (Screen.height / 2)) * orthographicSize, turned by the camera's rotation.</summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public int eventMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public bool useOcclusionCulling = true;

		/// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Object o in EngineLoop.FindSceneObjects(typeof(Camera), false, false))
				{
					Camera c = (Camera)o;
					if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public static Camera current { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in EngineLoop.FindSceneObjects(typeof(Camera), false, false))
					if (((Camera)o).enabled) list.Add((Camera)o);
				return list.ToArray();
			}
		}

		public static int allCamerasCount { get { return allCameras.Length; } }

		public float aspect { get { return (float)Screen.width / Screen.height; } set { } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } set { } }

		float UnitsPerPixel { get { return orthographicSize / (Screen.height / 2f); } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = UnitsPerPixel;
			Vector3 local = new Vector3((position.x - Screen.width / 2f) * k, (position.y - Screen.height / 2f) * k, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float k = UnitsPerPixel;
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Vector3 ViewportToScreenPoint(Vector3 position) { return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z); }
		public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(ViewportToScreenPoint(position)); }
		public Vector3 WorldToViewportPoint(Vector3 position) { return ScreenToViewportPoint(WorldToScreenPoint(position)); }

		public void Render() { }
		public void ResetAspect() { }
	}

	// ---------------- Animator ----------------

	public struct AnimatorStateInfo
	{
		internal string m_name;
		internal float m_normalizedTime;

		public bool IsName(string name) { return name == m_name || (m_name != null && name != null && name.EndsWith("." + m_name)); }
		public int fullPathHash { get { return Animator.StringToHash(m_name ?? ""); } }
		public int shortNameHash { get { return Animator.StringToHash(m_name ?? ""); } }
		public int nameHash { get { return fullPathHash; } }
		public float normalizedTime { get { return m_normalizedTime; } }
		public float length { get { return 1f; } }
		public float speed { get { return 1f; } }
		public bool loop { get { return false; } }
		public bool IsTag(string tag) { return false; }
	}

	/// <summary>Keeps the parameters, the last trigger and the state last played (states last one second).</summary>
	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
		static readonly uint[] s_crc = BuildCrc();

		readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
		readonly HashSet<string> m_triggers = new HashSet<string>();
		double m_stateStart;

		public float speed = 1f;
		public bool applyRootMotion;

		/// <summary>Not part of the engine's API: the last trigger set (null if none).</summary>
		public string lastTrigger { get; private set; }

		/// <summary>Not part of the engine's API: the state last played with Play/CrossFade (null if none).</summary>
		public string currentStateName { get; private set; }

		static uint[] BuildCrc()
		{
			uint[] table = new uint[256];
			for (uint i = 0; i < 256; i++)
			{
				uint c = i;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				table[i] = c;
			}
			return table;
		}

		public static int StringToHash(string name)
		{
			if (name == null) name = "";
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name)) crc = s_crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
			int hash = (int)(crc ^ 0xFFFFFFFFu);
			lock (s_names) s_names[hash] = name;
			return hash;
		}

		static string NameOf(int hash)
		{
			string n;
			lock (s_names) return s_names.TryGetValue(hash, out n) ? n : hash.ToString();
		}

		public bool isInitialized { get { return true; } }

		public void SetTrigger(string name) { m_triggers.Add(name); lastTrigger = name; }
		public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
		public void ResetTrigger(string name) { m_triggers.Remove(name); }
		public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
		/// <summary>Not part of the engine's API: whether a trigger is set and not reset.</summary>
		public bool IsTriggerSet(string name) { return m_triggers.Contains(name); }

		public void SetBool(string name, bool value) { m_params[name] = value; }
		public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
		public bool GetBool(string name) { object v; return m_params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public bool GetBool(int id) { return GetBool(NameOf(id)); }
		public void SetInteger(string name, int value) { m_params[name] = value; }
		public void SetInteger(int id, int value) { SetInteger(NameOf(id), value); }
		public int GetInteger(string name) { object v; return m_params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public int GetInteger(int id) { return GetInteger(NameOf(id)); }
		public void SetFloat(string name, float value) { m_params[name] = value; }
		public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public float GetFloat(string name) { object v; return m_params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public float GetFloat(int id) { return GetFloat(NameOf(id)); }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (!string.IsNullOrEmpty(stateName)) currentStateName = stateName;
			float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
			m_stateStart = Time.realtimeSinceStartupDouble - t;
		}

		public void Play(int stateNameHash) { Play(NameOf(stateNameHash), -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(NameOf(stateNameHash), layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { Play(NameOf(stateNameHash), layer, normalizedTime); }

		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
		public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_name = currentStateName;
			info.m_normalizedTime = (float)(Time.realtimeSinceStartupDouble - m_stateStart) * speed;
			return info;
		}

		public bool HasState(int layerIndex, int stateID) { return true; }
		public int layerCount { get { return 1; } }
		public void Rebind() { m_params.Clear(); m_triggers.Clear(); currentStateName = null; lastTrigger = null; }
		public void Update(float deltaTime) { }
	}

	// ---------------- Animation (legacy) ----------------

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>A clip of that name, one second long unless set.</summary>
	public sealed class AnimationClip : Object
	{
		public AnimationClip() { length = 1f; frameRate = 60f; }
		public float length { get; set; }
		public float frameRate { get; set; }
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		internal static AnimationClip Placeholder(string name) { AnimationClip c = new AnimationClip(); c.name = name; return c; }
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; speed = 1f; weight = 1f; }
		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float length { get { return clip.length; } }
		public float speed { get; set; }
		public float time { get; set; }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
		public float weight { get; set; }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public int layer { get; set; }
	}

	/// <summary>Plays clips by name: a missing clip is a blank one-second clip of that name; a clip is playing until
	/// its length has passed (for ever when looping).</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		string m_playing;
		double m_playStart;

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;

		AnimationState State(string name)
		{
			AnimationState s;
			if (!m_states.TryGetValue(name, out s))
			{
				AnimationClip c = clip != null && clip.name == name ? clip : AnimationClip.Placeholder(name);
				s = new AnimationState(c, name);
				m_states[name] = s;
			}
			return s;
		}

		public AnimationState this[string name] { get { return State(name); } }

		public AnimationClip GetClip(string name) { return State(name).clip; }

		public void AddClip(AnimationClip clip, string newName) { m_states[newName] = new AnimationState(clip, newName); }
		public void RemoveClip(string clipName) { m_states.Remove(clipName); }
		public void RemoveClip(AnimationClip clip)
		{
			foreach (string k in new List<string>(m_states.Keys))
				if (m_states[k].clip == clip) m_states.Remove(k);
		}
		public int GetClipCount() { return m_states.Count; }

		public bool Play() { return Play(clip != null ? clip.name : "Default"); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }

		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			s.enabled = true;
			s.time = 0f;
			m_playing = animation;
			m_playStart = Time.realtimeSinceStartupDouble;
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
		public AnimationState PlayQueued(string animation) { Play(animation); return State(animation); }
		public AnimationState CrossFadeQueued(string animation) { Play(animation); return State(animation); }

		public void Stop() { m_playing = null; foreach (AnimationState s in m_states.Values) s.enabled = false; }
		public void Stop(string name) { if (m_playing == name) m_playing = null; AnimationState s; if (m_states.TryGetValue(name, out s)) s.enabled = false; }
		public void Rewind() { m_playStart = Time.realtimeSinceStartupDouble; }
		public void Rewind(string name) { if (m_playing == name) Rewind(); }
		public void Sample() { }

		public bool IsPlaying(string name) { return m_playing == name && isPlaying; }

		public bool isPlaying
		{
			get
			{
				if (m_playing == null) return false;
				AnimationState s = State(m_playing);
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : (s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode);
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
				float sp = s.speed == 0f ? 1f : Math.Abs(s.speed);
				return Time.realtimeSinceStartupDouble - m_playStart < s.length / sp;
			}
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(m_states.Values).GetEnumerator(); }
	}

	// ---------------- audio (silent) ----------------

	/// <summary>Silent: keeps its clip and settings; a clip is "playing" for its length (for ever when looping).</summary>
	public sealed class AudioSource : Behaviour
	{
		double m_playStart = double.NegativeInfinity;
		bool m_paused;

		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1f;
		public float pitch = 1f;
		public float spatialBlend;
		public int priority = 128;
		public bool ignoreListenerVolume;

		/// <summary>Not part of the engine's API: the clip last given to PlayOneShot.</summary>
		public AudioClip lastOneShot { get; private set; }

		public bool isPlaying
		{
			get
			{
				if (m_paused || double.IsNegativeInfinity(m_playStart) || clip == null) return false;
				return loop || Time.realtimeSinceStartupDouble - m_playStart < clip.length;
			}
		}

		public float time
		{
			get { return double.IsNegativeInfinity(m_playStart) ? 0f : (float)(Time.realtimeSinceStartupDouble - m_playStart); }
			set { m_playStart = Time.realtimeSinceStartupDouble - value; }
		}

		public void Play() { m_playStart = Time.realtimeSinceStartupDouble; m_paused = false; }
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { m_playStart = Time.realtimeSinceStartupDouble + delay; m_paused = false; }
		public void Stop() { m_playStart = double.NegativeInfinity; m_paused = false; }
		public void Pause() { m_paused = true; }
		public void UnPause() { m_paused = false; }
		public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}
}
