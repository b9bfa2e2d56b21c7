/*
 * Plays three skill effects by spawning prefab copies under skillTrans and animating them with
 * DOTween. Each useSkill method starts staggered coroutines. For skills 1 and 2, the callback goes
 * to every coroutine, but only the one with the last index invokes it, at the moment that item
 * spawns rather than when it finishes moving. Tweened objects destroy themselves when their final
 * tween completes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;

public class Skill_5 : SkillComm
{
    private int arrow_no = 3;//箭的数量
    private int heartCount = 2;//点赞的数量
    private Vector3 startPos = Vector3.zero;
    private Vector3 heartUpperPos = new Vector3(284, 237, 0);
    private Vector3 heartDownerPos = new Vector3(284, -34, 0);
    private Vector3 heartTargetPos = new Vector3(534, 0, 0);
    /// <summary>
    /// Candidate spawn spots for skill 3; the first and last entries are equal, so that spot gets
    /// two draws in each pass.
    /// </summary>
    private Vector3[] skill3Vec = new Vector3[] {
    new Vector3(-367,-119,0),
    new Vector3(-359,76,0),
    new Vector3(-300,316,0),
    new Vector3(-75,322,0),
    new Vector3(141,314,0),
    new Vector3(345,319,0),
    new Vector3(518,319,0),
    new Vector3(-367, -119, 0)
    };


    // Use this for initialization
    void Start()
    {
        Debug.Log("skill_5 created");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void useSkill_1(Action callback = null)
    {
        Debug.Log("useSKill1");


        for (int i = 0; i < arrow_no; i++)
        {
            // Delays are 0, 0.5 and 1.0 seconds; the arrow with index arrow_no - 1 is the one that
            // runs the callback.
            StartCoroutine(createArrow(i * 0.5f, i, callback));
        }

    }

    public override void useSkill_2(Action callback = null)
    {
        for (int i = 0; i < heartCount; i++)
        {
            // Each coroutine spawns an upper and a lower heart, so with heartCount 2 four hearts
            // appear, at 0 and 0.4 seconds.
            StartCoroutine(createHeartD(i * 0.4f, i, callback));
        }
    }

    public override void useSkill_3(Action callback = null)
    {
        for (int i = 0; i < 5; i++)
        {
            StartCoroutine(ButterFlies(0.5f * i));
        }
        useSkill_3_Ani();
        StartCoroutine(delayCallBack(3f, callback));
    }

    public IEnumerator createArrow(float waitTime, int times = 0, Action callback = null)
    {
        yield return new WaitForSeconds(waitTime);


        GameObject arrow = Instantiate(skill_1, heroTrans.position, Quaternion.identity) as GameObject;
        arrow.SetActive(true);
        arrow.transform.SetParent(this.skillTrans);
        arrow.transform.localScale = Vector3.one;


        arrow.transform.DOLocalMoveX(1280f, 3f).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            Destroy(arrow);
        });

        if (times == arrow_no - 1)
        {
            //在回调方法里触发下一个技能
            if (callback != null)
            {
                callback();
            }
        }

    }

    public IEnumerator createHeartD(float waitTime, int times = 0, Action callback = null)
    {
        yield return new WaitForSeconds(waitTime);
        createHeart(true);
        createHeart(false);
        if (times == heartCount - 1)
        {
            //在回调方法里触发下一个技能
            if (callback != null)
            {
                callback();
            }
        }
    }

    private void createHeart(bool isUpper = true)
    {
        GameObject heart_1 = Instantiate(skill_2, heroTrans.position, Quaternion.identity) as GameObject;
        heart_1.SetActive(true);
        heart_1.transform.SetParent(this.skillTrans);
        heart_1.transform.localScale = Vector3.one;
        // Curve from the hero's local position, bending toward the upper or lower control point
        // and ending 534 units to its right, sampled at 30 points; all three points are offset by
        // heroTrans.localPosition so the arc starts at the hero.
        var upperPath
        = Util.getBezierPoints(startPos + heroTrans.localPosition, (isUpper ? heartUpperPos : heartDownerPos) + heroTrans.localPosition, heartTargetPos + heroTrans.localPosition, 30);
        Debug.Log(heartTargetPos + transform.localPosition);
        heart_1.transform.DOLocalPath(upperPath, 1, PathType.Linear, PathMode.Full3D, 10)
        .SetEase(Ease.Linear).OnComplete(delegate ()
        {
            // After the one-second arc, the heart moves straight to local x 1280 before it is
            // destroyed.
            heart_1.transform.DOLocalMoveX(1280f, 1.7f, false).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                Destroy(heart_1);
            });
        });
    }

    private IEnumerator ButterFlies(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < this.skill3Vec.Length; i++)
        {
            // Range(1, 100) on ints yields 1 to 99, so values 50 to 99 pass, 50 of 99, about an
            // even chance per spot.
            if (UnityEngine.Random.Range(1, 100) >= 50)
            {
                this.createGO(this.skill3Vec[i]);
            }
        }
    }
}
