/*
 * Hero skill set. Skill 1 shows skill_1 for one second, and skill 2 spawns skill_2 under the hero
 * for three seconds. Skill 3 drops five skill_3 objects at fixed points half a second apart while
 * the swap animation plays. The callback runs after 1 s for skills 1 and 2 and after 3 s for skill
 * 3.
 */
using System;
using System.Collections;
using UnityEngine;

public class Skill_0 : SkillComm {

    private float skill1Delay = 1f;
    private float skill2Delay = 1f;
	Vector3[] skill_3_pos = new Vector3[]{
        new Vector3(-331, 357, 0),
        new Vector3(-34, 357, 0),
        new Vector3(305, 357, 0),
        new Vector3(241, 357, 0),
        new Vector3(610, 357, 0),
    };

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public override void useSkill_1(Action callback = null){
		skill_1.SetActive (true);

        // skill_1 is hidden again before the callback, so the hero resumes with the effect gone.
        StartCoroutine (delayCallBack (skill1Delay, () => {
            skill_1.SetActive(false);            
			if (callback != null) {
				callback ();            
			}
        }));
	}

	public override void useSkill_2(Action callback = null){
		GameObject skill2go = Instantiate (skill_2, transform.position, Quaternion.identity) as GameObject;
		skill2go.transform.SetParent (heroTrans);
		skill2go.transform.localPosition = Vector3.one;
		skill2go.transform.localScale = Vector3.one;
		skill2go.SetActive (true);
        Debug.Log (callback);

        Destroy (skill2go, 3f);
        StartCoroutine (delayCallBack (skill2Delay, callback));

	}



	// Skill3 - Diamond

	public override void useSkill_3(Action callback = null){
        for (int i = 0; i < 5; i++) {
            // Object i appears at 0.5·i s, so the fifth one at 2 s, before the 3 s callback.
            StartCoroutine(iceCream(i * 0.5f, skill_3_pos[i]));
        }

        useSkill_3_Ani();            
		StartCoroutine (delayCallBack (3f, callback));

	}

	IEnumerator iceCream(float waitTime, Vector3 pos){
		yield return new WaitForSeconds (waitTime);
        createGO(pos);
	}
}
