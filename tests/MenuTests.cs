/*
 * Drives the menu scenes by key presses and reads results from the text dump in Play.screen, where
 * the focused item appears between > and <. Most tests reach MainScene through Play.toMainMenu,
 * then set Game's static payment, companion and horse state before loading a scene directly, since
 * scenes read that state when they load. Scene changes are awaited with Play.until because they
 * pass through a Loading screen over several frames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu, ranking, help, hero picker, upgrade, companion and mount screens and the dialog layer.
public class MenuTests
{
	[Fact]
	public void MainMenuStartGoesToThePicker()
	{
		Play.toMainMenu();
		Host.run(0.2f);
		Play.key(KeyCode.Return);
		// The Loading clone appears at once, while the level change comes later.
		Assert.Contains("Loading(Clone)", Play.screen());
		Play.until(() => Application.loadedLevelName == "RoleScene", 5);
	}

	[Fact]
	public void MainMenuPanelsHelpAndQuitConfirm()
	{
		Play.toMainMenu();
		Host.run(0.2f);
		Play.key(KeyCode.RightArrow);
		// Right moves focus from Start to Activity.
		Assert.Contains(">Activity<", Play.screen());
		Play.key(KeyCode.Return);
		Assert.Contains("activity [activity]", Play.screen());
		Play.key(KeyCode.Escape);
		Assert.DoesNotContain("activity [activity]", Play.screen());
		Play.key(KeyCode.RightArrow);
		Play.key(KeyCode.Return);
		Assert.Contains(">Scores<", Play.screen());
		Play.key(KeyCode.Escape);

		// Alpha9 opens help straight from the main menu.
		Play.key(KeyCode.Alpha9);
		Assert.Contains("help [help]", Play.screen());
		Play.key(KeyCode.RightArrow);
		Assert.Contains(">Ranking<", Play.screen());
		Play.key(KeyCode.Escape);
		Assert.DoesNotContain("help [help]", Play.screen());

		Play.key(KeyCode.RightArrow);
		Play.key(KeyCode.Return);
		// The last item asks before quitting. After Cancel, Escape, Left and Return confirm the
		// quit, which sets Host.quitRequested.
		Assert.Contains("是否退出游戏", Play.screen());
		Assert.True(Host.click("Cancel"));
		Host.run(0.1f);
		Assert.DoesNotContain("是否退出游戏", Play.screen());
		Play.key(KeyCode.Escape);
		Play.key(KeyCode.LeftArrow);
		Play.key(KeyCode.Return);
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void HighScoreTableShowsTheSevenBestHighestFirst()
	{
		Play.startServer();
		Play.fresh();
		// Nine scores go in and only the seven highest are kept, sorted downwards, so 3 and 1 are
		// dropped.
		foreach (int score in new[] { 5, 40, 12, 7, 1, 30, 9, 22, 3 }) Game.addScore2Rank(score);
		List<RankElement> rank = Game.getRank();
		Assert.Equal(new[] { 40, 30, 22, 12, 9, 7, 5 }, rank.ConvertAll(r => r.score));
		// FirstScene loads after the scores are added, so the menu shows them on entry.
		Host.loadScene("FirstScene");
		Play.until(() => Application.loadedLevelName == "MainScene", 10, true);
		Host.run(0.2f);
		Assert.Equal("40", Find.on<Text>("top score").text);
		Assert.Equal("30", Find.on<Text>("score 1").text);
		Assert.Equal("5", Find.on<Text>("score 6").text);
		// The row past the seven kept scores shows a dash and a zero.
		Assert.Equal("-", Find.on<Text>("time 7").text);
		Assert.Equal("0", Find.on<Text>("score 7").text);
	}

	[Fact]
	public void PickerHoversFollowsItsMapOffersLockedHeroesAndGoesOn()
	{
		Play.toMainMenu();
		// Heroes 2 and 6 are marked paid, 6 past the top level, so five lock icons remain.
		Game.setHeroPayment(2, 1);
		Game.setHeroPayment(6, Game.LevelMax + 1);
		Host.loadScene("RoleScene");
		Host.run(0.2f);
		RoleUtil roles = Find.on<RoleUtil>("roles");
		Assert.Equal(5, Play.screen().Split("lock [lock]").Length - 1);
		// Moving right from hero 0 to 1 updates the stat text and plays only the hovered hero's
		// animator.
		Play.key(KeyCode.RightArrow);
		Assert.Equal(1, Game.heroIndex);
		Assert.Equal("78", Find.on<Text>("atkText").text);
		Assert.True(roles.roles[1].animator.enabled);
		Assert.False(roles.roles[0].animator.enabled);
		// Up follows the picker's own map, from 1 to 5, rather than a plain grid step.
		Play.key(KeyCode.UpArrow);
		Assert.Equal(5, Game.heroIndex);
		Play.key(KeyCode.Return);
		// A locked hero opens an unlock prompt with its price, and Escape leaves its status at 0.
		Assert.Contains("确认解锁橙留香吗", Play.screen());
		Assert.Contains("资费：30元", Play.screen());
		Play.key(KeyCode.Escape);
		Assert.DoesNotContain("确认解锁", Play.screen());
		Assert.Equal(0, Game.GetHeroPaymentById(5));

		Play.key(KeyCode.RightArrow);
		Assert.Equal(6, Game.heroIndex);
		// A hero past the top level skips the upgrade screen and goes to the companion scene,
		// while hero 2 at status 1 goes to the upgrade screen.
		Play.key(KeyCode.Return);
		Play.until(() => Application.loadedLevelName == "BabyScene", 5);
		Host.loadScene("RoleScene");
		Host.run(0.2f);
		// Up from hero 6 lands on hero 2 under the picker's map.
		Play.key(KeyCode.UpArrow);
		Assert.Equal(2, Game.heroIndex);
		Play.key(KeyCode.Return);
		Play.until(() => Application.loadedLevelName == "EquipScene", 5);
		Play.key(KeyCode.Escape);
		Play.until(() => Application.loadedLevelName == "RoleScene", 5);
		Play.key(KeyCode.Escape);
		Play.until(() => Application.loadedLevelName == "MainScene", 5);
	}

	[Fact]
	public void UpgradeScreenShowsLevelBarsAndButtonsAndContinues()
	{
		Play.toMainMenu();
		Host.loadScene("EquipScene");
		Host.run(0.2f);
		// Hero 0 at status 0 shows level 1 with Unlock and no Upgrade button.
		Assert.Equal("1", Find.on<Text>("level").text);
		Assert.Contains(">Unlock<", Play.screen());
		Assert.Contains("Continue [Continue]", Play.screen());
		Assert.DoesNotContain("Upgrade", Play.screen());

		Game.setHeroPayment(0, 3);
		Host.loadScene("EquipScene");
		Host.run(0.2f);
		// Status 3 shows level 2, and the bars compare this level's attack with the next level's.
		Assert.Equal("2", Find.on<Text>("level").text);
		// The last argument compares fill amounts to three decimals.
		Assert.Equal(0.64f, Find.on<Image>("atkNow").fillAmount, 3);
		Assert.Equal(0.65f, Find.on<Image>("atkNext").fillAmount, 3);
		Assert.Contains("Upgrade [", Play.screen());
		Assert.DoesNotContain("Unlock", Play.screen());
		Play.key(KeyCode.RightArrow);
		Assert.Contains(">Continue<", Play.screen());
		Play.key(KeyCode.Return);
		Play.until(() => Application.loadedLevelName == "BabyScene", 5);

		Game.Babies = "1,1,1,1,1,1";
		Game.Horse = 1;
		Game.equipSelectDefault = false;
		Host.loadScene("EquipScene");
		Host.run(0.2f);
		// With every companion and the horse owned and equipSelectDefault false, Return goes
		// straight to the run.
		Play.key(KeyCode.Return);
		Play.until(() => Application.loadedLevelName == "GameScene", 5);
	}

	[Fact]
	public void CompanionShopSkipsBoughtOnesAndMovesOnOrBack()
	{
		Play.toMainMenu();
		Game.Babies = "1,0,1,0,0,0";
		Host.loadScene("BabyScene");
		Host.run(0.2f);
		// Companions 0 and 2 are bought, and Skip has focus at first.
		Assert.Contains(">Skip<", Play.screen());
		// Up lands on unbought companion 1, and right skips bought companion 2 to reach 3.
		Play.key(KeyCode.UpArrow);
		Navigator babies = Find.on<Navigator>("companions");
		Assert.Equal(1, babies.getSelectIndex());
		Play.key(KeyCode.RightArrow);
		Assert.Equal(3, babies.getSelectIndex());
		Play.key(KeyCode.DownArrow);
		// Down takes focus out of the companion row, and Return then continues to PetScene.
		Assert.False(babies.isActive);
		Play.key(KeyCode.Return);
		Play.until(() => Application.loadedLevelName == "PetScene", 5);

		Host.loadScene("BabyScene");
		Host.run(0.2f);
		// Escape goes back to the upgrade screen.
		Play.key(KeyCode.Escape);
		Play.until(() => Application.loadedLevelName == "EquipScene", 5);
	}

	[Fact]
	public void MountShopSkipsToTheRunOrGoesBack()
	{
		Play.toMainMenu();
		Host.loadScene("PetScene");
		Host.run(0.2f);
		Assert.Contains(">Summon<", Play.screen());
		Play.key(KeyCode.Escape);
		Play.until(() => Application.loadedLevelName == "BabyScene", 5);
		Host.loadScene("PetScene");
		Host.run(0.2f);
		// Right then Return goes on to the run without buying the mount.
		Play.key(KeyCode.RightArrow);
		Play.key(KeyCode.Return);
		Play.until(() => Application.loadedLevelName == "GameScene", 5);
	}

	[Fact]
	public void DialogLayerShowsClosesOnClicksAndSwallowsKeys()
	{
		Play.toMainMenu();
		Host.run(0.2f);
		bool ok = false, cancelled = false;
		// The OK handler closes the dialog itself.
		DialogGlobal.dialogOK("hello", () => { ok = true; DialogGlobal.hide(); });
		Host.run(0.1f);
		Assert.Contains("message \"hello\"", Play.screen());
		Play.key(KeyCode.RightArrow);
		// The dialog layer swallows Right, so the menu's focus stays on Start.
		Assert.Contains(">Start<", Play.screen());
		Assert.True(Host.click("OK"));
		Host.run(0.1f);
		Assert.True(ok);
		Assert.DoesNotContain("hello", Play.screen());

		// There is no OK callback, only a cancel callback; Escape runs it and closes the dialog.
		DialogGlobal.dialogConfirm("sure?", null, () => cancelled = true);
		Host.run(0.1f);
		Assert.Contains(">Cancel<", Play.screen());
		Play.key(KeyCode.Escape);
		Assert.True(cancelled);
		Assert.False(DialogGlobal.isDialogActive());

		// Back closes a dialog that has no cancel callback.
		DialogGlobal.dialogOK("back?");
		Host.run(0.1f);
		Assert.True(Host.click("Back"));
		Host.run(0.1f);
		Assert.False(DialogGlobal.isDialogActive());

		// An info dialog closes itself after its delay: it is still open at 0.5 s and gone by 1.2
		// s.
		DialogGlobal.dialogInfo("wait a moment", 1f);
		Host.run(0.5f);
		Assert.True(DialogGlobal.isDialogActive());
		Host.run(0.7f);
		Assert.False(DialogGlobal.isDialogActive());

		// A later dialog is neither closed by an info's delay nor given an earlier dialog's back.
		bool earlier = false;
		cancelled = false;
		DialogGlobal.dialogInfo("wait a moment", 1f);
		DialogGlobal.dialogOK("still here", null, () => earlier = true);
		Host.run(1.2f);
		Assert.Contains("message \"still here\"", Play.screen());
		DialogGlobal.dialogConfirm("really?", null, () => { cancelled = true; DialogGlobal.hide(); });
		Host.run(0.1f);
		Assert.True(Host.click("Back"));
		Host.run(0.1f);
		Assert.True(cancelled);
		// Back reached only the newest dialog's cancel, not the OK dialog it replaced.
		Assert.False(earlier);
		Assert.False(DialogGlobal.isDialogActive());

		DialogGlobal.dialogTips("done!");
		Host.run(0.1f);
		Assert.Contains("tip \"done!\"", Play.screen());
		// A pay dialog replaces the tip and prefixes the cost.
		DialogGlobal.dialogPay("buy it?", "5元");
		Host.run(0.1f);
		Assert.Contains("cost \"资费：5元\"", Play.screen());
		Assert.DoesNotContain("done!", Play.screen());
		DialogGlobal.hide();
		Assert.False(DialogGlobal.isDialogActive());

		// Even with MainScene locked, focus stays put, and no error is logged through the whole
		// test.
		Find.on<MainScene>("MainScene").isLock = true;
		Play.key(KeyCode.RightArrow);
		Assert.Contains(">Start<", Play.screen());
		Assert.Empty(Host.errors);
	}
}
