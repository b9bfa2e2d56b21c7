using UnityEngine;

public class InitSence : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Calls changeScenes three seconds after this object starts.
		Invoke("changeScenes",3f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void changeScenes(){
		
	}

}
