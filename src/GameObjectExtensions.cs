using UnityEngine;

namespace GameScene.CameraControl
{
	/// <summary>
	/// The GameObject forms of GOM's object makers, for the map's effects (the files that import
	/// this namespace).
	/// </summary>
	public static class GameObjectExtensions
	{
		public static GameObject CreateObjectLocal(this GameObject parent, Vector3 localPosition, Vector3 localScale, string objectName)
		{
			return GOM.CreateObjectLocal(parent, localPosition, localScale, objectName);
		}

		public static GameObject InstantiatePoolObjectWorld(this GameObject parent, Vector3 position, Vector3 localScale, string prefabName)
		{
			return GOM.InstantiatePoolObjectWorld(parent, position, localScale, prefabName);
		}
	}
}
