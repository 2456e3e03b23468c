using UnityEngine;

/// <summary>
/// The one instance of a scene component. Instance is the component that the scene holds
/// (Object.FindObjectOfType&lt;T&gt;()), or, when the scene has none, a new GameObject named after
/// T carrying T. Screens (UI classes) are put under the UI root, like the scene would hold them.
/// The instance is looked up again once its object is destroyed (a reset scene or a loaded level),
/// so a destroyed object is never returned.
/// </summary>
public class Singleton<T> where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			// Destroyed objects compare equal to null through UnityEngine.Object.
			if ((Object)instance == null)
			{
				instance = Object.FindObjectOfType<T>();

				if ((Object)instance == null)
				{
					GameObject instanceObject = new GameObject(typeof(T).Name);

					if (IsScreen())
					{
						GameObject uiRootObject = GameObjectHandler.get.UIRootObject;
						instanceObject.transform.SetParent(uiRootObject.transform, false);
						instanceObject.layer = uiRootObject.layer;
					}

					instance = instanceObject.AddComponent<T>();
				}
			}

			return instance;
		}
	}

	/// <summary>
	/// Screens are the UI providers and the other UI classes (UI...), but not the UI registry.
	/// </summary>
	private static bool IsScreen()
	{
		System.Type type = typeof(T);

		if (type == typeof(UIHanlder))
			return false;

		return typeof(IUIProvider).IsAssignableFrom(type) || type.Name.StartsWith("UI");
	}
}
