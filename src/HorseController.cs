/*
 * Moves an optional horse to a target height. It hides at start when Game.Horse is 0, and
 * checkActive shows it only when Game.Horse is 1. move2Cross keeps the current x and records
 * distance and speed. Update then lerps toward the target.
 */
using UnityEngine;

public class HorseController : MonoBehaviour {

    private Vector3 targetPosition;
    private float startTime;
    private float distance;
    private float friction;
    private float moveSpeed;
    private bool moveStart;
	// Use this for initialization
	void Start () {
        Debug.Log("Horse");
        Debug.Log(Game.Horse);
		if (Game.Horse == 0) {
			gameObject.SetActive (false);
		}
        Debug.Log("horse start");
	}

    // Update is called once per frame
    void Update () {
        if (moveStart) {
            // The fraction equals elapsed / t, e.g. after 1 s of a 2 s move each frame closes half
            // the remaining gap.
            friction = (Time.time - startTime) * moveSpeed / distance;
            transform.position = Vector3.Lerp (transform.position, targetPosition, friction);
        }
    }

    public void move2Cross(Vector3 vect, float t = 2){
        vect.x = transform.position.x;
        targetPosition = vect;
        distance = Vector3.Distance(transform.position, vect);
        moveSpeed = distance / t;
        startTime = Time.time;
        moveStart = distance > 0;
    }

    public void checkActive(){
        Debug.Log (Game.Horse);
        gameObject.SetActive (Game.Horse == 1 ? true : false);
    }
}
