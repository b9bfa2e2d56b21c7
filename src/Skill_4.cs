/*
 * Hero skill set. Skill 1 attaches skill_1 to the hero at local (170, -84) for 6 s and reports
 * back after 1 s. Skill 2 attaches skill_2 to the hero for 8 s and reports back after 2 s. Skill 3
 * runs seven coin bursts half a second apart with the swap animation and reports back after 3 s.
 * For skills 1 and 2 the hero regains control while the skill object is still attached.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Skill_4 : SkillComm {

    private float delaySkill_1 = 1f;
    private float delaySkill_2 = 2f;
	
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

	public override void useSkill_1(System.Action callback = null){
        GameObject bazooka = Instantiate (skill_1, transform.position, Quaternion.identity) as GameObject;
        bazooka.SetActive (true);
        bazooka.transform.SetParent (heroTrans);
        bazooka.transform.localPosition = new Vector3 (170, -84, 0);
        bazooka.transform.localScale = Vector3.one;
        // Lifetime is independent of the 1 s callback below.
        Destroy (bazooka, 6);
		StartCoroutine (delayCallBack (delaySkill_1, callback));
	}


	public override void useSkill_2(System.Action callback = null){
		GameObject go = Instantiate (skill_2, transform.position, Quaternion.identity) as GameObject;
		go.SetActive (true);
		go.transform.SetParent (heroTrans);
		go.transform.localScale = Vector3.one;
		Destroy (go, 8f);
		StartCoroutine (delayCallBack (delaySkill_2, callback));

	}



	public override void useSkill_3(System.Action callback = null) {
		for (int i = 0; i < 7; i++) {
			// Bursts start at 0 to 3 s, so the last one lands at about the moment the 3 s callback
			// is due.
			StartCoroutine (pollCoins (0.5f * i));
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

	public IEnumerator pollCoins(float waitSeconds){
        yield return new WaitForSeconds (waitSeconds);
		Debug.Log ("pull coins");
		int coinDistance = UnityEngine.Random.Range (70, 100);
		for (int i = 0; i <= UnityEngine.Random.Range (5, 9); i++) {
			GameObject go = Instantiate (skill_3, transform.position, Quaternion.identity) as GameObject;
			// Each coin takes a random entry of skill_3_posY, repeats allowed, and is removed
			// after 3 s.
			int posIndex = UnityEngine.Random.Range (0, skill_3_posY.Length);
			go.transform.SetParent (skillTrans);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = skill_3_posY[posIndex];
			Destroy (go, 3);
		}
	}
}
