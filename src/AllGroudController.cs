/*
 * Loops the ground's leftward scroll forever with DOTween, deletes Skill-tagged objects entering
 * its trigger, and clears the falldown animator flag when a collider named foot touches it.
 */
using UnityEngine;
using DG.Tweening;

public class AllGroudController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void startMoving(float moveCost){
		this.transform.DOLocalMoveX(-436f, moveCost, false).SetEase(Ease.Linear).OnComplete(delegate() {
			// A zero-duration tween snaps the ground back to x=0 before the next pass starts.
			this.transform.DOLocalMoveX(0f,0f,false);
			this.startMoving(moveCost);
		});
	} 

	public void OnTriggerEnter2D(Collider2D collider){
		if(collider.tag == "Skill"){
			Destroy(collider.gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D collision){

		if(collision.collider.name == "foot"){
			collision.gameObject.GetComponent<Animator>().SetBool("falldown",false);
		}

	}
}
