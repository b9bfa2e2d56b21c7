using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The run in GameScene: blocks, jumping, firing, scoring, skills, mecha panel, gift, bosses, run end.
public class RunTests
{
	static GameController start(int hero, int status)
	{
		Play.toMainMenu();
		Game.heroIndex = hero;
		Game.setHeroPayment(hero, status);
		Host.loadScene("GameScene");
		Host.run(0.2f);
		Play.key(KeyCode.Return);
		return GameController.gameManager;
	}

	static T field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
	}

	static HeroController hero() { return GameObject.Find("hero").GetComponentInChildren<HeroController>(); }

	static Transform[] blocks() { return GameObject.Find("blocks").transform.Cast<Transform>().ToArray(); }

	// Moves an untouched block so that its pillar covers the given point.
	static Transform blockAt(Vector3 point)
	{
		System.Func<Transform, bool> untouched = b => b.Find("pillar") != null && b.Find("pillar").localPosition.y == 0 && b.localPosition.x > 0;
		Play.until(() => blocks().Any(untouched), 5);
		Transform block = blocks().Last(untouched);
		block.position = point;
		return block;
	}

	[Fact]
	public void BlocksComeAndGoTheHeroFallsJumpsAndFires()
	{
		GameController gc = start(0, 2);
		Host.run(3f);
		Transform first = blocks()[0];
		float x = first.localPosition.x;
		Host.run(0.5f);
		Assert.True(first.localPosition.x < x - 60);
		HeroController h = hero();
		Assert.Equal(-270f, h.transform.position.y, 0);
		Assert.False(h.GetComponent<Animator>().GetBool("falldown"));
		Play.key(KeyCode.Return);
		Assert.True(h.transform.position.y > -265f);
		Assert.True(GameObject.Find("bullets").transform.childCount > 0);
		first.localPosition = new Vector3(-690, 0, 0);
		Host.run(0.5f);
		Assert.True(first == null);
	}

	[Fact]
	public void CrossingBlastingAndBodyHitsScore()
	{
		GameController gc = start(6, Game.LevelMax + 1);
		Host.run(2.5f);
		Transform foot = hero().transform.Find("foot");
		Transform block = blockAt(foot.position + new Vector3(0, -110, 0));
		Host.run(0.1f);
		block.position = foot.position + new Vector3(0, -400, 0);
		Host.run(0.1f);
		Assert.Equal("1", gc.Crossed.text);

		Transform target = blockAt(hero().transform.position + new Vector3(150, 100, 0));
		target.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Assert.Equal(500f, Game.realDamage);
		Play.until(() => target.Find("pillar") == null, 4);
		Assert.Equal("1", gc.Blasted.text);

		int hp = field<int>(gc, "playerHp");
		blockAt(hero().transform.position);
		Host.run(0.1f);
		Assert.Equal(hp - 10, field<int>(gc, "playerHp"));
		Assert.Equal("2", gc.Blasted.text);
		gc.hasBoss = true;
		blockAt(hero().transform.position);
		Host.run(0.1f);
		Assert.Equal(hp - 30, field<int>(gc, "playerHp"));
		Host.run(0.6f);
		Assert.Equal((hp - 30) / (float)field<int>(gc, "playerMaxHp"), gc.PlayerHpImg.fillAmount, 2);
		Assert.Equal((1 + 3 + 3 + 3).ToString(), gc.battleScore.text);
	}
}
