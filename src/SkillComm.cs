/*
 * Base skill component implementing SkillBase. The fluent setters store the parent for spawned
 * skill objects and the hero transform. The three virtual skills here run the callback at once,
 * and subclasses override them with real effects. Shared helpers run a callback after a delay and
 * spawn a skill_3 object at a local position for three seconds. They also play the swap animation.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkillComm : MonoBehaviour, SkillBase {
    public GameObject skill_1;
    public GameObject skill_2;
    public GameObject skill_3;
	public Sprite skill_3_hero_1;
	public Sprite skill_3_hero_2;
	public GameObject hero1;
	public GameObject hero2;
	public GameObject heroBody;
	public GameObject skill_3_ani;

    protected Transform skillTrans;
	protected Transform heroTrans;

    public virtual SkillBase setHeroTrans(Transform trans){
        heroTrans = trans;
        return this;
    }

    public virtual SkillBase setSkillTrans(Transform trans){
        skillTrans = trans;
        return this;
    }

	public virtual void useSkill_1(Action callback = null){
        Debug.Log("parent skill 1");
		if (callback != null) {
			callback ();
		}
	}

	public virtual void useSkill_2(Action callback = null){
        Debug.Log("parent skill 2");
		if (callback != null) {
			callback ();
		}
	}

	public virtual void useSkill_3(Action callback = null){
		if (callback != null) {
			callback ();
		}
	}

	//表演式
	public void useSkill_3_Ani(){
		hero1.GetComponent<Image>().sprite = skill_3_hero_1;
		hero2.GetComponent<Image>().sprite = skill_3_hero_2;
		skill_3_ani.SetActive (true);
		// heroBody hides after 0.09 s, then enableHero restores it and turns the animation off 3 s
		// later.
		Invoke ("disableHero", 0.09f);
	}

    /// <summary>
    /// Must be started with StartCoroutine; with a null callback it just waits.
    /// </summary>
    public IEnumerator delayCallBack(float waitTime, Action callback){
        yield return new WaitForSeconds (waitTime);
		if (callback != null) {
			callback ();
        }
    }
		
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}



	public void disableHero(){
		heroBody.SetActive (false);
		Invoke ("enableHero", 3);
	}

	public void enableHero(){
	    heroBody.SetActive(true);
	    skill_3_ani.SetActive (false);
	}

	/// <summary>
	/// The object is cloned at this component's position, then reparented and moved to startPos in
	/// skillTrans space.
	/// </summary>
	public void createGO(Vector3 startPos){
		GameObject diamond = Instantiate (skill_3, transform.position, Quaternion.identity) as GameObject;
		diamond.SetActive (true);
		diamond.transform.SetParent (skillTrans);
		diamond.transform.localScale = Vector3.one;
		diamond.transform.localPosition = startPos;
		Destroy (diamond, 3);
	}
}
