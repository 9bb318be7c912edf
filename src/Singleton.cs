using UnityEngine;

/// <summary>
/// Base of the scene's managers: Instance is the scene's one object of type T, found on first use
/// and again once that object is destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
