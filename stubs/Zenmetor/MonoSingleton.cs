// Stands in for the maker's MonoSingleton<T>: the one component of type T, created on first use on
// its own GameObject, which is kept across level loads.
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject holder = new GameObject(typeof(T).Name);
				Object.DontDestroyOnLoad(holder);
				instance = holder.AddComponent<T>();
			}
			return instance;
		}
	}
}
