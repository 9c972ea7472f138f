// Stand-in for the MonoSingleton<T> of the Flurry analytics wrapper: the one instance of a MonoBehaviour, found in
// the scene or made on first use and kept across scenes.
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = (T)FindObjectOfType(typeof(T));
				if (s_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<T>();
				}
			}
			return s_instance;
		}
	}
}
