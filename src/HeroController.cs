/*
 * Drives the player character. It jumps by tweening its Rigidbody2D, fires bullets on a repeating
 * timer, and takes damage unless a timed immunity is active. A skill call stops the shooting timer
 * and clears the animator's not_skilling flag. After a per-skill delay it hands off to the
 * SkillBase on heroSkill, whose callback restores the flag and restarts shooting at the interval
 * last given to setGravity. Start wires that SkillBase only when setBulletTrans ran first;
 * otherwise it falls back to shooting from this object.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class HeroController : MonoBehaviour {
	public Rigidbody2D playerRigidbody;
	private Event evt;
	private GameObject bulletTrans;
	private GameObject bullet;
	private float stepY = 6;
	private Animator ani;
	public  Animator skill;
	public GameObject heroSkill;
	public GameObject bulletObj;
	public GameObject immuneObj;

	private int index;
	private bool sporting = true;
	private bool damaged = true;
	public float[] skillDelays;

	private float bulletInterval;
	private SkillBase heroSkillBase;
	public String[] skillMusic;
	private int usingID;
	private bool skilling;
	private bool isBaby;

	void Awake () {
		ani = GetComponent<Animator>();
	}

	// Use this for initialization
	void Start () {
		// For hero index 7 the first skill plays a different sound name.
		if(Game.heroIndex == 7){

			skillMusic[0] = "仁爱剑";
		}
		skill.enabled = true;
		if(bulletTrans != null) {
			// setSkillTrans and setHeroTrans return the SkillBase, so the chain stores the
			// component with its bullet parent and hero transform already set.
			heroSkillBase = heroSkill.GetComponent<SkillBase> ().setSkillTrans (bulletTrans.transform)
			                         .setHeroTrans (transform);
		} else {
			shooting ();
		}

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void setIsBaby(bool isBaby){
		this.isBaby = isBaby;
	}


	/// <summary>
	/// With direction 1 the body moves up by jumpY in 0.1 s. With -1 it moves down by jumpY over
	/// 0.5 s, so jumpY 8 from y 100 ends at 92. Ignored while skill 3 has sporting cleared.
	/// </summary>
	public void playerJump(int direction = 1, float jumpY = 8){

		if (!sporting) {
			return;
		}
		if (ani.GetBool ("not_skilling")) {
			ani.SetTrigger ("jump");
			ani.SetBool ("falldown", true);
		}
		var jumpRate = 1;
		if (direction == -1) {
			jumpRate = 5;
		}
		// Stops any running tween on the body so two jumps never move it at once.
		playerRigidbody.DOKill ();
		playerRigidbody.DOJump (new Vector2 (playerRigidbody.position.x, playerRigidbody.transform.position.y + (jumpY * direction)), 0, 1, 0.1f * jumpRate);
		if (isBaby) {
			AudioManager.getInstance ().playSound ("babyJump");
		} else {
			AudioManager.getInstance ().playSound ("heroJump");

		}
	}
	
	public void setGravity(float heroGravity = 80, float bulletInterval = 0.8f){
		Debug.Log ("set RIGI GRAV" + bulletInterval);

		if (playerRigidbody != null) {
			playerRigidbody.gravityScale = heroGravity;

		}
		// Stored so skill callbacks can resume shooting at the same rate; the first shot fires at
		// once.
		this.bulletInterval = bulletInterval;
		InvokeRepeating ("playerShoot", 0, bulletInterval);
	}
	
	public void shooting(){

		bulletTrans = gameObject;
		bullet = bulletObj;
		InvokeRepeating("playerShoot", 0, 5f);
	}

	public HeroController setBulletTrans(GameObject trans){
		this.bulletTrans = trans;
		return this;
	}

	void OnTriggerEnter2D(Collider2D collider){
	}

	public void playerDamage(bool isSkill = false){
		// damaged true means not immune. A skill hit subtracts 1000 hp, any other hit 10 times
		// cycleRate, e.g. 20 at cycleRate 2.
		if (damaged) {
			GameController.gameManager.updateGUI (new Hashtable{
				{ "Blasted", 1 },
				{ "playerHp", isSkill ? -1000 : -10 * GameController.gameManager.cycleRate }
			});
		}
	}
	
	public void playerImmune(){
		damaged = false;
		immuneObj.SetActive (true);
		// Each call schedules its own cancel, so the earliest pending one ends immunity three
		// seconds after that call.
		Invoke ("cancelImmuned", 3);
	}
	
	public void cancelImmuned(){
		damaged = true;
		immuneObj.SetActive (false);
	}
	
	public void playerShoot(){
		GameObject go = Instantiate (bullet, transform.position, Quaternion.identity) as GameObject;
		go.transform.SetParent (bulletTrans.transform);
		go.transform.localScale = Vector3.one;
		// Names run bullet_1 to bullet_200; at 200 the counter resets so the next one is bullet_1
		// again.
		go.name = "bullet_" + (++index);
		if (index == 200) {
			index = 0;
		}
	}

	public void setBullet(GameObject bulletPrefab){
		bullet = bulletPrefab;
	}

	public void useSkill(int skill_id, bool playSound = true){
		// Ignored while a skill runs. skill_id is 1-based: it picks trigger skill_N,
		// skillMusic[N-1] and skillDelays[N-1].
		if (!ani.GetBool ("not_skilling")) {
			return;
		}
		// Shooting pauses for the whole skill; the callback built in skillUsed restarts it one
		// second after the skill reports back.
		CancelInvoke ("playerShoot");
		ani.SetBool ("not_skilling", false);
			skilling = true;
		ani.SetTrigger ("skill_"+skill_id);
		if (playSound) {
			AudioManager.getInstance ().playSound (skillMusic [skill_id - 1]);
		}
		usingID = skill_id;
		Invoke ("skillUsed", skillDelays [skill_id - 1]);

	}

	public void skillUsed(){
		System.Action callBack = new System.Action (() => {
			ani.SetBool ("not_skilling", true);
			InvokeRepeating ("playerShoot", 1f, bulletInterval);
			skilling = false;
		});

		if (usingID == 1) {
			heroSkillBase.useSkill_1 (callBack);
		} else if (usingID == 2) {
			heroSkillBase.useSkill_2 (callBack);
		} else if (usingID == 3) {
			// Skill 3 blocks jumping and zeroes gravity so the hero hangs in place; its own
			// callback restores the saved gravity before resuming.
			sporting = false;
			var tempGravity = playerRigidbody.gravityScale;
			playerRigidbody.gravityScale = 0;
			callBack = new System.Action (() => {
				playerRigidbody.gravityScale = tempGravity;
				sporting = true;
				skilling = false;
				ani.SetBool ("not_skilling", true);
				InvokeRepeating ("playerShoot", 1f, bulletInterval);
			});

			heroSkillBase.useSkill_3 (callBack);

		}
	}

	public bool getSkilling(){
		return skilling;
	}


}
