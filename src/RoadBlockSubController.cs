/*
 * Resolves contacts on one part of a road block by the collider's name or tag. The hero's foot
 * bounces the hero up and sinks the block, and the head pushes the hero down and lifts the block.
 * The body damages the hero and removes the block. Bullets subtract Game.realDamage from 1000 hp
 * and destroy the block at zero or below. Skill hits destroy it outright, and jellies get an
 * attack trigger. Every destroy spawns destObj at the same spot for a third of a second.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class RoadBlockSubController : MonoBehaviour {
    public GameObject destObj;
    private int hp = 1000;
    // Use this for initialization
    void Start() {
    }
	
	// Update is called once per frame
	void Update () {
	}

    void FixedUpdate() {

    }

    void OnTriggerEnter2D(Collider2D collider){
        if (collider.name == "foot") {
            collider.gameObject.GetComponentInParent<HeroController> ().playerJump (jumpY: Game.jumpY);
			transform.DOMoveY (transform.position.y - 500, 2f);
        } else if (collider.name == "body") {
            collider.gameObject.GetComponentInParent<HeroController> ().playerDamage ();
            Destroy(gameObject, 0);
        } else if (collider.name == "head") {
            collider.gameObject.GetComponentInParent<HeroController> ().playerJump (-1, jumpY: 8);
			transform.DOMoveY (transform.position.y + 500, 2f);
        } else if (collider.tag == "Bullet") {
            bulletController bullet = collider.gameObject.GetComponent<bulletController> ();
            // e.g. realDamage 400 takes three hits: 600, 200, then -200 destroys it.
            hp -= (int)Game.realDamage;

			bullet.hitTarget (transform, true);

            if (hp <= 0) {
                GameController.gameManager.updateGUI (new Hashtable{
                    { "Blasted", 1 }
                });			
                Destroy (gameObject);
			}


		} else if (collider.tag == "Skill" || collider.tag == "Skill_1") {
            GameController.gameManager.updateGUI (new Hashtable{
                { "Blasted", 1 }
            });			
            Destroy (gameObject);
		} else if (collider.tag == "Jelly") {
			collider.gameObject.GetComponent<Animator> ().SetTrigger ("atta");
        }
    }

	public void createDestroy(){
		GameObject go = Instantiate(destObj, transform.position, Quaternion.identity) as GameObject;
        go.transform.SetParent (transform.parent);
        go.transform.localScale = Vector3.one;
		go.transform.localPosition = transform.localPosition;
		Destroy (go, 0.333f);
	}

	void OnDestroy(){
		// Runs on every destroy path, including the body, bullet and skill branches above.
		createDestroy ();
	}
}
