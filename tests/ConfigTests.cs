/*
 * Checks PConfigs against the local server that Play starts, then tracking and sound. Each config
 * test makes a new PConfigs through its non-public constructor after resetting the engine, so no
 * loaded state carries over. checkConfigs starts the fetches, and Play.until runs frames in real
 * time until the getters return values. The failure test sends HTTP through a closed loopback port
 * by changing http_proxy. It and the server-info test restore what they changed in finally, so
 * later tests still reach the server.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

// Remote channel configs, kept copies, versions and server info, tracking and sound.
public class ConfigTests
{
	/// <summary>
	/// The server starts before Play.fresh so that http_proxy already points at it. Activator with
	/// nonPublic true reaches a constructor that need not be public, giving a new instance on each
	/// call.
	/// </summary>
	static PConfigs fresh()
	{
		Play.startServer();
		Play.fresh();
		return (PConfigs)Activator.CreateInstance(typeof(PConfigs), true);
	}

	/// <summary>
	/// True only once all eight getters return a value, so waiting on it covers every config they
	/// expose.
	/// </summary>
	static bool loaded(PConfigs c)
	{
		return c.getVipConfig() != null && c.getBonusConfig() != null && c.getAdvConfigs() != null && c.getCheckInConfig() != null
			&& c.getLotteryConfig() != null && c.getMallConfig() != null && c.getActivityConfig() != null && c.getQuickPayConfig() != null;
	}

	[Fact]
	public void ConfigsAreDownloadedParsedAndTheirImagesFetchedOneByOne()
	{
		PConfigs configs = fresh();
		JsonData party = null;
		// The callback is registered before checkConfigs, so it receives the activity data when
		// that config arrives.
		configs.getActivityConfig(data => party = data);
		configs.checkConfigs();
		// Real time is used because the wait is on network replies, not on game frames.
		Play.until(() => loaded(configs), 10, true);
		Assert.Equal(new[] { 0, 100, 500, 2000 }, configs.getVipExpConfig());
		Assert.Equal("元", configs.getVipUnit());
		Assert.Equal("party", (string)party["title"]);

		Hashtable ads = configs.getAdvConfigs();
		Assert.Equal(new[] { "banner" }, ads.Keys.Cast<string>().ToArray());
		Hashtable banner = (Hashtable)ads["banner"];
		Assert.Equal("open_mall", banner["name"]);
		Hashtable p = (Hashtable)banner["params"];
		// Converted values keep their JSON kinds (a float, an int, a bool and a string), and the
		// key extra does not come through.
		Assert.Equal(0.8f, p["discount"]);
		Assert.Equal(3, p["count"]);
		Assert.Equal(true, p["show"]);
		Assert.Equal("bar", p["tab"]);
		Assert.False(p.ContainsKey("extra"));

		Hashtable mall = configs.getMall98Config();
		// Coin counts come back as long; the second value exceeds int range.
		Assert.Equal(600L, ((Hashtable)mall[6])["coins"]);
		Assert.Equal(5000000000L, ((Hashtable)mall[30])["coins"]);
		Assert.Equal("hot", ((Hashtable)mall[30])["sale"]);
		Assert.Equal(1, ((Hashtable)mall[30])["index"]);

		string[] images = { "vip.png", "banner.png", "day.png", "lottery.png", "party.png" };
		// Images are saved into the per-test data folder and polled until each file exists.
		Play.until(() => images.All(i => File.Exists(Path.Combine(Play.dataPath, i))), 10, true);
		Assert.True(File.Exists(Path.Combine(Play.dataPath, "MallConfig.json")));
	}

	[Fact]
	public void FailedFetchesHandOnTheKeptCopyOrClearTheConfigForTheNextCheck()
	{
		PConfigs configs = fresh();
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		try
		{
			// Port 9 on the loopback refuses connections, so every fetch fails.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
			configs.checkConfigs();
			Host.run(0.1f);
			Play.settle(2);
			// This fresh data folder has no kept copy yet, so a failed fetch leaves these null and
			// the next checkConfigs fetches them again.
			Assert.Null(configs.getMallConfig());
			Assert.Null(configs.getVipConfig());
			Assert.Null(configs.getAdvConfigs());

			Environment.SetEnvironmentVariable("http_proxy", proxy);
			configs.checkConfigs();
			Play.until(() => loaded(configs), 10, true);

			// A second instance shares the data folder and loads with the network cut, so it must
			// be reading the copies the first instance kept.
			PConfigs offline = (PConfigs)Activator.CreateInstance(typeof(PConfigs), true);
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
			offline.checkConfigs();
			Play.until(() => loaded(offline), 10, true);
			Assert.Equal(new[] { 0, 100, 500, 2000 }, offline.getVipExpConfig());
		}
		finally { Environment.SetEnvironmentVariable("http_proxy", proxy); }
	}

	[Fact]
	public void VersionsMoveForwardByTheirThreeAndFourPartRules()
	{
		PConfigs c = (PConfigs)Activator.CreateInstance(typeof(PConfigs), true);
		c.setVersion("1.2.3.2016020101");
		Assert.Equal("1.2.3.2016020101", c.getVersion());
		// A lower four-part version is ignored, and so is an empty string.
		c.setVersion("1.1.9.2015123101");
		Assert.Equal("1.2.3.2016020101", c.getVersion());
		c.setVersion("");
		Assert.Equal("1.2.3.2016020101", c.getVersion());
		// A three-part version replaces the four-part one when it is newer.
		c.setVersion("2.0.2016030101");
		Assert.Equal("2.0.2016030101", c.getVersion());
		// Here the first two parts are lower but the last part is higher: the result keeps 2.0 and
		// takes only the new last part.
		c.setVersion("1.9.2016030202");
		Assert.Equal("2.0.2016030202", c.getVersion());
		// A part that is not a number leaves the version unchanged.
		c.setVersion("2.x.2016040101");
		Assert.Equal("2.0.2016030202", c.getVersion());
	}

	[Fact]
	public void ServerInfoReplacesHostAndPortOnlyWhenBothAreValid()
	{
		string ip = PConfigs.SOCKET_IP;
		int port = PConfigs.SOCKET_PORT;
		try
		{
			PConfigs c = (PConfigs)Activator.CreateInstance(typeof(PConfigs), true);
			// A host without a port changes nothing, and neither does a non-string host.
			c.onGetServerInfo(JsonMapper.ToObject("{\"socket\":{\"host\":\"127.0.0.1\"}}"));
			Assert.Equal(ip, PConfigs.SOCKET_IP);
			c.onGetServerInfo(JsonMapper.ToObject("{\"socket\":{\"host\":5,\"port\":9000}}"));
			Assert.Equal(ip, PConfigs.SOCKET_IP);
			// A port given as a numeric string is accepted. CDKEYURL and BASEURL are rebuilt on
			// the new host with their own fixed ports.
			c.onGetServerInfo(JsonMapper.ToObject("{\"socket\":{\"host\":\"127.0.0.1\",\"port\":\"9000\"}}"));
			Assert.Equal(9000, PConfigs.SOCKET_PORT);
			Assert.Equal("http://127.0.0.1:8208", PConfigs.CDKEYURL);
			Assert.Equal("http://127.0.0.1:8200", PConfigs.BASEURL);
			c.onGetServerInfo(JsonMapper.ToObject("{\"socket\":{\"host\":\"localhost\",\"port\":9100}}"));
			Assert.Equal("localhost", PConfigs.SOCKET_IP);
			Assert.Equal(9100, PConfigs.SOCKET_PORT);
		}
		finally
		{
			// These are static fields that outlive the test, so they are put back for later tests.
			PConfigs.SOCKET_IP = ip;
			PConfigs.SOCKET_PORT = port;
		}
	}

	[Fact]
	public void TrackingReachesTheJavaSideAndDropsANullPoint()
	{
		Play.fresh();
		int before = Android.DataEyeTracking.received.Count;
		// A null point name sends nothing to Android.DataEyeTracking.
		DCTracking.setEffectPoint(null, new System.Collections.Generic.Dictionary<string, string> { { "lv", "3" } });
		Assert.Equal(before, Android.DataEyeTracking.received.Count);
		DCTracking.setEffectPoint("level_up", new System.Collections.Generic.Dictionary<string, string> { { "lv", "3" } });
		// Each received entry reads as the point name followed by its parameters.
		Assert.Equal("level_up [lv, 3]", Android.DataEyeTracking.received.Last());
	}

	[Fact]
	public void MusicFollowsTheSceneAndSoundCallbacksWaitForTheEnd()
	{
		Play.toMainMenu();
		Host.run(0.2f);
		// The first AudioSource on AudioManager carries the music.
		AudioSource music = GameObject.Find("AudioManager").transform.GetComponents<AudioSource>()[0];
		Assert.True(music.isPlaying);
		Assert.Equal("music/MainScene", music.clip.name);
		bool done = false;
		AudioManager.getInstance().playSound("BOSS出现", () => done = true);
		Host.run(0.5f);
		// The sound callback waits for the clip to end: it has not fired by 0.5 s but has by 1.1
		// s.
		Assert.False(done);
		Host.run(0.6f);
		Assert.True(done);
		AudioManager.getInstance().playMusicByName("boss背景音2", true);
		Assert.Equal("music/boss背景音2", music.clip.name);
		// stopMusic returns the manager, so the current scene's music can be chained onto it.
		AudioManager.getInstance().stopMusic().playCurSceneMusic();
		Assert.Equal("music/MainScene", music.clip.name);
		// Loading a scene switches the same source to that scene's clip.
		Host.loadScene("RoleScene");
		Host.run(0.2f);
		Assert.Equal("music/RoleScene", music.clip.name);
		Assert.True(music.isPlaying);
	}
}
