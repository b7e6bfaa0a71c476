using UnityEngine;

public class ClearEffect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Invoke finds remove by name, so renaming that method silently stops the destroy.
		Invoke("remove", 1f);
	}
	
	void remove(){
		Destroy(gameObject);
	}
}
