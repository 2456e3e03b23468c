// UI toolkit replacement: the touch events (press, click, drag, drop) and the raycast that finds what lies under a screen point.
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

// Put on the UI camera's object. Events go out by SendMessage, with currentTouch and hoveredObject set while each runs.
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos, delta, totalDelta;
		public GameObject pressed, dragged;
	}

	public static readonly MouseOrTouch currentTouch = new MouseOrTouch();
	public static GameObject hoveredObject;

	// A drag holds still this long after OnDragStart (buildings lift after 0.5 s), then moves over MoveFrames frames.
	public const float HoldSeconds = 0.65f;
	public const int MoveFrames = 10;

	static readonly List<UICamera> enabledOnes = new List<UICamera>();

	void OnEnable() { if (!enabledOnes.Contains(this)) enabledOnes.Add(this); }

	void OnDisable() { enabledOnes.Remove(this); }

	// ---- the event path ----

	public static void Press(GameObject go)
	{
		if (go == null || Untouchable(go)) return;
		Begin(go);
		Send(go, "OnPress", true);
	}

	public static void Release(GameObject go)
	{
		if (go == null) return;
		Over(go);
		Send(go, "OnPress", false);
		End();
	}

	public static void Click(GameObject go)
	{
		if (go == null || Untouchable(go)) return;
		Press(go);
		Frame();
		if (go == null) { End(); return; }
		Over(go);
		Send(go, "OnPress", false);
		// No click when the release hid or destroyed the object: it is no longer under the touch.
		if (go != null && go.activeInHierarchy) Send(go, "OnClick", null);
		End();
	}

	public static void Drag(GameObject go, GameObject target)
	{
		if (go == null || target == null) return;
		DragTo(go, target, ScreenPoint(target));
	}

	// A world point is placed on the screen by the map's camera (the UI camera when there is none).
	public static void Drag(GameObject go, Vector3 worldTarget)
	{
		if (go == null) return;
		Camera cam = Camera.main != null ? Camera.main : UICameraCamera();
		DragTo(go, null, cam != null ? (Vector2)cam.WorldToScreenPoint(worldTarget) : currentTouch.pos);
	}

	// Press, OnDragStart, hold, move to end sending OnDrag (with the touch's screen position), drop, OnDragEnd, release.
	// OnDrag, OnDragEnd and the release go to currentTouch.dragged / pressed, so a handler may hand the drag on.
	static void DragTo(GameObject go, GameObject target, Vector2 end)
	{
		if (Untouchable(go)) return;
		MouseOrTouch t = currentTouch;
		Press(go);
		Frame();
		Send(t.dragged, "OnDragStart", null);
		Stopwatch hold = Stopwatch.StartNew();
		while (hold.Elapsed.TotalSeconds < HoldSeconds)
		{
			Frame();
			MoveTo(t.pos);
			hoveredObject = go;
			Send(t.dragged, "OnDrag", t.pos);
		}
		Vector2 start = t.pos;
		for (int i = 1; i <= MoveFrames; i++)
		{
			Frame();
			MoveTo(Vector2.Lerp(start, end, i / (float)MoveFrames));
			Over(target != null ? target : Raycast(t.pos));
			Send(t.dragged, "OnDrag", t.pos);
		}
		Frame();
		Over(target != null ? target : Raycast(t.pos));
		Send(hoveredObject, "OnDrop", t.dragged);
		Send(t.dragged, "OnDragEnd", null);
		Send(t.pressed, "OnPress", false);
		End();
	}

	static void Begin(GameObject go)
	{
		MouseOrTouch t = currentTouch;
		t.pos = ScreenPoint(go);
		t.delta = t.totalDelta = Vector2.zero;
		t.pressed = t.dragged = go;
		Over(go);
	}

	// The touch is over go (a release elsewhere than the press keeps the touch where it was).
	static void Over(GameObject go)
	{
		MouseOrTouch t = currentTouch;
		if (go != null && t.pressed == null) t.pos = ScreenPoint(go);
		hoveredObject = go;
	}

	static void MoveTo(Vector2 p)
	{
		MouseOrTouch t = currentTouch;
		t.delta = p - t.pos;
		t.totalDelta += t.delta;
		t.pos = p;
	}

	static void End()
	{
		MouseOrTouch t = currentTouch;
		t.pressed = t.dragged = null;
	}

	static void Send(GameObject go, string message, object arg)
	{
		if (go == null) return;
		if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	// One frame, about 16 ms after the last.
	static void Frame()
	{
		Thread.Sleep(16);
		EngineLoop.Step();
	}

	// ---- cameras and screen positions ----

	// A touch reaches an object through its collider: one whose collider is switched off takes none.
	static bool Untouchable(GameObject go)
	{
		Collider collider = Existing<Collider>(go);
		return collider != null && !collider.enabled;
	}

	// The component of that type already on go; never adds one (a placeholder's GetComponent would).
	public static T Existing<T>(GameObject go) where T : Component
	{
		return go == null ? null : go.FindComponent(typeof(T)) as T;
	}

	public static bool IsUI(GameObject go)
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
			if (Existing<UIRoot>(t.gameObject) != null) return true;
		return false;
	}

	static Camera UICameraCamera()
	{
		enabledOnes.RemoveAll(c => c == null);
		foreach (UICamera c in enabledOnes)
		{
			Camera cam = Existing<Camera>(c.gameObject);
			if (cam != null) return cam;
		}
		return null;
	}

	// Objects under a UIRoot are seen by the UI camera, the others by the main camera.
	public static Camera CameraFor(GameObject go)
	{
		Camera ui = IsUI(go) ? UICameraCamera() : null;
		return ui != null ? ui : Camera.main;
	}

	// Where go appears on the screen, in pixels: the middle of its collider, else its position.
	public static Vector2 ScreenPoint(GameObject go)
	{
		Camera cam = CameraFor(go);
		if (cam == null) return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		return cam.WorldToScreenPoint(Middle(go, Ground(cam)));
	}

	static Vector3 Middle(GameObject go, bool ground)
	{
		Transform tr = go.transform;
		Collider box = Existing<Collider>(go);
		if (box != null && box.enabled) return box.bounds.center;
		Vector2 c;
		PolygonCollider2D poly = Existing<PolygonCollider2D>(go);
		BoxCollider2D box2 = Existing<BoxCollider2D>(go);
		if (poly != null && poly.enabled && poly.points.Length > 0)
		{
			c = Vector2.zero;
			foreach (Vector2 p in poly.points) c += p;
			c = c / poly.points.Length + poly.offset;
		}
		else if (box2 != null && box2.enabled) c = box2.offset;
		else return tr.position;
		return tr.TransformPoint(ground ? new Vector3(c.x, 0f, c.y) : new Vector3(c.x, c.y, 0f));
	}

	// A camera that looks down on the map sees 2D colliders lying on the ground (their y is world z).
	static bool Ground(Camera cam)
	{
		Vector3 d = cam.transform.forward;
		return Mathf.Abs(d.y) > Mathf.Abs(d.z);
	}

	// ---- raycast ----

	// The top object with an enabled collider under the screen point: UI objects first (higher panel depth,
	// then higher widget depth), then world objects (higher sorting order, then nearer the camera).
	public static GameObject Raycast(Vector2 screenPos)
	{
		Camera ui = UICameraCamera(), world = Camera.main;
		GameObject best = null;
		bool bestUI = false;
		int bestA = 0, bestB = 0;
		float bestNear = 0f;
		foreach (GameObject root in EngineLoop.RootObjects())
		{
			if (root == null || !root.activeInHierarchy) continue;
			List<Component> colliders = new List<Component>(root.GetComponentsInChildren<Collider>());
			colliders.AddRange(root.GetComponentsInChildren<Collider2D>());
			foreach (Component c in colliders)
			{
				GameObject go = c.gameObject;
				if (!go.activeInHierarchy || !((c is Collider) ? ((Collider)c).enabled : ((Collider2D)c).enabled)) continue;
				bool isUI = IsUI(go);
				Camera cam = isUI && ui != null ? ui : world;
				float near;
				if (cam == null || !Hit(c, cam, screenPos, out near)) continue;
				int a, b;
				if (isUI) { a = PanelDepth(go); b = WidgetDepth(go); }
				else { a = SortingOrder(go); b = 0; }
				bool better = best == null || (isUI != bestUI ? isUI : a != bestA ? a > bestA : b != bestB ? b > bestB : near < bestNear);
				if (!better) continue;
				best = go; bestUI = isUI; bestA = a; bestB = b; bestNear = near;
			}
		}
		return best;
	}

	// near: the hit's distance along the view, for ties.
	static bool Hit(Component c, Camera cam, Vector2 screenPos, out float near)
	{
		Vector3 o = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
		Vector3 d = cam.transform.forward;
		near = 0f;
		if (c is Collider) return RayHitsBox(((Collider)c).bounds, o, d, out near);
		Transform tr = c.transform;
		bool ground = Ground(cam);
		// Where the view ray meets the collider's plane (through its object), in the object's own space.
		float along = ground ? (tr.position.y - o.y) / d.y : (tr.position.z - o.z) / d.z;
		near = along;
		Vector3 l = tr.InverseTransformPoint(o + d * along);
		Vector2 p = ground ? new Vector2(l.x, l.z) : new Vector2(l.x, l.y);
		Collider2D c2 = (Collider2D)c;
		return c2.ContainsLocal(p - c2.offset);
	}

	static bool RayHitsBox(Bounds b, Vector3 o, Vector3 d, out float near)
	{
		float lo = float.MinValue, hi = float.MaxValue;
		Vector3 min = b.min, max = b.max;
		for (int i = 0; i < 3; i++)
		{
			if (Mathf.Abs(d[i]) < 1e-6f)
			{
				if (o[i] < min[i] || o[i] > max[i]) { near = 0f; return false; }
				continue;
			}
			float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
			lo = Mathf.Max(lo, Mathf.Min(t1, t2));
			hi = Mathf.Min(hi, Mathf.Max(t1, t2));
		}
		near = lo;
		return lo <= hi;
	}

	static int PanelDepth(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIPanel p = Existing<UIPanel>(t.gameObject);
			if (p != null) return p.depth;
		}
		return 0;
	}

	// The widget on the object, else the highest one below it.
	static int WidgetDepth(GameObject go)
	{
		UIWidget w = Existing<UIWidget>(go);
		if (w != null) return w.depth;
		int depth = 0;
		bool any = false;
		foreach (UIWidget c in go.GetComponentsInChildren<UIWidget>())
		{
			if (!any || c.depth > depth) depth = c.depth;
			any = true;
		}
		return depth;
	}

	static int SortingOrder(GameObject go)
	{
		int order = int.MinValue;
		foreach (SpriteRenderer r in go.GetComponentsInChildren<SpriteRenderer>())
			order = Mathf.Max(order, r.sortingOrder);
		return order;
	}
}
