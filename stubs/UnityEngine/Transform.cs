// Engine stand-in: Component and Transform (hierarchy, local/world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Component : Object
	{
		internal GameObject m_gameObject;

		protected Component()
		{
			m_gameObject = EngineLoop.s_constructing;
		}

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.m_transform; } }

		public override string name
		{
			get { return m_gameObject == null ? base.name : m_gameObject.name; }
			set { if (m_gameObject == null) base.name = value; else m_gameObject.name = value; }
		}

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		internal Transform(GameObject owner)
		{
			m_gameObject = owner;
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, m_parent)) return;
			if (p != null && (p == this || p.IsChildOf(this)))
			{
				Debug.LogError("Transform.SetParent: '" + name + "' cannot be parented to itself or one of its children.");
				return;
			}
			bool wasActive = m_gameObject.activeInHierarchy;
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = p;
			if (p != null) p.m_children.Add(this);
			if (worldPositionStays)
			{
				if (p == null)
				{
					localPosition = wp;
					localRotation = wr;
					localScale = ws;
				}
				else
				{
					localRotation = Quaternion.Inverse(p.rotation) * wr;
					Vector3 ps = p.lossyScale;
					localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
					localPosition = p.InverseTransformPoint(wp);
				}
			}
			EngineLoop.ActivationChanged(m_gameObject, wasActive);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		public bool IsChildOf(Transform parent)
		{
			if (parent == null) return false;
			for (Transform t = this; t != null; t = t.m_parent)
				if (ReferenceEquals(t, parent)) return true;
			return false;
		}

		/// <summary>A child by name or by path "a/b" (inactive children too). On a placeholder object a missing
		/// child is created as a blank placeholder.</summary>
		public Transform Find(string n)
		{
			if (n == null) return null;
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.m_children)
					if (c.m_gameObject.name == part && !c.m_gameObject.m_destroyed) { found = c; break; }
				if (found == null)
				{
					// A missing child on a placeholder object is created here instead of being
					// reported, unlike Unity, which returns null when no child matches the path.
					if (!t.m_gameObject.isPlaceholder || t.m_gameObject.m_destroyed) return null;
					found = Placeholders.CreateChild(t.m_gameObject, part).m_transform;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public IEnumerator GetEnumerator() { return new ChildEnumerator(this); }

		class ChildEnumerator : IEnumerator
		{
			readonly Transform outer;
			int index = -1;
			public ChildEnumerator(Transform outer) { this.outer = outer; }
			public object Current { get { return outer.m_children[index]; } }
			public bool MoveNext() { index++; return index < outer.m_children.Count; }
			public void Reset() { index = -1; }
		}

		// ---- local values ----

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// ---- conversions ----

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return m_parent == null ? v : m_parent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		/// <summary>The game turns objects in their own space only (Space.Self).</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
	}
}
