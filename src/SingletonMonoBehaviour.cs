using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

	protected static T instance;

	/// <summary>
	/// Found lazily and never created; null while no object of T is loaded. A destroyed instance
	/// compares equal to null and is looked up again. No error is logged when it is absent,
	/// because callers test it to tell which scene is loaded.
	/// </summary>
	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
