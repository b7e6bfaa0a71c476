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
						
						if( FindObjectsOfType(typeof(T)).Length > 1 ) {
		               return _instance;
		            }
	
						if (_instance == null) {
							GameObject tt = new GameObject ();
							_instance = tt.AddComponent<T> ();
							tt.name = typeof(T).ToString ();
							DontDestroyOnLoad (tt);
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
