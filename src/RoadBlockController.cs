/*
 * Controls a road block that slides left at 150 units per second and destroys itself once past
 * local x -700. It reports one Crossed event when a collider named foot leaves it.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RoadBlockController : MonoBehaviour {

    private Rigidbody2D roadBlockBody2D;
	private bool isChecked;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (transform.localPosition.x < -700) {
			Destroy (gameObject, 0.1f);
		}
	}

	public void rbMove(float speed){
		roadBlockBody2D = GetComponent<Rigidbody2D> ();
		roadBlockBody2D.velocity = new Vector2(-150, 0F);
	}

	private void OnTriggerExit2D(Collider2D collider){
		// isChecked makes each block count as crossed at most once.
		if (!isChecked && collider.name.Equals ("foot")) {
			isChecked = true;
			GameController.gameManager.updateGUI (new Hashtable{
				{ "Crossed", 1 }
			});			
		}
	}
}
