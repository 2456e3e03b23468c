using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// Game object helpers: finding and making objects, pool objects, materials of sprites, tween ids,
/// random picks, vectors from data, colliders and array ranges. FindInChild, GetOrAddComponent and
/// ZeroY are also extension methods (the GameObject forms of CreateObjectLocal and
/// InstantiatePoolObjectWorld are in GameScene.CameraControl).
/// </summary>
public static class GOM
{
	#region Children

	/// <summary>
	/// The child of that name anywhere under the object (nearest first). When there is none, the
	/// object's own lookup decides (a placeholder makes the child, as its prefab would hold it);
	/// otherwise null.
	/// </summary>
	public static GameObject FindChild(GameObject parent, string childName)
	{
		if (parent == null)
			return null;

		Queue<Transform> queue = new Queue<Transform>();
		queue.Enqueue(parent.transform);
		while (queue.Count > 0)
		{
			Transform current = queue.Dequeue();
			for (int i = 0; i < current.childCount; i++)
			{
				Transform child = current.GetChild(i);
				if (child.name == childName)
					return child.gameObject;

				queue.Enqueue(child);
			}
		}

		Transform found = parent.transform.Find(childName);
		return found != null ? found.gameObject : null;
	}

	/// <summary>
	/// The component T of the named child (see FindChild), or null.
	/// </summary>
	public static T FindInChild<T>(this GameObject parent, string childName) where T : Component
	{
		GameObject child = FindChild(parent, childName);
		return child != null ? child.GetComponent<T>() : null;
	}

	public static T GetOrAddComponent<T>(this Transform target) where T : Component
	{
		T component = target.GetComponent<T>();
		if (component == null)
			component = target.gameObject.AddComponent<T>();

		return component;
	}

	#endregion

	#region Creating

	/// <summary>
	/// A new empty object under the parent, at the local position, with the local scale. It takes
	/// the parent's layer.
	/// </summary>
	public static GameObject CreateObjectLocal(GameObject parent, Vector3 localPosition, Vector3 localScale, string objectName)
	{
		GameObject created = new GameObject(objectName);
		Place(created, parent, localScale);
		created.transform.localPosition = localPosition;
		return created;
	}

	/// <summary>
	/// The same, placed by a world offset from the parent's position.
	/// </summary>
	public static GameObject CreateObjectWorld(GameObject parent, Vector3 position, Vector3 localScale, string objectName)
	{
		GameObject created = new GameObject(objectName);
		Place(created, parent, localScale);
		created.transform.position = WorldPosition(parent, position);
		return created;
	}

	/// <summary>
	/// A clone of the pool prefab of that name (ObjectPoolHandler) under the parent, at the local
	/// position, named like the prefab.
	/// </summary>
	public static GameObject InstantiatePoolObjectLocal(GameObject parent, Vector3 localPosition, Vector3 localScale, string prefabName)
	{
		return InstantiateObjectLocal(ObjectPoolHandler.get.GetPrefab(prefabName), parent, localPosition, localScale, prefabName);
	}

	/// <summary>
	/// The same, placed by a world offset from the parent's position.
	/// </summary>
	public static GameObject InstantiatePoolObjectWorld(GameObject parent, Vector3 position, Vector3 localScale, string prefabName)
	{
		GameObject created = (GameObject)UnityEngine.Object.Instantiate(ObjectPoolHandler.get.GetPrefab(prefabName));
		created.name = prefabName;
		Place(created, parent, localScale);
		created.transform.position = WorldPosition(parent, position);
		return created;
	}

	/// <summary>
	/// A clone of the prefab under the parent, at the local position, with that name.
	/// </summary>
	public static GameObject InstantiateObjectLocal(GameObject prefab, GameObject parent, Vector3 localPosition, Vector3 localScale, string objectName)
	{
		GameObject created = (GameObject)UnityEngine.Object.Instantiate(prefab);
		created.name = objectName;
		Place(created, parent, localScale);
		created.transform.localPosition = localPosition;
		return created;
	}

	private static void Place(GameObject created, GameObject parent, Vector3 localScale)
	{
		if (parent != null)
		{
			created.transform.SetParent(parent.transform, false);
			created.layer = parent.layer;
		}
		// A zero scale (a GameObjectType without ScaleVector) means unit scale.
		created.transform.localScale = localScale == Vector3.zero ? Vector3.one : localScale;
	}

	private static Vector3 WorldPosition(GameObject parent, Vector3 offset)
	{
		return parent != null ? parent.transform.position + offset : offset;
	}

	#endregion

	#region Materials

	/// <summary>
	/// The material that a sprite is drawn with, by the sprite's name; grey gives the greyed one
	/// (locked, sold out). The last flag picks a second variant of it.
	/// </summary>
	public static Material MaterialBySpriteName(Sprite sprite, bool grey = false, bool variant = false)
	{
		string materialName = (sprite != null ? sprite.name : string.Empty) + "_mat";
		if (grey)
			materialName += "_grey";
		if (variant)
			materialName += "_variant";

		return ObjectPoolHandler.get.GetMaterial(materialName);
	}

	#endregion

	#region Tweens

	/// <summary>
	/// Kills every tween with that id.
	/// </summary>
	public static void HTIDKill(string tweenID)
	{
		if (string.IsNullOrEmpty(tweenID))
			return;

		foreach (IHOTweenComponent tween in HOTween.GetTweensById(tweenID, false))
		{
			tween.Kill();
		}
	}

	public static void KillAnimationsByID(string tweenID)
	{
		HTIDKill(tweenID);
	}

	/// <summary>
	/// OnComplete form: kills every tween with the id given as the first parameter.
	/// </summary>
	public static void DestroyAnimatedById(TweenEvent tweenEvent)
	{
		if (tweenEvent == null || tweenEvent.parms == null || tweenEvent.parms.Length == 0 || tweenEvent.parms[0] == null)
			return;

		HTIDKill(tweenEvent.parms[0].ToString());
	}

	/// <summary>
	/// The object pulses and its "ui_blink" child shows (the tutorial's pointer at a button) until
	/// BlinkStop with the tween id given back.
	/// </summary>
	public static string BlinkStart(GameObject target)
	{
		string tweenID = RandomString();
		BlinkMarker(target).SetActive(true);

		Vector3[] path = new Vector3[] { new Vector3(1f, 1f, 1f), new Vector3(1.15f, 1.15f, 1.15f) };
		HOTween.To(target.transform, 0.5f, new TweenParms()
			.Prop("localScale", new PlugVector3Path(path, PathType.Curved))
			.Id(tweenID)
			.Loops(-1, LoopType.YoyoInverse));
		return tweenID;
	}

	public static void BlinkStop(GameObject target, string tweenID)
	{
		HTIDKill(tweenID);
		target.transform.localScale = Vector3.one;
		BlinkMarker(target).SetActive(false);
	}

	/// <summary>
	/// The object's "ui_blink" child, made when it has none.
	/// </summary>
	private static GameObject BlinkMarker(GameObject target)
	{
		Transform marker = target.transform.FindChild("ui_blink");
		return marker != null ? marker.gameObject : CreateObjectLocal(target, Vector3.zero, Vector3.one, "ui_blink");
	}

	#endregion

	#region Random

	/// <summary>
	/// A new unique id (for tweens).
	/// </summary>
	public static string RandomString()
	{
		return Guid.NewGuid().ToString("N");
	}

	/// <summary>
	/// One of the values, at random.
	/// </summary>
	public static int RandomInt(int[] values)
	{
		return values[UnityEngine.Random.Range(0, values.Length)];
	}

	/// <summary>
	/// Takes a random entry out of the list and gives it back.
	/// </summary>
	public static T RandomPositionAndRemove<T>(List<T> positions)
	{
		int index = UnityEngine.Random.Range(0, positions.Count);
		T position = positions[index];
		positions.RemoveAt(index);
		return position;
	}

	#endregion

	#region Vectors

	/// <summary>
	/// The points as 2D vectors (x, y) — for colliders on the ground, x and z of the world.
	/// </summary>
	public static Vector2[] SerializableVectorToVector(List<SerializableVector> vectors)
	{
		if (vectors == null)
			return new Vector2[0];

		Vector2[] result = new Vector2[vectors.Count];
		for (int i = 0; i < vectors.Count; i++)
		{
			result[i] = new Vector2(vectors[i].x, vectors[i].y);
		}
		return result;
	}

	public static Vector3[] SerializableVectorToVector3(List<SerializableVector> vectors)
	{
		if (vectors == null)
			return new Vector3[0];

		Vector3[] result = new Vector3[vectors.Count];
		for (int i = 0; i < vectors.Count; i++)
		{
			result[i] = new Vector3(vectors[i].x, vectors[i].y, vectors[i].z);
		}
		return result;
	}

	/// <summary>
	/// The point put on the ground (y = 0; y is height, the map is x/z).
	/// </summary>
	public static Vector3 ZeroY(this Vector3 position)
	{
		return new Vector3(position.x, 0f, position.z);
	}

	/// <summary>
	/// The point at the given height.
	/// </summary>
	public static Vector3 ZeroYValue(Vector3 position, float y)
	{
		return new Vector3(position.x, y, position.z);
	}

	#endregion

	#region Colliders

	/// <summary>
	/// The object's polygon collider (added if it has none) with the points as its path.
	/// </summary>
	public static PolygonCollider2D CreatePolygonCollider(GameObject target, Vector2[] points)
	{
		PolygonCollider2D polygonCollider = target.transform.GetOrAddComponent<PolygonCollider2D>();
		polygonCollider.SetPath(0, points);
		return polygonCollider;
	}

	public static PolygonCollider2D CreateAndAddPolygonCollider(GameObject target, Vector2[] points)
	{
		return CreatePolygonCollider(target, points);
	}

	#endregion

	#region Ranges

	/// <summary>
	/// The items from start up to (not including) end; the ends are kept inside the array.
	/// </summary>
	public static InventoryData[] InventoriesRange(InventoryData[] items, int start, int end)
	{
		return Range(items, start, end);
	}

	public static RoadSideTypeData[] RoadSideItemsRange(RoadSideTypeData[] items, int start, int end)
	{
		return Range(items, start, end);
	}

	private static T[] Range<T>(T[] items, int start, int end)
	{
		if (items == null)
			return new T[0];

		start = Mathf.Clamp(start, 0, items.Length);
		end = Mathf.Clamp(end, start, items.Length);

		T[] result = new T[end - start];
		Array.Copy(items, start, result, 0, end - start);
		return result;
	}

	#endregion
}
