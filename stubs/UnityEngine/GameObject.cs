// Engine stand-in: GameObject (components, activation, tags, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;
		internal bool m_destroying;
		internal int m_placeholderDepth;
		string m_name;
		string m_tag = "Untagged";

		/// <summary>Not part of the engine's API: true for a blank stand-in of an object that a scene or prefab
		/// would have held (placeholder children, prefabs loaded by name, and their clones). On such an object
		/// Transform.Find of a missing child creates it, and GetComponent of a missing component class adds it.</summary>
		public bool isPlaceholder;

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			Init(name, false, true);
		}

		internal GameObject(string name, bool asset, bool register)
		{
			Init(name, asset, register);
		}

		void Init(string name, bool asset, bool register)
		{
			m_name = name;
			m_isAsset = asset;
			m_transform = new Transform(this);
			m_components.Add(m_transform);
			if (register && !asset) EngineLoop.RegisterGameObject(this);
		}

		public override string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }

		public string tag
		{
			get { return m_tag; }
			set { m_tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag) { return m_tag == tag; }

		public bool activeSelf { get { return m_activeSelf; } }

		/// <summary>Active itself and all its parents, in the scene (prefabs and other assets are never active in the hierarchy).</summary>
		public bool activeInHierarchy { get { return !m_destroyed && !m_isAsset && activeInChain; } }

		/// <summary>Active itself and all its parents, ignoring whether the object is an asset.</summary>
		internal bool activeInChain
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			EngineLoop.ActivationChanged(this, was);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return EngineLoop.AddComponent(this, componentType);
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		internal static bool CanAutoAdd(Type type)
		{
			return type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters;
		}

		public Component GetComponent(Type type)
		{
			if (type == null) return null;
			Component c = FindComponent(type);
			if (c == null && isPlaceholder && !m_destroyed && CanAutoAdd(type)) c = AddComponent(type);
			return c;
		}

		public T GetComponent<T>()
		{
			Component c = GetComponent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
				if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (Component c in EngineLoop.ComponentsInChildren(this, typeof(T), includeInactive)) return (T)(object)c;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in EngineLoop.ComponentsInChildren(this, typeof(T), includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false); }

		// ---- find ----

		/// <summary>An active object by name, or by path "a/b/c" (a leading '/' means a scene root).</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in EngineLoop.SceneObjects())
					if (go.m_name == name && go.activeInHierarchy) return go;
				return null;
			}
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			string last = parts[parts.Length - 1];
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.m_name != last || !go.activeInHierarchy) continue;
				Transform t = go.m_transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.m_parent;
					if (t == null || t.m_gameObject.m_name != parts[i]) { ok = false; break; }
				}
				if (ok && rooted && t.m_parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}
	}
}
