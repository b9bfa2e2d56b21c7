using System;
using System.IO;
using UnityEngine;

// Runs the game as example/ joins it: a fresh engine, data folder and server stand-in for each test.
public static class Play
{
	static GameServer.Server server;

	public static string dataPath { get; private set; }

	public static GameServer.Server startServer()
	{
		if (server == null)
		{
			server = new GameServer.Server(GameServer.Server.defaultRoot).start();
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.port);
		}
		return server;
	}

	public static void fresh()
	{
		Host.reset();
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		string streaming = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		Host.setPaths(dataPath, streaming);
		Scenes.register(streaming);
		Android.BoxActivity.answer = "error";
		Game.paySwitch = Game.equipSelectDefault = Game.babySelectDefault = Game.horseSelectDefault = false;
		Game.checkPointSelectDefault = Game.bossTipSelectDefault = false;
		Game.heroIndex = 0;
	}

	// From FirstScene to MainScene, as at start.
	public static void toMainMenu()
	{
		startServer();
		fresh();
		Host.loadScene("FirstScene");
		until(() => Application.loadedLevelName == "MainScene", 10, true);
	}

	// A run with the hero at the given payment status, started with Return.
	public static GameController run(int hero, int status)
	{
		toMainMenu();
		Game.heroIndex = hero;
		Game.setHeroPayment(hero, status);
		Host.loadScene("GameScene");
		Host.run(0.2f);
		key(KeyCode.Return);
		return GameController.gameManager;
	}

	public static HeroController hero() { return GameObject.Find("hero").GetComponentInChildren<HeroController>(); }

	public static System.Reflection.FieldInfo field(string name)
	{
		return typeof(GameController).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
	}

	// The box's answer to the next charge, then the key that confirms the pay dialog.
	public static void answer(string answer, KeyCode confirm = KeyCode.Return)
	{
		Android.BoxActivity.answer = answer;
		key(confirm, 0.3f);
	}

	public static void key(KeyCode key, float after = 0.1f)
	{
		Host.press(key);
		Host.run(after);
	}

	// Frames run until done, for at most the given seconds of game time (or of real time, where the
	// network is waited on); each leaves the network a moment.
	public static void until(Func<bool> done, float seconds, bool realTime = false)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		for (float t = 0; !done() && (realTime ? clock.Elapsed.TotalSeconds : t) < seconds; t += Host.frameTime)
		{
			Host.frame();
			System.Threading.Thread.Sleep(3);
		}
		if (!done()) throw new Exception("timed out; screen:\n" + Host.screen());
	}

	// Frames for the given real seconds, for requests that are meant to fail.
	public static void settle(double seconds)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds)
		{
			Host.frame();
			System.Threading.Thread.Sleep(3);
		}
	}

	public static string screen() { return Host.screen(); }
}

public static class Find
{
	public static T on<T>(string objectName) { return GameObject.Find(objectName).GetComponent<T>(); }
}
