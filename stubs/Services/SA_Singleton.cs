// Stand-in for the mobile-services plugin's singleton base (SA_Singleton<T>): one plain instance per service class.
/// <summary>
/// SA_Singleton&lt;T&gt;.Instance is the one instance of the service T, made on first use. It is a
/// plain object (not a scene object), so it outlives scene loads; ResetInstance drops it.
/// </summary>
public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
			}
			return instance;
		}
	}

	/// <summary>Forgets the instance; the next Instance is a new one in its starting state.</summary>
	public static void ResetInstance()
	{
		instance = null;
	}
}
