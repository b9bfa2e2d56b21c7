/*
 * Shows the skill_1 object, then through delayCallBack after one second hides it and invokes the
 * callback if one is given.
 */
using UnityEngine;
using System;

public class Skill_8_1 : SkillComm
{
    void Start()
    {

    }

    void Update()
    {
    }

    public override void useSkill_1(Action callback = null)
    {
        skill_1.SetActive(true);

        StartCoroutine(delayCallBack(1f, () =>
       {
           skill_1.SetActive(false);
           if (callback != null) { callback(); }
       }));
    }
}
