/*
 * Hero skill set. Skill 1 hides skill_1 and doubles Time.timeScale, then restores normal time and
 * shows skill_1 again. Skill 2 sends a blinking projectile to local x 1280 over 2 s and reports
 * back after 1 s. Skill 3 spawns three pairs of star objects, one pair per second, during the swap
 * animation. stars calls this class's private createGO, whose objects last 8 s instead of the base
 * helper's 3 s.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Skill_3 : SkillComm {

    private int flashUpdates;
	int delayTime = 3;
    private float skill2Delay = 1f;
    Vector3[] startPoses = new Vector3[]{new Vector3(-549, 155, 0),new Vector3(-549, 55, 0),new Vector3(-549, -65, 0)};

	// Skill3 - Dart

	public override void useSkill_1(Action callback = null){
		Debug.Log ("use skill _3_1");
		skill_1.SetActive (false);
		Time.timeScale = 2;
		// WaitForSeconds counts scaled time, so 2·3 = 6 scaled seconds at timeScale 2 last about 3
		// real seconds.
		StartCoroutine (delaySkill_1(Time.timeScale * delayTime, callback));
	}

	public override void useSkill_2(Action callback = null) {

		GameObject skill2go = Instantiate (skill_2, transform.position, Quaternion.identity) as GameObject;
		skill2go.transform.SetParent (skillTrans);
		skill2go.transform.localScale = Vector3.one;
		skill2go.transform.localPosition =  new Vector2(-8, -32);
		skill2go.transform.DOLocalMoveX(1280, 2).SetEase(Ease.Linear).OnComplete(()=>{
			Destroy(skill2go);
			flashUpdates = 0;
		}).OnUpdate(() => {
			// The image shows only on every tenth tween update, which makes it flicker; the
			// counter resets when the tween ends.
			skill2go.GetComponent<Image>().enabled = ((++flashUpdates) % 10 == 0);
		});
		StartCoroutine (delaySkill_1(skill2Delay, callback));
	}



	// Skill3 - Stars

	public override void useSkill_3(Action callback = null){
		for (int i = 0; i < 3; i++) {
			// i doubles as the delay in seconds, so pairs appear at 0, 1 and 2 s.
			StartCoroutine (stars (i, startPoses[i]));
		}
        useSkill_3_Ani();            
		StartCoroutine (delayCallBack (3f, callback));

	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator delaySkill_1(float waitTime, Action callback = null){
		yield return new WaitForSeconds (waitTime);
		// Restores normal speed and shows skill_1 again.
		Time.timeScale = 1;
		skill_1.SetActive (true);
		if (callback != null) {
			callback ();
		}
	}

	IEnumerator stars(float waitTime, Vector3 startPos){
		yield return new WaitForSeconds (waitTime);
        createGO(startPos);
        // The second star of each pair sits 100 units below the first.
        startPos.y -= 100;
        createGO(startPos);
	}

    private void createGO(Vector3 startPos){
        GameObject diamond = Instantiate (skill_3, transform.position, Quaternion.identity) as GameObject;
        diamond.SetActive (true);
        diamond.transform.SetParent (skillTrans);
        diamond.transform.localScale = Vector3.one;
        diamond.transform.localPosition = startPos;
        Destroy (diamond, 8);
    }
}
