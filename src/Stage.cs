/*
 * Toggles a stage's Animator. Stopping resets its scale to one, and starting moves it to sibling
 * position 10 in its parent.
 */
using UnityEngine;

public class Stage : MonoBehaviour {
	public Animator animator;



	// Use this for initialization
	void Awake () {
		
	}
	public void stopAnimate(){
		if(animator!=null){
			animator.enabled = false;
			transform.localScale = Vector3.one;
		}
	}	
	
	public void startAnimate(){
		if(animator!=null){
			animator.enabled = true;
		}
		transform.SetSiblingIndex(10);
	}

	
}
