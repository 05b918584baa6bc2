/*
 * Gives one shared instance of component T, found in the scene or created on a new GameObject on
 * first access. Awake keeps it across scene loads and destroys duplicates.
 */
using UnityEngine;
public class UnitySingleton<T> : MonoBehaviour where T : Component {
	private static T _instance;
	public static T Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(T)) as T;
				if (_instance == null) {
					GameObject obj = new GameObject ();
					obj.name = typeof(T).ToString ();
					_instance = (T)obj.AddComponent (typeof(T));
				}
			}
			return _instance;
		}
	}

	public virtual void Awake() {
		DontDestroyOnLoad(gameObject);
		if(_instance == null) {
			_instance = this as T;
		} else if (_instance != this as T) {
			Destroy(gameObject);
		}
	}
}
