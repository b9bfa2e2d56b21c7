/*
 * Plays three skill effects by spawning prefab copies under skillTrans at fixed local positions;
 * each copy made by createSkill is destroyed three seconds after it appears. Every useSkill method
 * schedules its spawns as coroutines and hands the caller's callback to delayCallBack with a fixed
 * delay that does not wait for the spawns.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
public class Skill_6 : SkillComm
{


    private float skill1Delay = 1f;

    private float skill2Delay = 1f;
    private float skill1Interval = 1f;
    //1初始x
    private float skill1PosX = -100f;
    //1的间隔
    private float skill1XDis = 300f;

    void Start()
    {

    }

    void Update()
    {
    }

    public override void useSkill_1(Action callback = null)
    {
        for (int i = 0; i < 3; i++)
        {
            // Spawns at 0, 1 and 2 seconds at x = -100, 200 and 500, y 339, while the callback is
            // scheduled after skill1Delay, 1 second.
            StartCoroutine(createSkill(skill1Interval * i, this.skill_1, new Vector3(skill1PosX + i * skill1XDis, 339, 0)));
        }
        StartCoroutine(delayCallBack(skill1Delay, callback));
    }

    public override void useSkill_2(Action callback = null)
    {
        StartCoroutine(createSkill(0, this.skill_2, new Vector3(100, -270, 0)));
        // The second copy is mirrored vertically through a y scale of -1.
        StartCoroutine(createSkill(0, this.skill_2, new Vector3(100, 136, 0), true));
        StartCoroutine(delayCallBack(skill2Delay, callback));
    }

    private Vector3[] skill_3_pos = new Vector3[]
    {
        new Vector3(-331,357,0),
        new Vector3(-34,357,0),
        new Vector3(305,357,0),
        new Vector3(241,357,0),
        new Vector3(610,357,0),
    };
    public override void useSkill_3(Action callback = null)
    {
        // The loop count must stay within skill_3_pos, which has five entries.
        for (int i = 0; i < 5; i++)
        {

            StartCoroutine(iceCream(0.5f * i, this.skill_3_pos[i]));
        }
        useSkill_3_Ani();
        StartCoroutine(delayCallBack(3f, callback));


    }

    private IEnumerator iceCream(float waitTime, Vector3 pos)
    {

        yield return new WaitForSeconds(waitTime);
        this.createGO(pos);
    }

    private IEnumerator createSkill(float waitTime, GameObject skill, Vector3 initPos, bool overturn = false)
    {
        yield return new WaitForSeconds(waitTime);
        GameObject go = Instantiate(skill, transform.position, Quaternion.identity) as GameObject;
        go.SetActive(true);
        go.transform.SetParent(skillTrans);
        go.transform.localPosition = initPos;
        go.transform.localScale = Vector3.one;

        if (overturn) { go.transform.localScale = new Vector3(1, -1, 1); }
        Destroy(go, 3f);
    }
}
