// Stand-in for the Android native plug-in's SA_Singleton<T>: Instance is the one T in the scene. A T
// registers itself when it wakes; on first use, or when the kept one was destroyed (by Destroy or a
// level load), Instance makes a new GameObject named after T with a T on it.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				T made = go.AddComponent<T>();
				if (_instance == null) _instance = made;
			}
			return _instance;
		}
	}

	protected virtual void Awake()
	{
		if (_instance == null) _instance = this as T;
	}
}
