// Engine stand-in: UnityEngine.Object (fake null, Instantiate, Destroy, Find), the attributes and small enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		/// <summary>True for a live object; false for null or a destroyed object (the engine's "fake null").</summary>
		static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xa = IsAlive(x), ya = IsAlive(y);
			if (!xa || !ya) return xa == ya;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString()
		{
			return (name ?? "null") + " (" + GetType().FullName + ")";
		}

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_destroyed = false;
			return copy;
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		// ---- Destroy ----

		/// <summary>Destroys the object at the end of the current frame (or of the next frame run by the host).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (Object o in EngineLoop.FindSceneObjects(typeof(T))) return (T)o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindSceneObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}
	}

	/// <summary>
	/// Only DontRequireReceiver is declared in this stub; Unity also has RequireReceiver, with the
	/// value 0.
	/// </summary>
	public enum SendMessageOptions
	{
		DontRequireReceiver = 1
	}

	/// <summary>
	/// Only Self is declared in this stub; Unity also has World, with the value 0.
	/// </summary>
	public enum Space
	{
		Self = 1
	}

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public sealed class HideInInspector : Attribute { }
}
