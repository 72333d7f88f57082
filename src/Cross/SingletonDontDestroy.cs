/*
 * Base of the managers that live for the whole run. Instance finds the one object of T, or creates
 * it on a new GameObject, and keeps it across scene loads.
 */
using UnityEngine;

namespace Cross {
	/// <summary>
	/// シーンをまたいで残るシングルトン
	/// </summary>
	public class SingletonDontDestroy<T> : MonoBehaviour where T : MonoBehaviour {

		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType<T>();
					if (instance == null) {
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
					DontDestroyOnLoad(instance.gameObject);
				}
				return instance;
			}
		}
	}
}
