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
		internal bool m_dontDestroyOnLoad;
		internal bool m_destroying;
		internal int m_placeholderDepth;
		string m_name;
		string m_tag = "Untagged";

		/// <summary>Not part of the engine's API: true for a blank stand-in of an object that a scene or prefab
		/// would have held (placeholder children, prefabs loaded by name, and their clones). On such an object
		/// Transform.Find of a missing child creates it, and GetComponent of a missing component class adds it.</summary>
		public bool isPlaceholder;

		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			Init(name, false, true);
		}

		public GameObject(string name, params Type[] components)
		{
			Init(name, false, true);
			if (components != null)
				foreach (Type t in components) AddComponent(t);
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
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_isAsset) return false;
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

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

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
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
			return EngineLoop.AddComponent(this, componentType, true);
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

		public Component GetComponent(string type)
		{
			foreach (Component c in m_components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			Component c = FindComponent(typeof(T));
			component = c == null ? default(T) : (T)(object)c;
			return c != null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			GetComponents(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_components)
				if (c is T) results.Add((T)(object)c);
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (Component c in EngineLoop.ComponentsInChildren(this, type, includeInactive)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			Component c = GetComponentInChildren(typeof(T), includeInactive);
			return c == null ? default(T) : (T)(object)c;
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return new List<Component>(EngineLoop.ComponentsInChildren(this, type, includeInactive)).ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in EngineLoop.ComponentsInChildren(this, typeof(T), includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}

		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			foreach (Component c in EngineLoop.ComponentsInChildren(this, typeof(T), includeInactive)) results.Add((T)(object)c);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!t.m_gameObject.activeInChain) continue;
				Component c = t.m_gameObject.FindComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>()
		{
			Component c = GetComponentInParent(typeof(T));
			return c == null ? default(T) : (T)(object)c;
		}

		public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				if (!includeInactive && !t.m_gameObject.activeInChain) continue;
				foreach (Component c in t.m_gameObject.m_components)
					if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in GetComponentsInParent(typeof(T), includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}

		// ---- messages ----

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }

		public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Broadcast(this, methodName, parameter, true, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Broadcast(this, methodName, null, false, options); }

		public void SendMessageUpwards(string methodName) { Messages.Upwards(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { Messages.Upwards(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Messages.Upwards(this, methodName, value, true, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Messages.Upwards(this, methodName, null, false, options); }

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

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.m_tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.SceneObjects())
				if (go.m_tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
