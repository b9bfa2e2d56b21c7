using UnityEngine;

public class DestoryGround : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D collider){
		// Only logs what enters; nothing is changed.
		Debug.Log("sth enter: "+collider.name);

	}
}
