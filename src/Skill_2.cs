/*
 * Hero skill set. Skill 1 fires three arrows from the hero 0.5 s apart, each tweening to local x
 * 1280 over 3 s. Skill 2 spawns three knives 0.4 s apart that last 3 s. Skill 3 runs seven coin
 * bursts 0.5 s apart alongside the swap animation. For skills 1 and 2 the callback runs when the
 * last projectile appears, at 1.0 s and 0.8 s; skill 3 waits 3 s.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Skill_2 : SkillComm {

    private int arrow_no = 3;	
	private int knife_count = 3;	
	private Vector3[] skill_3_posY = new Vector3[]{
	    new Vector3(840, 296, 0),
	    new Vector3(673, 296, 0),
	    new Vector3(523, 296, 0),
	    new Vector3(366, 296, 0),
	    new Vector3(475, 296, 0),
	    new Vector3(224, 296, 0),
	    new Vector3( 115, 296, 0),
	    new Vector3(-108, 296, 0),
	};

	public override void useSkill_1(Action callback = null){
		for (int i = 0; i < arrow_no; i++) {
			// The loop index doubles as the stagger and as the marker for which arrow reports
			// back.
			StartCoroutine (createArrow (i * 0.5f, i, callback));
		}
	}

	public override void useSkill_2(Action callback = null){
		for (int i = 0; i < knife_count; i++) {
			StartCoroutine (createKnife (i * 0.4f, i, callback));
		}
	}

	public override void useSkill_3(Action callback = null){
		for (int i = 0; i < 7; i++) {
			StartCoroutine (pollCoins (0.5f * i));
		}
        useSkill_3_Ani();            
        StartCoroutine (delayCallBack (3f, callback));
	}

    public IEnumerator createArrow(float waitTime, int times = 0, Action callback = null){
        yield return new WaitForSeconds (waitTime);
        GameObject arrow = Instantiate (skill_1, heroTrans.position, Quaternion.identity) as GameObject;
        arrow.SetActive (true);
        arrow.transform.SetParent (skillTrans);
        arrow.transform.localScale = Vector3.one;
        arrow.transform.DOLocalMoveX(1280, 3).SetEase(Ease.Linear).OnComplete(()=>{
            Destroy(arrow);
        });
		// Only the last arrow (times 2 of three) runs the callback, so it fires once per use.
		if (times == arrow_no - 1 && callback != null) {
			callback ();
		}
    }

    public IEnumerator createKnife(float waitTime, int times = 0, Action callback = null){
        yield return new WaitForSeconds (waitTime);
        GameObject knife = Instantiate (skill_2, heroTrans.position, Quaternion.identity) as GameObject;
        knife.SetActive (true);
        knife.transform.SetParent (skillTrans);
        knife.transform.localScale = Vector3.one;
		// Same rule as the arrows: the third knife, at 0.8 s, hands control back.
		if (times == knife_count - 1 && callback != null) {
			callback ();
		}
		Destroy(knife, 3f);
    }

	// Skill3 -Coins

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public IEnumerator pollCoins(float waitSeconds){
		yield return new WaitForSeconds (waitSeconds);
		Debug.Log ("pull coins");
		int coinDistance = UnityEngine.Random.Range (70, 100);
		for (int i = 0; i <= UnityEngine.Random.Range (5, 9); i++) {
			GameObject go = Instantiate (skill_3, transform.position, Quaternion.identity) as GameObject;
			// Random.Range with int bounds excludes the upper one, so the index stays 0 to 7.
			// Coins pick it independently, so positions can repeat.
			int posIndex = UnityEngine.Random.Range (0, skill_3_posY.Length);
			go.transform.SetParent (skillTrans);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = skill_3_posY[posIndex];
			Destroy (go, 3);
		}
	}

}
