using UnityEngine;

public class CheckPointCtrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides this object one second after it starts.
		Invoke("cancelDisplay", 1f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void cancelDisplay(){
		this.gameObject.SetActive(false);
	}
}
