/*
 * Launches the object once at Start with a velocity and rotation set in the Inspector.
 */
using UnityEngine;

public class PineCtrl : MonoBehaviour {
	
	public Vector3 direction;
	public Vector3 speed;
	public Rigidbody2D rigibody;

	void Start () {
		rigibody.velocity = speed;
		transform.localEulerAngles = direction;
	}
	
	void Update () {
	}

	public void OnTriggerEnter2D(Collider2D collider){
	}
}
