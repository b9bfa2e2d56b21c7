/*
 * Damages the hero only on the first trigger contact by a collider named foot, head or body, and
 * ignores later contacts.
 */
using UnityEngine;

public class DragonBox : MonoBehaviour {
	private bool hitted = false;
	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D collider){
		if(hitted == true)return;

		if(collider.name == "foot" || collider.name == "head" || collider.name == "body"){
			hitted = true;
			collider.gameObject.GetComponentInParent<HeroController>().playerDamage(true);
		}

	}
}
