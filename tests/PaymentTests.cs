/*
 * Buys products through PayCenter and the scene buttons, setting Android.BoxActivity's answer to
 * each charge before the confirming key. Play.fresh sets that answer to error, so a purchase fails
 * unless Play.answer supplies ok. BoxActivity.charges records what was sent, and Game's hero,
 * companion and horse state shows whether the purchase took effect. The last test follows the paid
 * order to the local server and checks its MD5 signature.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

// Purchases through PayCenter, the pay dialog and the box's Java side stand-in.
public class PaymentTests
{
	[Fact]
	public void UnpaidByDefaultFailsWithItsTipAndTheHeroStaysLocked()
	{
		Play.toMainMenu();
		Host.loadScene("RoleScene");
		Host.run(0.2f);
		Play.key(KeyCode.RightArrow);
		Play.key(KeyCode.Return);
		Assert.Contains("确认解锁菠萝吹雪吗", Play.screen());
		Assert.Contains(">OK<", Play.screen());
		// The default answer is error, so confirming shows the failure tip and the status stays 0.
		Play.key(KeyCode.Return, 0.3f);
		Assert.Contains("菠萝吹雪解锁失败！", Play.screen());
		Assert.Equal(0, Game.GetHeroPaymentById(1));
		// Each charge entry holds the name, the price and the order number, separated by bars.
		Assert.Contains("菠萝吹雪|30|", Android.BoxActivity.charges.Last());
	}

	[Fact]
	public void CancelReachesTheCallerAndClosesTheDialog()
	{
		Play.toMainMenu();
		// got starts as OK, so CANCEL can only come from the callback.
		PayResult got = PayResult.OK;
		PayCenter.pay(Product.BUY_HORSE, (r, p) => got = r);
		Host.run(0.1f);
		Assert.True(Host.click("Cancel"));
		Host.run(0.1f);
		Assert.Equal(PayResult.CANCEL, got);
		Assert.False(DialogGlobal.isDialogActive());
		PayCenter.pay(Product.BUY_HORSE, (r, p) => got = r);
		Host.run(0.1f);
		// got is reset after the dialog opens, so only the Escape path can set CANCEL.
		got = PayResult.OK;
		Play.key(KeyCode.Escape);
		Assert.Equal(PayResult.CANCEL, got);
	}

	[Fact]
	public void PickerUnlockSetsLevelOneAndHidesTheLock()
	{
		Play.toMainMenu();
		Host.loadScene("RoleScene");
		Host.run(0.2f);
		Play.key(KeyCode.RightArrow);
		Play.key(KeyCode.Return);
		Play.answer("ok");
		// Unlocking from the picker sets status 1.
		Assert.Equal(1, Game.GetHeroPaymentById(1));
		Assert.Contains("菠萝吹雪解锁成功！", Play.screen());
		Assert.False(Find.on<RoleUtil>("roles").roles[1].lockIcon.gameObject.activeSelf);
	}

	[Fact]
	public void UpgradeScreenUnlocksUpgradesAndMovesOnPastTheTop()
	{
		Play.toMainMenu();
		Host.loadScene("EquipScene");
		Host.run(0.2f);
		Play.key(KeyCode.Return);
		Assert.Contains("确认购买草莓战宝吗?", Play.screen());
		Play.answer("ok");
		// Buying on the upgrade screen takes status 0 to 2, and each upgrade then adds one.
		Assert.Equal(2, Game.GetHeroPaymentById(0));
		Assert.Contains(">Upgrade<", Play.screen());
		Play.key(KeyCode.Return);
		Assert.Contains("战宝升级", Play.screen());
		Play.answer("ok");
		Assert.Equal(3, Game.GetHeroPaymentById(0));
		Assert.Equal("2", Find.on<UnityEngine.UI.Text>("level").text);

		Game.setHeroPayment(0, Game.LevelMax);
		Host.loadScene("EquipScene");
		Host.run(0.2f);
		Play.key(KeyCode.Return);
		Play.answer("ok");
		// Upgrading from LevelMax goes past the top, and the screen moves on by itself.
		Assert.Equal(Game.LevelMax + 1, Game.GetHeroPaymentById(0));
		Play.until(() => Application.loadedLevelName == "BabyScene", 6);
	}

	[Fact]
	public void CompanionsBoughtOneByOneThenOnToTheNextScene()
	{
		Play.toMainMenu();
		Game.babySelectDefault = true;
		Game.Babies = "1,1,1,1,0,1";
		Host.loadScene("BabyScene");
		Host.run(0.2f);
		// Only companion 4 is unbought, so focus starts there; buying it completes the set and the
		// scene continues.
		Assert.Equal(4, Find.on<Navigator>("companions").getSelectIndex());
		Play.key(KeyCode.Return);
		Assert.Contains("确认召唤葡萄宝宝吗", Play.screen());
		Play.answer("ok");
		Assert.Equal("1,1,1,1,1,1", Game.Babies);
		Assert.True(BabyUtil.isAllBought);
		Play.until(() => Application.loadedLevelName == "PetScene", 6);
	}

	[Fact]
	public void HorseBoughtThenTheRun()
	{
		Play.toMainMenu();
		Host.loadScene("PetScene");
		Host.run(0.2f);
		Play.key(KeyCode.Return);
		Play.answer("ok");
		Assert.Equal(1, Game.Horse);
		Play.until(() => Application.loadedLevelName == "GameScene", 6);
	}

	[Fact]
	public void PaidOrderIsReportedSignedAndTracked()
	{
		GameServer.Server server = Play.startServer();
		Play.toMainMenu();
		Assert.Equal("box-" + SystemInfo.deviceUniqueIdentifier, PayCenter.deviceID);
		// A message from the Java side replaces the device ID, which then becomes the payor in the
		// report.
		GameObject.Find("PayCenter").SendMessage("javaCallBackForDeviceID", "box-42");
		Assert.Equal("box-42", PayCenter.deviceID);
		PayResult got = PayResult.FAIL;
		PayCenter.pay(Product.UPDATE_MECHA, (r, p) => got = r, "确认购买{0}吗", true);
		Host.run(0.1f);
		Play.answer("ok");
		Assert.Equal(PayResult.OK, got);
		Assert.Contains("战宝升级 5 CNY tvbox", Android.DataEyeVirtualCurrency.received.Last());
		// The third bar-separated field of the charge is the order number, and the report carries
		// it as trade_no.
		string order = Android.BoxActivity.charges.Last().Split('|')[2];
		Play.until(() => server.posts.Any(p => p.Contains("trade_no=" + order)), 5);
		string post = server.posts.First(p => p.Contains("trade_no=" + order));
		// The expected sign is the lower-case hex MD5 of the parameters, joined in key order as a
		// query and wrapped on both sides by the same prefix string.
		string signed = "YOUR_SIGN_SECRETamount=5&channel=tvbox&description=&game=1001&payor=box-42&publisher=tvbox&trade_no=" + order + "YOUR_SIGN_SECRET";
		string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(signed))).ToLowerInvariant();
		Assert.Contains("api.gamereport.example/callback/single_report.php", post);
		Assert.Contains("sign=" + md5, post);
	}
}
