// Engine stand-in: the scene stand-in (blank placeholders for the fields a scene or prefab would have set) and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		internal const int MaxDepth = 3;

		internal static readonly Assembly s_engineAssembly = typeof(GameObject).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Whether the engine serializes the field of a game's type: public or [SerializeField], not
		/// [NonSerialized], not readonly.</summary>
		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		/// <summary>A blank placeholder child of parent (an asset child when parent is an asset).</summary>
		internal static GameObject CreateChild(GameObject parent, string name)
		{
			GameObject child = new GameObject(name, parent.m_isAsset, true);
			child.isPlaceholder = true;
			child.m_placeholderDepth = parent.m_placeholderDepth + 1;
			child.m_transform.SetParent(parent.m_transform, false);
			return child;
		}

		/// <summary>A placeholder prefab (an asset: not in the scene, never awake) of that name.</summary>
		internal static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name, true, true);
			go.isPlaceholder = true;
			return go;
		}

		/// <summary>The instance fields of type and its bases while more(base) holds that keep(base, field) takes;
		/// kept in cache per type.</summary>
		internal static FieldInfo[] Fields(Dictionary<Type, FieldInfo[]> cache, Type type, Func<Type, bool> more, Func<Type, FieldInfo, bool> keep)
		{
			FieldInfo[] result;
			if (cache.TryGetValue(type, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && more(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (keep(t, f)) list.Add(f);
			return cache[type] = list.ToArray();
		}

		/// <summary>The fields of the game's own component types that a scene would have set: serialized, not [HideInInspector].</summary>
		static FieldInfo[] SceneFields(Type type)
		{
			return Fields(s_fields, type, t => t.Assembly != s_engineAssembly, (t, f) => IsSerialized(f) && !f.IsDefined(typeof(HideInInspector), true));
		}

		static bool IsFillable(Type t)
		{
			if (t == typeof(GameObject)) return true;
			if (typeof(Component).IsAssignableFrom(t)) return !t.IsAbstract && !t.ContainsGenericParameters;
			return t == typeof(Sprite);
		}

		/// <summary>Fills the null engine-object fields of a newly added component of the game with blank placeholders.</summary>
		internal static void Fill(Component c)
		{
			Type type = c.GetType();
			if (type.Assembly == s_engineAssembly) return;
			GameObject owner = c.m_gameObject;
			foreach (FieldInfo f in SceneFields(type))
			{
				Type ft = f.FieldType;
				try
				{
					if (ft.IsArray && ft.GetArrayRank() == 1)
					{
						Type et = ft.GetElementType();
						if (!IsFillable(et)) continue;
						Array arr = (Array)f.GetValue(c);
						if (arr == null) { f.SetValue(c, Array.CreateInstance(et, 0)); continue; }
						for (int i = 0; i < arr.Length; i++)
						{
							if (arr.GetValue(i) != null) continue;
							object p = Make(owner, f.Name + "_" + i, et);
							if (p != null) arr.SetValue(p, i);
						}
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
					{
						if (IsFillable(ft.GetGenericArguments()[0]) && f.GetValue(c) == null)
							f.SetValue(c, Activator.CreateInstance(ft));
					}
					else if (IsFillable(ft) && f.GetValue(c) == null)
					{
						object p = Make(owner, f.Name, ft);
						if (p != null) f.SetValue(c, p);
					}
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static object Make(GameObject owner, string name, Type t)
		{
			if (t == typeof(Sprite)) return Sprite.Placeholder(name);
			if (owner == null || owner.m_destroyed) return null;
			bool isComponent = typeof(Component).IsAssignableFrom(t) && t != typeof(Transform);
			if (isComponent && owner.m_placeholderDepth >= MaxDepth) return null;
			GameObject child = CreateChild(owner, name);
			if (t == typeof(GameObject)) return child;
			if (t == typeof(Transform)) return child.m_transform;
			Component c = EngineLoop.AddComponent(child, t);
			// A blank collider must not catch the pointer in place of the real object's own collider.
			if (c is Collider) ((Collider)c).enabled = false;
			else if (c is Collider2D) ((Collider2D)c).enabled = false;
			return c;
		}
	}

	internal static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>A copy in the scene, at the original's world pose unless hasPose gives one.</summary>
		internal static Object Clone(Object original, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null) || original.m_destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.m_gameObject;
			if (go == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> created = new List<GameObject>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(go, map, created, pairs);
			root.name = go.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);

			// pose (the copies are still marked as assets, so nothing wakes up yet), then into the scene
			root.m_transform.position = hasPose ? position : go.m_transform.position;
			root.m_transform.rotation = hasPose ? rotation : go.m_transform.rotation;
			foreach (GameObject g in created)
			{
				g.m_isAsset = false;
				EngineLoop.RegisterGameObject(g);
			}
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				MonoBehaviour mb = p.Value as MonoBehaviour;
				if (mb != null) EngineLoop.RegisterBehaviour(mb);
			}
			EngineLoop.ActivationChanged(root, false);
			if (comp != null) return map[comp];
			return root;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> created, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, true, false);
			created.Add(dst);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isPlaceholder = src.isPlaceholder;
			dst.m_placeholderDepth = src.m_placeholderDepth;
			dst.m_activeSelf = src.m_activeSelf;
			dst.m_transform.localPosition = src.m_transform.localPosition;
			dst.m_transform.localRotation = src.m_transform.localRotation;
			dst.m_transform.localScale = src.m_transform.localScale;
			map[src] = dst;
			map[src.m_transform] = dst.m_transform;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = EngineLoop.Construct(dst, c.GetType());
				if (copy == null) continue;
				dst.m_components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.m_transform.m_children)
			{
				if (child.m_gameObject.m_destroyed) continue;
				GameObject cc = CopyTree(child.m_gameObject, map, created, pairs);
				cc.m_transform.m_parent = dst.m_transform;
				dst.m_transform.m_children.Add(cc.m_transform);
			}
			return dst;
		}

		/// <summary>The fields copied into a clone: for the game's types the ones the engine serializes, for the
		/// stand-ins' own types all of their state; delegates never.</summary>
		static FieldInfo[] CopiedFields(Type type)
		{
			return Placeholders.Fields(s_fields, type, t => t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component),
				(t, f) => !typeof(Delegate).IsAssignableFrom(f.FieldType)
					&& (t.Assembly == Placeholders.s_engineAssembly || (Placeholders.IsSerialized(f) && Serializable(f.FieldType, 0))));
		}

		static bool Serializable(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (depth == 0 && t.IsArray && t.GetArrayRank() == 1) return Serializable(t.GetElementType(), 1);
			if (depth == 0 && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], 1);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || t.IsArray) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Behaviour sb = src as Behaviour;
			if (sb != null) ((Behaviour)dst).m_enabled = sb.m_enabled;
			foreach (FieldInfo f in CopiedFields(src.GetType()))
			{
				try
				{
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Array arr = v as Array;
			if (arr != null && arr.Rank == 1)
			{
				Array copy = (Array)arr.Clone();
				if (!arr.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapElement(copy.GetValue(i), map), i);
				return copy;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in src) copy.Add(RemapElement(e, map));
				return copy;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
			{
				try { return Activator.CreateInstance(t, v); }
				catch (Exception) { return v; }
			}
			return CopyPlain(v, map);
		}

		static object RemapElement(object e, Dictionary<Object, Object> map)
		{
			Object o = e as Object;
			if (o == null) return CopyPlain(e, map);
			Object m;
			return map.TryGetValue(o, out m) ? m : o;
		}

		static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>A [Serializable] object of the game is the clone's own copy, as the engine serializes it by value.</summary>
		static object CopyPlain(object v, Dictionary<Object, Object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType || !v.GetType().IsDefined(typeof(SerializableAttribute), false)) return v;
			object copy = s_memberwiseClone.Invoke(v, null);
			foreach (FieldInfo f in CopiedFields(v.GetType())) f.SetValue(copy, Remap(f.GetValue(v), map));
			return copy;
		}
	}
}
