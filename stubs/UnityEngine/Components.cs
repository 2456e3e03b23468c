// Engine stand-in: the built-in components the game uses (renderers, colliders, Camera, Animator, Animation, AudioSource).
using System;

namespace UnityEngine
{
	// ---------------- renderers (nothing is drawn; they keep their state) ----------------

	public abstract class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public int sortingOrder;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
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

		/// <summary>Whether a point of the object's own plane (without the offset) lies inside the collider.</summary>
		internal abstract bool ContainsLocal(Vector2 p);
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override bool ContainsLocal(Vector2 p) { return Math.Abs(p.x) <= size.x / 2f && Math.Abs(p.y) <= size.y / 2f; }
	}

	public sealed class PolygonCollider2D : Collider2D
	{
		Vector2[] m_points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

		public Vector2[] points { get { return (Vector2[])m_points.Clone(); } }

		/// <summary>One path: the game sets path 0 only.</summary>
		public void SetPath(int index, Vector2[] points) { m_points = points == null ? new Vector2[0] : (Vector2[])points.Clone(); }

		// Even-odd rule.
		internal override bool ContainsLocal(Vector2 p)
		{
			bool inside = false;
			Vector2[] path = m_points;
			for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
			{
				if (((path[i].y > p.y) != (path[j].y > p.y)) &&
					(p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x))
					inside = !inside;
			}
			return inside;
		}
	}

	// ---------------- Camera (orthographic) ----------------

	/// <summary>An orthographic camera: screen (Screen.width x Screen.height pixels, origin bottom-left) maps to
	/// world = position + ((screen - centre) / (Screen.height / 2)) * orthographicSize, turned by the camera's rotation.</summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera of an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineLoop.FindSceneObjects(typeof(Camera)))
					if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
				return null;
			}
		}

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
	}

	// ---------------- Animator ----------------

	public struct AnimatorStateInfo
	{
		public float length { get { return 1f; } }
	}

	/// <summary>No state machine here: parameters and triggers are taken and dropped; every state lasts one second.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;

		public static int StringToHash(string name) { return (name ?? "").GetHashCode(); }

		public void SetTrigger(int id) { }
		public void SetBool(string name, bool value) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}

	// ---------------- Animation (legacy) ----------------

	/// <summary>A clip of that name, one second long.</summary>
	public sealed class AnimationClip : Object
	{
		public float length { get { return 1f; } }
	}

	/// <summary>Nothing is drawn: Play starts nothing; a clip asked for by name is a blank one.</summary>
	public sealed class Animation : Behaviour
	{
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public AnimationClip GetClip(string name) { return new AnimationClip { name = name }; }
	}

	// ---------------- audio (silent) ----------------

	public sealed class AudioSource : Behaviour
	{
		public bool mute;
	}
}
