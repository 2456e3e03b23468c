using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sprites, prefabs and materials that the game asks for by name. Art is not part of the
/// project, so each is the engine's blank placeholder asset of that name (Resources.Load), kept
/// here once asked for. A prefab is an asset, not a scene object; its clones are made with
/// Instantiate.
/// </summary>
public class ObjectPoolHandler : MonoBehaviour
{
	#region Singleton
	public static ObjectPoolHandler get { get { return Singleton<ObjectPoolHandler>.Instance; } }
	#endregion

	private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	private Dictionary<string, Material> materials = new Dictionary<string, Material>();

	public Sprite GetSprite(string spriteName)
	{
		return Get(sprites, spriteName);
	}

	public GameObject GetPrefab(string prefabName)
	{
		return Get(prefabs, prefabName);
	}

	public Material GetMaterial(string materialName)
	{
		return Get(materials, materialName);
	}

	private static T Get<T>(Dictionary<string, T> assets, string assetName) where T : Object
	{
		if (assetName == null)
			assetName = string.Empty;

		T asset;
		if (!assets.TryGetValue(assetName, out asset) || asset == null)
		{
			asset = Resources.Load<T>(assetName);
			assets[assetName] = asset;
		}

		return asset;
	}
}
