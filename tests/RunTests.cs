/*
 * Drives GameScene runs through the Play and Host helpers and checks them by reading scene
 * objects, UI text and private GameController fields. RunTests moves blocks by hand to force
 * crossings, blasts and body hits, then compares the Crossed, Blasted, hp and score readouts.
 * SkillTests starts runs with chosen hero and partner statuses, presses skill keys, answers
 * purchase prompts and checks the power bars, the pause through Time.timeScale and the payments
 * recorded in Game.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The run in GameScene: blocks, jumping, firing and scoring; the skills.
public class RunTests
{
	/// <summary>
	/// Children of the blocks object in sibling order, read again on each call because blocks are
	/// added and destroyed while the run goes on.
	/// </summary>
	static Transform[] blocks() { return GameObject.Find("blocks").transform.Cast<Transform>().ToArray(); }

	// Moves an untouched block so that its pillar covers the given point.
	static Transform blockAt(Vector3 point)
	{
		// A block counts as untouched while its pillar exists, still sits at local y 0, and the
		// block is right of its parent's origin; a blasted block loses its pillar, so it never
		// qualifies again.
		System.Func<Transform, bool> untouched = b => b.Find("pillar") != null && b.Find("pillar").localPosition.y == 0 && b.localPosition.x > 0;
		Play.until(() => blocks().Any(untouched), 5);
		// Only the world position of the last qualifying block is set, so its velocity keeps
		// acting after the move.
		Transform block = blocks().Last(untouched);
		block.position = point;
		return block;
	}

	[Fact]
	public void BlocksComeAndGoTheHeroFallsJumpsAndFires()
	{
		GameController gc = Play.run(0, 2);
		Host.run(3f);
		Transform first = blocks()[0];
		float x = first.localPosition.x;
		Host.run(0.5f);
		// Blocks drift left, so in 0.5 s the first must have moved more than 60 local units.
		Assert.True(first.localPosition.x < x - 60);
		HeroController h = Play.hero();
		// With zero decimal places, the hero's y must round to -270 once it has come down.
		Assert.Equal(-270f, h.transform.position.y, 0);
		Assert.False(h.GetComponent<Animator>().GetBool("falldown"));
		Play.key(KeyCode.Return);
		// One Return press lifts the hero more than 5 units above that height and spawns bullets.
		Assert.True(h.transform.position.y > -265f);
		Assert.True(GameObject.Find("bullets").transform.childCount > 0);
		// Pushed to local x -690, the block is gone within 0.5 s, and Unity's overloaded ==
		// reports a destroyed object as null.
		first.localPosition = new Vector3(-690, 0, 0);
		Host.run(0.5f);
		Assert.True(first == null);
	}

	[Fact]
	public void CrossingBlastingAndBodyHitsScore()
	{
		GameController gc = Play.run(6, Game.LevelMax + 1);
		Host.run(2.5f);
		Transform foot = Play.hero().transform.Find("foot");
		// Setting a block 110 below the foot and then dropping it to 400 below takes it past the
		// hero, which must count as one crossing.
		Transform block = blockAt(foot.position + new Vector3(0, -110, 0));
		Host.run(0.1f);
		block.position = foot.position + new Vector3(0, -400, 0);
		Host.run(0.1f);
		Assert.Equal("1", gc.Crossed.text);

		// A block 150 right and 100 up, held still by zeroing its velocity, must lose its pillar
		// within the wait bound of 4, raising Blasted to 1.
		Transform target = blockAt(Play.hero().transform.position + new Vector3(150, 100, 0));
		target.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Assert.Equal(500f, Game.realDamage);
		Play.until(() => target.Find("pillar") == null, 4);
		Assert.Equal("1", gc.Blasted.text);

		// playerHp is private, so it is read by reflection before and after each body hit.
		int hp = (int)Play.field("playerHp").GetValue(gc);
		blockAt(Play.hero().transform.position);
		Host.run(0.1f);
		Assert.Equal(hp - 10, (int)Play.field("playerHp").GetValue(gc));
		Assert.Equal("2", gc.Blasted.text);
		// A body hit costs 10 hp and still counts as a blast; with hasBoss set the next hit costs
		// 20, taking the total loss to 30.
		gc.hasBoss = true;
		blockAt(Play.hero().transform.position);
		Host.run(0.1f);
		Assert.Equal(hp - 30, (int)Play.field("playerHp").GetValue(gc));
		// After 0.6 s the hp bar must show the remaining fraction of playerMaxHp to two decimals.
		Host.run(0.6f);
		Assert.Equal((hp - 30) / (float)(int)Play.field("playerMaxHp").GetValue(gc), gc.PlayerHpImg.fillAmount, 2);
		Assert.Equal((1 + 3 + 3 + 3).ToString(), gc.battleScore.text);
	}
}

public class SkillTests
{
	/// <summary>
	/// GetValue on an array field hands back the array itself, so writes to it, as the second test
	/// makes, change the controller's bars.
	/// </summary>
	static int[] power(GameController gc)
	{
		return (int[])typeof(GameController).GetField("playerPower", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gc);
	}

	static GameController start(int hero, int status, int partnerStatus)
	{
		GameController gc = Play.run(hero, status);
		// The table is indexed by hero and picks the id whose payment is set to partnerStatus;
		// hero 0 gives id 5, the id checked after skill three.
		Game.setHeroPayment(new[] { 5, 3, 7, 1, 6, 0, 4, 2 }[hero], partnerStatus);
		return gc;
	}

	[Fact]
	public void FullBarsAreSpentAndRefillShortOnesAreOffered()
	{
		GameController gc = start(0, 2, 2);
		// Alpha1 with a full bar empties power[0], disables its skill timer and starts the skill.
		Play.key(KeyCode.Alpha1);
		Assert.Equal(0, power(gc)[0]);
		Assert.False(gc.skillTimes[0].enabled);
		Assert.True(Play.hero().getSkilling());
		Host.run(2f);
		Assert.False(Play.hero().getSkilling());
		// Two seconds on, the skill is over and the bar has refilled to between 2 and 6, shown as
		// power / 100 on the fill image.
		Assert.True(power(gc)[0] >= 2 && power(gc)[0] <= 6);
		Assert.Equal(power(gc)[0] / 100f, gc.powerFill[0].fillAmount, 2);

		// LeftArrow on a short bar opens the refill prompt and pauses with Time.timeScale 0;
		// accepting fills the bar to 200, unpauses and starts the skill.
		Play.key(KeyCode.LeftArrow);
		Assert.Contains("确认购买技能充能吗?", Play.screen());
		Assert.Equal(0f, Time.timeScale);
		Play.answer("ok");
		Assert.Equal(200, power(gc)[0]);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Play.hero().getSkilling());
	}

	[Fact]
	public void SkillTwoOffersTheHeroUpgradeAndSkillThreeThePartnerBundleUnderTheCap()
	{
		GameController gc = start(0, 1, 0);
		// Forcing bar two to 50 makes it short, so the refill prompt follows the hero upgrade
		// purchase.
		power(gc)[1] = 50;
		Play.key(KeyCode.Alpha2);
		Assert.Contains("确认购买草莓战宝吗?", Play.screen());
		Play.answer("ok");
		Assert.Equal(2, Game.GetHeroPaymentById(0));
		Assert.Contains("上官子怡 mecha(Clone)", Play.screen());
		// A short bar then offers the refill, with the run still paused.
		Assert.Contains("确认购买技能充能吗?", Play.screen());
		Assert.Equal(0f, Time.timeScale);
		Play.answer("ok");
		Assert.True(Play.hero().getSkilling());
		Host.run(2f);

		// Skill three sets the product id and price before the answer; the first purchase sets id
		// 5 to 1, a second prompt raises it to 2, then the skill runs and bar three is spent.
		Play.key(KeyCode.Alpha3);
		Assert.Contains("确认购买橙留香吗?", Play.screen());
		Assert.Contains("资费：30元", Play.screen());
		Assert.Equal(Product.BUY_SKILL_HERO_30, PayCenter.productID);
		Play.answer("ok");
		Assert.Equal(1, Game.GetHeroPaymentById(5));
		Assert.Contains("确认购买香橙战宝吗?", Play.screen());
		Play.answer("ok");
		Assert.Equal(2, Game.GetHeroPaymentById(5));
		Assert.True(Play.hero().getSkilling());
		Assert.Equal(0, power(gc)[2]);
	}

	[Fact]
	public void EverySkillSetRunsItsThreeSkillsAndFiringResumes()
	{
		for (int i = 0; i < 8; i++)
		{
			// Every hero index gets both statuses above LevelMax, and no prompt is answered in
			// this loop.
			GameController gc = start(i, Game.LevelMax + 1, Game.LevelMax + 1);
			string name = Play.hero().name.Replace("(Clone)", "");
			foreach (KeyCode key in new[] { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3 })
			{
				Play.key(key, 0.4f);
				// key - Alpha1 maps the three keys to bars 0, 1 and 2; a spent bar may refill only
				// slightly, to at most 2.
				Assert.True(power(gc)[key - KeyCode.Alpha1] <= 2);
				Play.until(() => !Play.hero().getSkilling(), 8);
			}
			// After the three skills, playerShoot must be pending as an Invoke, the run unpaused
			// and nothing logged; index 7 is left out of the skill 3 name check.
			Assert.True(Play.hero().IsInvoking("playerShoot"));
			Assert.Equal(1f, Time.timeScale);
			if (i < 7) Assert.Contains(name + " skill 3", Play.screen());
			Assert.Empty(Host.errors);
		}
	}

	[Fact]
	public void SkillObjectsBlastBlocks()
	{
		GameController gc = start(1, Game.LevelMax + 1, Game.LevelMax + 1);
		Host.run(2.5f);
		Play.key(KeyCode.Alpha2, 0.5f);
		// Hero 1's skill two leaves an object named with skill 2 among the bullets; a pillared
		// block moved onto it must lose the pillar and raise Blasted.
		Transform knife = GameObject.Find("bullets").transform.Cast<Transform>().First(t => t.name.Contains("skill 2"));
		Transform block = GameObject.Find("blocks").transform.Cast<Transform>().First(b => b.Find("pillar") != null);
		string blasted = gc.Blasted.text;
		block.position = knife.position;
		Host.run(0.1f);
		Assert.True(block.Find("pillar") == null);
		Assert.True(int.Parse(gc.Blasted.text) > int.Parse(blasted));
	}
}
