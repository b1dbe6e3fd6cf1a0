using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T _instance;

	void Awake () {
		// The first instance is kept across level loads; a later one, such as the one a loaded
		// level brings, removes itself.
		if (_instance != null && _instance != this) {
			Destroy (gameObject);
			return;
		}
		_instance = this as T;
		DontDestroyOnLoad (gameObject);
	}
}
