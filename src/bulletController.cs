/*
 * Tweens the bullet along local X to 1080 and destroys it on arrival; a hit instead spawns a
 * colored hit effect at its spot and destroys the bullet early.
 */
using UnityEngine;
using DG.Tweening;

public class bulletController : MonoBehaviour
{
	public Color color;
	public GameObject hitTargetPref;
	public int heroIndex;

	void Start ()  {
		// The second argument is the tween's duration, not a speed.
		this.transform.DOLocalMoveX(1080f, Game.realSpeed, true)
			.SetEase(Ease.Linear)
			.OnComplete(delegate (){
				Destroy(gameObject);
			});
	}

	void Update ()
	{
		
	}

	public void hitTarget(Transform trans, bool targetMove=true){
		GameObject obj = Instantiate (hitTargetPref, this.transform.position, Quaternion.identity) as GameObject;
		obj.transform.SetParent (this.transform.parent);
		obj.transform.localScale = Vector3.one;
		// Set after reparenting, so the effect's local coordinates share the bullet's parent
		// space.
		obj.transform.localPosition = this.transform.localPosition;
		obj.GetComponent<HitTargetController> ().setColor(color).startDropping(targetMove);
		Destroy (this.gameObject);
	}
}
