using System;
using UnityEngine;

/// <summary>
/// A hero's three skills; the setters return the skill so calls chain.
/// </summary>
public interface SkillBase {
	SkillBase setSkillTrans(Transform trans);
	SkillBase setHeroTrans(Transform trans);
	void useSkill_1(Action callback = null);
	void useSkill_2(Action callback = null);
	void useSkill_3(Action callback = null);
}
