// Stand-in for Stan's Assets' SA_Singleton: the one component of type T, found in the scene or created
// on its own GameObject, kept across level loads.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;

	public static T instance {
		get {
			// Unity null: a destroyed instance is looked for (or made) again.
			if (_instance == null) {
				_instance = UnityEngine.Object.FindObjectOfType<T>();
				if (_instance == null) {
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				UnityEngine.Object.DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	internal static void Reset() {
		_instance = null;
	}
}
