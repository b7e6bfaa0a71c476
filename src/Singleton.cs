/*
 * Finds or creates one component of type T when first asked, keeps a created host across scene
 * loads, and returns null once the application starts quitting.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

		static T _instance;
		static object _lock = new object();
		static bool applicationIsQuitting = false;

		public static T Instance {
			get {
				if (applicationIsQuitting) {
					return null;
				}
				lock (_lock) {
					if (_instance == null) {
						_instance = (T)FindObjectOfType (typeof(T));
						
						// When several instances exist, the first one found is returned and no new
						// one is created.
						if( FindObjectsOfType(typeof(T)).Length > 1 ) {
		               return _instance;
		            }
	
						if (_instance == null) {
							GameObject singleton = new GameObject ();
							_instance = singleton.AddComponent<T> ();
							singleton.name = typeof(T).ToString ();
							DontDestroyOnLoad (singleton);
						}
					}
	
					return _instance;
				}
			}
		}
	
		public void OnApplicationQuit() {
			applicationIsQuitting = true;
		}
		
}
