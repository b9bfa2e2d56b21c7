/*
 * Starts the game at FirstScene, goes through InitScene to MainScene and checks the settings it
 * ends with, once with the test server started and once with HTTP routed through a proxy the test
 * sets. With the server, the switches come back set and eight hero configs load; without it the
 * pay and equip switches stay false.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartFetchesTheSwitchesLoadsHeroesAndReachesTheMainMenu()
	{
		Play.startServer();
		Play.fresh();
		Host.loadScene("FirstScene");
		// One frame after FirstScene loads, InitScene must already be showing its loading text.
		Host.frame();
		Assert.Equal("InitScene", Application.loadedLevelName);
		Assert.Contains("loading", Play.screen());
		Play.until(() => Application.loadedLevelName == "MainScene", 10, true);
		Assert.True(Game.equipSelectDefault);
		Assert.True(Game.paySwitch);
		Assert.False(Game.babySelectDefault);
		Assert.Equal(8, Game.heroesConfig.Count);
		Host.run(0.2f);
		Assert.Contains(">Start<", Play.screen());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StartStillReachesTheMainMenuWithTheServerAway()
	{
		// The earlier http_proxy value is restored in finally, and if it was null the variable is
		// removed again.
		string proxy = System.Environment.GetEnvironmentVariable("http_proxy");
		try
		{
			System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
			Play.fresh();
			Host.loadScene("FirstScene");
			Play.until(() => Application.loadedLevelName == "MainScene", 10, true);
			Assert.False(Game.paySwitch);
			Assert.False(Game.equipSelectDefault);
		}
		finally { System.Environment.SetEnvironmentVariable("http_proxy", proxy); }
	}
}
