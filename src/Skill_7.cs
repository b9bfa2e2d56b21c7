/*
 * Plays three skill effects with DOTween: hearts that fly two curved legs, fists that step out in
 * mirrored pairs and then fly right, and randomly placed skill 3 objects. Spawned objects are
 * parented to skillTrans, and tweened ones destroy themselves when their last tween finishes.
 * Skill 1 invokes the callback when its last heart pair spawns; skills 2 and 3 pass it to
 * delayCallBack with fixed delays of 1.5 and 3 seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public class Skill_7 : SkillComm
{
    private Vector3 startPos = Vector3.zero;
    private Vector3 heartUpperPos = new Vector3(284, 237, 0);
    private Vector3 heartDownerPos = new Vector3(284, -237, 0);

    private Vector3 heartTargetPos = new Vector3(534, 0, 0);

    private int heartCount = 3;

    /// <summary>
    /// Step offsets for the fist pairs, one per index; createFistD reads them by index, so
    /// heartCount may not exceed this array's length of three.
    /// </summary>
    private Vector3[] fistVector = new Vector3[] {
        new Vector3(-100,50,0),
        new Vector3(-200,100,0),
        new Vector3(-300,150,0)
    };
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

    public override void useSkill_1(Action callback = null)
    {

        for (int i = 0; i < heartCount; i++)
        {
            StartCoroutine(createHeartD(i * 0.4f, i, callback));
        }
    }

    public override void useSkill_2(Action callback = null)
    {
        for (int i = 0; i < heartCount; i++)
        {
            // Reuses heartCount as the fist pair count, spawning pairs at 0, 0.5 and 1.0 seconds.
            StartCoroutine(createFistD(i * 0.5f, i));
        }
        StartCoroutine(delayCallBack(1.5f, callback));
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

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public IEnumerator createFistD(float waitTime, int index)
    {
        yield return new WaitForSeconds(waitTime);
        // Vector3 is a struct, so flipping t.y changes only this local copy; index 1 yields
        // offsets (-200, 100) and (-200, -100).
        var t = this.fistVector[index];
        createFist(t);
        t.y *= -1;
        createFist(t);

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
        GameObject heart_1 = Instantiate(skill_1, heroTrans.position, Quaternion.identity) as GameObject;
        heart_1.SetActive(true);
        heart_1.transform.SetParent(this.skillTrans);
        heart_1.transform.localScale = Vector3.one;
        var upperPath
        = Util.getBezierPoints(startPos + heroTrans.localPosition, (isUpper ? heartUpperPos : heartDownerPos) + heroTrans.localPosition, heartTargetPos + heroTrans.localPosition, 30);
        heart_1.transform.DOLocalPath(upperPath, 1, PathType.Linear, PathMode.Full3D, 10)
        .SetEase(Ease.Linear).OnComplete(delegate ()
        {
            // The second leg starts where the first ended, bends through the same control offset
            // added to that position and ends 750 units further right, again sampled at 30 points,
            // over 1.7 seconds.
            upperPath
            = Util.getBezierPoints(heart_1.transform.localPosition, (isUpper ? heartUpperPos : heartDownerPos) + heart_1.transform.localPosition, heart_1.transform.localPosition + new Vector3(750, 0, 0), 30);
            heart_1.transform.DOLocalPath(upperPath, 1.7f, PathType.Linear, PathMode.Full3D, 10)
                        .SetEase(Ease.Linear).OnComplete(delegate ()
                        {
                            Destroy(heart_1);
                        });
        });
    }

    private void createFist(Vector3 turnPos)
    {
        GameObject fist = Instantiate(skill_2, heroTrans.position, Quaternion.identity) as GameObject;
        fist.SetActive(true);
        fist.transform.SetParent(this.skillTrans);
        fist.transform.localScale = Vector3.one;


        // Moves by turnPos relative to the spawn's local position in half a second, then moves to
        // local x 1280 over three seconds.
        fist.transform.DOLocalMove(fist.transform.localPosition + turnPos, 0.5f).SetEase(Ease.Linear).OnComplete(delegate ()
        {
            fist.transform.DOLocalMoveX(1280f, 3f).SetEase(Ease.Linear).OnComplete(delegate ()
            {
                Destroy(fist);
            });
        });

    }



    void OnCollider2DEnter(Collider2D collider)
    {
        Debug.Log(collider.name);
    }

    private IEnumerator ButterFlies(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < this.skill3Vec.Length; i++)
        {
            // Range(1, 100) on ints gives 1 to 99, so each spot spawns with 50 in 99 odds.
            if (UnityEngine.Random.Range(1, 100) >= 50)
            {
                this.createGO(this.skill3Vec[i]);
            }
        }
    }
}
