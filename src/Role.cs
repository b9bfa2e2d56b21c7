/*
 * Pauses or resumes a character's Animator by toggling it, and unlock hides its lock icon.
 */
using UnityEngine;

public class Role : MonoBehaviour {

	public Animator animator;
	public Transform lockIcon;

	// Use this for initialization
	void Awake () {
	
	}
	
	public void stopAnimate(){
		if(animator!=null){
			animator.enabled = false;
			
		}
	}

	public void startAnimate(){
		if(animator!=null){
			animator.enabled = true;
			
		}
	}

	public void unlock(){
		lockIcon.gameObject.SetActive(false);
	}
}
