/*
 * Starts runs with Play.run, then checks in-run panels, bosses, death and leaving. Panels and
 * prompts pause the run by setting Time.timeScale to 0 and restore 1 when they close, and most
 * tests assert both. Private GameController fields such as playerHp, powerIncr and battleScoreInt
 * are read and set through Play.field. Bullets and boss shots are moved onto their targets by
 * hand, so hits land without waiting on aim. Boss tests shorten the wait by lowering crossPer or
 * pre-setting createdCount.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// In-run panels, bosses and the end of a run.
public class RunEventTests
{
	[Fact]
	public void MechaPanelSwitchesHeroesBuyingThemFirst()
	{
		GameController gc = Play.run(0, 1);
		Play.key(KeyCode.Alpha5);
		// Hero 0 at status 1 is offered its mecha purchase before the panel opens.
		Assert.Contains("确认购买草莓战宝吗?", Play.screen());
		// Escape cancels the purchase: the run resumes and the panel stays closed.
		Play.answer("error", KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gc.mechaPanel.activeSelf);

		Game.setHeroPayment(0, 2);
		Play.key(KeyCode.DownArrow);
		// At status 2 no purchase is asked, and the panel opens and pauses the run.
		Assert.True(gc.mechaPanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Play.key(KeyCode.Escape);
		Assert.False(gc.mechaPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Play.key(KeyCode.Alpha5);
		Play.key(KeyCode.RightArrow);
		// Switching to locked hero 1 asks for two purchases in turn, first the hero and then its
		// mecha. After both, the hero has status 2, becomes heroIndex and spawns its mecha.
		Play.key(KeyCode.Return);
		Assert.Contains("确认购买菠萝吹雪吗?", Play.screen());
		Play.answer("ok");
		Assert.Contains("确认购买菠萝战宝吗?", Play.screen());
		Play.answer("ok");
		Assert.Equal(2, Game.GetHeroPaymentById(1));
		Assert.Equal(1, Game.heroIndex);
		Assert.Contains("菠萝吹雪 mecha(Clone)", Play.screen());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void GiftPanelSellsThePowerGiftWithoutADialog()
	{
		GameController gc = Play.run(0, 2);
		Play.key(KeyCode.Alpha9);
		Assert.True(gc.giftPanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Play.key(KeyCode.RightArrow);
		// Right then Return closes the panel without a purchase.
		Play.key(KeyCode.Return);
		Assert.False(gc.giftPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Play.key(KeyCode.Alpha9);
		Play.key(KeyCode.Escape);
		Assert.False(gc.giftPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Play.key(KeyCode.Alpha9);
		Assert.Contains(">Take gift<", Play.screen());
		// Take gift charges without a pay dialog, taking status from 2 to 5 and powerIncr to 3.
		Play.answer("ok");
		Assert.False(DialogGlobal.isDialogActive());
		Assert.Equal(5, Game.GetHeroPaymentById(0));
		Assert.Equal(3, (int)Play.field("powerIncr").GetValue(gc));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BossWarnsPausesEntersAndIsBeatenToTheNextCheckpoint()
	{
		GameController gc = Play.run(0, Game.LevelMax + 1);
		// Setting crossPer to 2 brings the boss after only a few crossings.
		gc.crossPer = 2;
		Play.until(() => gc.hasBoss, 5);
		Assert.True(gc.warning.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("[boss level]", Play.screen());
		// The bound is large because game time stands still while the warning pauses the run.
		Play.until(() => Time.timeScale == 1f, 4000);
		Transform boss = GameObject.Find("blocks").transform.Cast<Transform>().First(t => t.name.StartsWith("boss"));
		Play.until(() => !gc.warning.activeSelf, 5);
		// The boss stops entering at x 330.
		Assert.Equal(330f, boss.localPosition.x, 0);

		string blasted = gc.Blasted.text, score = gc.battleScore.text;
		Play.until(() => GameObject.Find("bullets").transform.Cast<Transform>().Any(t => t.name.StartsWith("bullet")), 3);
		foreach (Transform bullet in GameObject.Find("bullets").transform.Cast<Transform>().Where(t => t.name.StartsWith("bullet")))
			bullet.position = boss.position;
		Host.run(0.6f);
		Assert.True(boss.Find("blood").GetComponent<UnityEngine.UI.Image>().fillAmount < 1f);
		Game.setHeroPayment(5, Game.LevelMax + 1);
		// Hero 5 is marked paid before Alpha3 fires skill 3, whose projectile is then moved onto
		// the boss.
		Play.key(KeyCode.Alpha3, 0.5f);
		Play.until(() => GameObject.Find("bullets").transform.Cast<Transform>().Any(t => t.name.Contains("skill 3")), 3);
		GameObject.Find("bullets").transform.Cast<Transform>().First(t => t.name.Contains("skill 3")).position = boss.position;
		Host.run(0.1f);
		Assert.False(gc.hasBoss);
		Assert.Equal(int.Parse(blasted) + 1, int.Parse(gc.Blasted.text));
		// Beating the boss adds one to Blasted and at least 103 to the score.
		Assert.True(int.Parse(gc.battleScore.text) >= int.Parse(score) + 103);
		Play.until(() => Game.goLevel == 2, 8);
		// The next checkpoint resets crossPer to 20 and shows the next background, and the boss
		// object is destroyed.
		Assert.Equal(20, gc.crossPer);
		Assert.Contains("background [level 1]", Play.screen());
		Assert.True(boss == null);
	}

	[Fact]
	public void BossLeftStandingShootsThreeTimesThenLeaves()
	{
		GameController gc = Play.run(0, Game.LevelMax + 1);
		gc.crossPer = GameController.WITHOUT_WARNING;
		// WITHOUT_WARNING as crossPer, with createdCount one short of it, spawns the boss next
		// with no warning and no pause.
		gc.createdCount = GameController.WITHOUT_WARNING - 1;
		// Stopping the hero's automatic fire leaves the boss unhurt, so it stays until its
		// timeout.
		Play.hero().CancelInvoke("playerShoot");
		Play.until(() => gc.hasBoss, 5);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gc.warning.activeSelf);
		Transform boss = GameObject.Find("blocks").transform.Cast<Transform>().First(t => t.name.StartsWith("boss"));
		// A skill hit just before the timeout does not open the boss to hits while it attacks.
		gc.cycleRate = 2;
		Play.until(() => System.Math.Abs(boss.localPosition.x - 330f) < 1f, 5);
		// Most of the boss's stay passes first, so the skill lands just before the timeout.
		Host.run(27.5f);
		Game.setHeroPayment(5, Game.LevelMax + 1);
		Play.key(KeyCode.Alpha3, 0.5f);
		Play.until(() => GameObject.Find("bullets").transform.Cast<Transform>().Any(t => t.name.Contains("skill 3")), 3);
		GameObject.Find("bullets").transform.Cast<Transform>().First(t => t.name.Contains("skill 3")).position = boss.position;
		Host.run(0.1f);
		Play.until(() => !Play.hero().getSkilling(), 8);
		// Automatic fire is cancelled again once the skill ends, as it restarts.
		Play.hero().CancelInvoke("playerShoot");
		Play.until(() => boss.GetComponent<Animator>().GetBool("attacking"), 40);
		Host.run(3.5f);
		// While attacking, the boss's collider is off.
		Assert.False(boss.GetComponent<BossController>().bossCollider.enabled);
		Play.until(() => GameObject.Find("blocks").transform.Cast<Transform>().Any(t => t.name.StartsWith("shot")), 5);
		int hp = 5000;
		// Hp is set high so one shot hurts the hero without ending the run.
		Play.field("playerHp").SetValue(gc, hp);
		GameObject.Find("blocks").transform.Cast<Transform>().First(t => t.name.StartsWith("shot")).position = Play.hero().transform.position;
		Host.run(0.1f);
		Assert.True((int)Play.field("playerHp").GetValue(gc) < hp);
		// After its attacks the boss leaves, and the background stays at level 0.
		Play.until(() => boss == null, 10);
		Assert.False(gc.hasBoss);
		Assert.Contains("background [level 0]", Play.screen());
	}

	[Fact]
	public void RevivedWhenPaidElseTheScoreIsSavedAndThePickerFollows()
	{
		GameController gc = Play.run(0, 2);
		Play.field("playerHp").SetValue(gc, 10);
		// A playerHp delta of -10 on 10 hp brings hp to 0, which opens the revive prompt and
		// pauses the run.
		gc.updateGUI(new System.Collections.Hashtable { { "playerHp", -10 } });
		Host.run(0.1f);
		Assert.Contains("确认要复活吗?", Play.screen());
		Assert.Contains(">OK<", Play.screen());
		Assert.Equal(0f, Time.timeScale);
		Play.answer("ok");
		// A paid revive refills hp to the maximum and turns on the hero's immune effect.
		Assert.Equal((int)Play.field("playerMaxHp").GetValue(gc), (int)Play.field("playerHp").GetValue(gc));
		Assert.True(Play.hero().immuneObj.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		Play.field("battleScoreInt").SetValue(gc, 17);
		Play.field("playerHp").SetValue(gc, 10);
		gc.updateGUI(new System.Collections.Hashtable { { "playerHp", -10 } });
		Host.run(0.1f);
		// A refused revive saves battleScoreInt to the ranking and returns to the picker.
		Play.answer("error");
		Assert.Equal(17, Game.getRank()[0].score);
		Play.until(() => Application.loadedLevelName == "RoleScene", 5);
	}

	[Fact]
	public void BackAsksBeforeLeavingAndSavesTheScore()
	{
		GameController gc = Play.run(0, 2);
		Play.key(KeyCode.Escape);
		Assert.Contains("确认退出吗?", Play.screen());
		Assert.Equal(0f, Time.timeScale);
		// The prompt's default button resumes the run; Left then Return leaves, which saves the
		// score.
		Play.key(KeyCode.Return);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(DialogGlobal.isDialogActive());
		Play.field("battleScoreInt").SetValue(gc, 23);
		Play.key(KeyCode.Escape);
		Play.key(KeyCode.LeftArrow);
		Play.key(KeyCode.Return);
		Assert.Equal(23, Game.getRank()[0].score);
		Play.until(() => Application.loadedLevelName == "RoleScene", 5);
	}

	[Fact]
	public void BossTipOffersTheMechaUpgradeAfterTenSeconds()
	{
		GameController gc = Play.run(0, 2);
		// The run turns this on by itself, since Play.fresh left it false.
		Assert.True(Game.bossTipSelectDefault);
		gc.crossPer = GameController.WITHOUT_WARNING;
		gc.createdCount = GameController.WITHOUT_WARNING - 1;
		Play.hero().CancelInvoke("playerShoot");
		Play.until(() => DialogGlobal.isDialogActive(), 20);
		Assert.Contains("加强战宝，击杀BOSS更容易!", Play.screen());
		// ok upgrades hero 0 from status 2 to 3, shown as level 2.
		Play.answer("ok");
		Assert.Equal(3, Game.GetHeroPaymentById(0));
		Assert.Equal("2", gc.lvText.text);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BoughtCompanionsAndTheHorseShowAndTheHorseFollowsTheCrossings()
	{
		Play.toMainMenu();
		// Companions 0 and 2 and the horse are marked bought before the scene loads.
		Game.Babies = "1,0,1,0,0,0";
		Game.Horse = 1;
		Host.loadScene("GameScene");
		Host.run(0.2f);
		string screen = Play.screen();
		Assert.Contains("companion 0", screen);
		Assert.Contains("companion 2", screen);
		Assert.DoesNotContain("companion 1", screen);
		Assert.Contains("horse [horse]", screen);
		Transform horse = GameObject.Find("horse").transform;
		float y = horse.position.y;
		Play.key(KeyCode.Return);
		// Starting the run clears Horse to 0 and sets powerIncr to 3.
		Assert.Equal(0, Game.Horse);
		Assert.Equal(3, (int)Play.field("powerIncr").GetValue(GameController.gameManager));
		Host.run(1.5f);
		// The horse's height has changed after the first crossings.
		Assert.NotEqual(y, horse.position.y);
	}
}
