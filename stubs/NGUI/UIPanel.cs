// UI toolkit replacement: panels, the UI root, stretching, scroll views with centring and the panel spring.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public int depth;
	public int sortingOrder;
	public Vector2 clipOffset;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// A panel without clipping covers what its camera sees: bottom-left, top-left, top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			Camera cam = UICamera.CameraFor(gameObject);
			if (cam == null)
			{
				Vector3 c = transform.position, s = transform.lossyScale;
				float x = Screen.width * 0.5f * s.x, y = Screen.height * 0.5f * s.y;
				return new Vector3[] {
					new Vector3(c.x - x, c.y - y, c.z), new Vector3(c.x - x, c.y + y, c.z),
					new Vector3(c.x + x, c.y + y, c.z), new Vector3(c.x + x, c.y - y, c.z) };
			}
			float z = cam.WorldToScreenPoint(transform.position).z;
			return new Vector3[] {
				cam.ScreenToWorldPoint(new Vector3(0f, 0f, z)), cam.ScreenToWorldPoint(new Vector3(0f, Screen.height, z)),
				cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, z)), cam.ScreenToWorldPoint(new Vector3(Screen.width, 0f, z)) };
		}
	}
}

public class UIRoot : MonoBehaviour
{
	static readonly List<UIRoot> roots = new List<UIRoot>();

	// The enabled roots, oldest first.
	public static List<UIRoot> list { get { roots.RemoveAll(r => r == null); return roots; } }

	void OnEnable() { if (!roots.Contains(this)) roots.Add(this); }

	void OnDisable() { roots.Remove(this); }

	// One UI unit is one screen pixel under a UI camera of orthographic size 1.
	void Awake()
	{
		float s = 2f / Screen.height;
		transform.localScale = new Vector3(s, s, s);
	}
}

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Both }

	public Style style = Style.None;
	// Kept free on each side; a negative value reaches past the screen's edge.
	public Vector2 borderPadding;

	void Start() { Stretch(); }

	void Update() { Stretch(); }

	void Stretch()
	{
		if (style == Style.None) return;
		UIWidget w = UICamera.Existing<UIWidget>(gameObject);
		Camera cam = UICamera.CameraFor(gameObject);
		if (w == null || cam == null) return;
		float z = cam.WorldToScreenPoint(transform.position).z;
		Vector3 a = cam.ScreenToWorldPoint(new Vector3(0f, 0f, z));
		Vector3 b = cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, z));
		Vector3 s = transform.lossyScale;
		if (s.x != 0f)
			w.width = Mathf.RoundToInt(Mathf.Abs((b.x - a.x) / s.x) - 2f * borderPadding.x);
		if (s.y != 0f)
			w.height = Mathf.RoundToInt(Mathf.Abs((b.y - a.y) / s.y) - 2f * borderPadding.y);
	}
}

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

// Dragging an object that carries it scrolls the scroll view above it; on release the view centres the nearest page.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView View()
	{
		for (Transform t = transform; scrollView == null && t != null; t = t.parent)
			scrollView = UICamera.Existing<UIScrollView>(t.gameObject);
		return scrollView;
	}

	void OnDrag(Vector2 position)
	{
		UIScrollView view = View();
		Camera cam = UICamera.CameraFor(gameObject);
		if (view == null || cam == null) return;
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		float z = cam.WorldToScreenPoint(view.transform.position).z;
		Vector3 now = cam.ScreenToWorldPoint(new Vector3(touch.pos.x, touch.pos.y, z));
		Vector3 before = cam.ScreenToWorldPoint(new Vector3(touch.pos.x - touch.delta.x, touch.pos.y - touch.delta.y, z));
		Transform parent = view.transform.parent;
		Vector3 move = parent != null ? parent.InverseTransformPoint(now) - parent.InverseTransformPoint(before) : now - before;
		view.transform.localPosition += new Vector3(move.x, move.y, 0f);
	}

	void OnDragEnd()
	{
		UIScrollView view = View();
		UICenterOnChild centre = view != null ? UICamera.Existing<UICenterOnChild>(view.gameObject) : null;
		if (centre != null) centre.Recenter();
	}
}

// Centres one child of a scroll view by springing the view's panel so the child sits in the view's middle.
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public Action<GameObject> onCenter;
	public Action onFinished;

	public GameObject centeredObject { get; private set; }

	Transform Moved()
	{
		for (Transform t = transform; t != null; t = t.parent)
			if (UICamera.Existing<UIScrollView>(t.gameObject) != null) return t;
		return transform;
	}

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		Transform moved = Moved();
		Vector3 inside = moved.InverseTransformPoint(target.position);
		Vector3 s = moved.localScale;
		SpringPanel.Begin(moved.gameObject, new Vector3(-inside.x * s.x, -inside.y * s.y, moved.localPosition.z), springStrength);
		centeredObject = target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
		if (onFinished != null) onFinished();
	}

	// Centres the active sibling of the centred object (or child of this object) nearest to the view's middle.
	public void Recenter()
	{
		Transform moved = Moved();
		Transform content = centeredObject != null ? centeredObject.transform.parent : transform;
		if (content == null) return;
		Vector3 middle = moved.parent != null ? moved.parent.position : Vector3.zero;
		Transform best = null;
		float bestDistance = float.MaxValue;
		for (int i = 0; i < content.childCount; i++)
		{
			Transform child = content.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			Vector3 d = child.position - middle;
			float distance = d.x * d.x + d.y * d.y;
			if (distance < bestDistance) { bestDistance = distance; best = child; }
		}
		if (best != null) CenterOn(best);
	}
}

// Eases a panel's local position to a target, a little each frame.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public Action onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = UICamera.Existing<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 p = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		bool done = (p - target).sqrMagnitude < 0.01f;
		transform.localPosition = done ? target : p;
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
