/*
 * Tests KeyMap's index arithmetic directly, then drives Navigator through real frames. The
 * assembly attribute turns off parallel runs, because every test class shares the static Host
 * engine, and Play's server and proxy variable. Driver calls navigate from Update, so presses
 * reach the navigator through Host.frame just as they would in play.
 */
using System.Collections;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules the menus rest on: KeyMap's grid and custom moves, Navigator's keys through the frame call.
public class MenuRuleTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test starts from a reset engine.
	/// </summary>
	public MenuRuleTests() { Host.reset(); }

	[Fact]
	public void GridWrapsAtTheEdgesUnlessEdgeIsSetAndSkipsBans()
	{
		KeyMap wrap = new KeyMap(4, 4);
		// On a 4 by 4 grid, moving right from cell 3 wraps to 0, and moving left from 0 wraps to
		// 3.
		Assert.Equal(0, wrap.getNext(KeyMap.Direct.RIGHT, 3));
		Assert.Equal(3, wrap.getNext(KeyMap.Direct.LEFT, 0));
		wrap.ban(1);
		// With 1 banned, moving right from 0 skips to 2, and moving left from 2 skips back to 0.
		Assert.Equal(2, wrap.getNext(KeyMap.Direct.RIGHT, 0));
		Assert.Equal(0, wrap.getNext(KeyMap.Direct.LEFT, 2));
		wrap.deBan(1);
		Assert.Equal(1, wrap.getNext(KeyMap.Direct.RIGHT, 0));

		KeyMap edge = new KeyMap(4, 4) { edge = true };
		// With edge set, the cursor stops at the border instead of wrapping.
		Assert.Equal(3, edge.getNext(KeyMap.Direct.RIGHT, 3));
		Assert.Equal(0, edge.getNext(KeyMap.Direct.LEFT, 0));

		// With 8 cells in 4 columns and 2 rows, down from 1 goes to 5, and down from 5 wraps to 1.
		KeyMap rows = new KeyMap(8, 4, 2);
		Assert.Equal(5, rows.getNext(KeyMap.Direct.DOWN, 1));
		Assert.Equal(1, rows.getNext(KeyMap.Direct.DOWN, 5));
	}

	[Fact]
	public void CustomMapFollowsItsTableAndStaysWhereItHasNoEntry()
	{
		// Keys and targets in the table are strings, and only cell 0's right move is given.
		Hashtable map = new Hashtable { { "0", new Hashtable { { "right", "5" } } } };
		KeyMap custom = new KeyMap(map);
		Assert.Equal(5, custom.getNext(KeyMap.Direct.RIGHT, 0));
		// A direction or cell missing from the table returns the current index.
		Assert.Equal(0, custom.getNext(KeyMap.Direct.LEFT, 0));
		Assert.Equal(3, custom.getNext(KeyMap.Direct.UP, 3));
	}

	class Driver : MonoBehaviour
	{
		public Navigator navigator;
		void Update() { navigator.navigate(); }
	}

	/// <summary>
	/// Builds a one-row menu with one Image and ButtonSwap per item. count and col are equal so
	/// every item sits in a single row, and initDelegates is sized before any hover or confirm
	/// callback is set.
	/// </summary>
	static Navigator menu(string name, int count, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		SingleSelect select = go.AddComponent<SingleSelect>();
		select.list = new ButtonSwap[count];
		for (int i = 0; i < count; i++)
		{
			GameObject b = new GameObject(name + i);
			b.transform.SetParent(go.transform);
			b.AddComponent<UnityEngine.UI.Image>();
			select.list[i] = b.AddComponent<ButtonSwap>();
		}
		Navigator nav = go.AddComponent<Navigator>();
		nav.count = nav.col = count;
		nav.singleSelect = select;
		nav.displayObject = go.transform;
		nav.initDelegates(count);
		return nav;
	}

	[Fact]
	public void NavigatorMovesConfirmsDescendsAndComesBack()
	{
		GameObject root = new GameObject("root");
		// The root starts inactive, so Driver's Update does not run before the wiring is done.
		root.SetActive(false);
		Navigator top = menu("top", 3, root.transform);
		Navigator child = menu("child", 2, root.transform);
		top.isActive = true;
		top.navigators = new Navigator[] { null, child, null };
		child.parentNavigator = top;
		child.isActiveHide = true;
		child.gameObject.SetActive(false);
		// A parent that hides its panel on entry shows it again on return; a hiding child shows its
		// cursor.
		GameObject panel = new GameObject("panel");
		top.displayObject = panel.transform;
		top.isActiveHide = true;
		child.singleSelect.hide = true;
		int hovered = -1, confirmed = -1, exits = 0;
		for (int i = 0; i < 3; i++)
		{
			int j = i;
			top.setNavigatorHover(i, () => hovered = j);
			top.setNavigatorActive(i, () => confirmed = j);
		}
		top.exitAction = () => exits++;
		root.AddComponent<Driver>().navigator = top;
		root.SetActive(true);
		Host.frame();

		Host.press(KeyCode.RightArrow);
		Host.frame();
		Assert.Equal(1, hovered);
		Host.press(KeyCode.Return);
		Host.frame();
		Assert.Equal(1, confirmed);
		// Confirming an item that has a child navigator hands focus down: the parent goes inactive
		// and the child opens at index 0.
		Assert.False(top.isActive);
		Assert.True(child.isActive);
		Assert.True(child.gameObject.activeSelf);
		Assert.Equal(0, child.getSelectIndex());
		Assert.False(panel.activeSelf);
		// Because hide is set, only the selected item's cursor shows.
		Assert.True(child.singleSelect.list[0].gameObject.activeSelf);
		Assert.False(child.singleSelect.list[1].gameObject.activeSelf);

		Host.press(KeyCode.Escape);
		Host.frame();
		Assert.True(top.isActive);
		Assert.False(child.isActive);
		Assert.False(child.gameObject.activeSelf);
		Assert.True(panel.activeSelf);
		// Escape in the child returns focus without calling the parent's exitAction; only a second
		// Escape at the top level does.
		Assert.Equal(0, exits);

		Host.press(KeyCode.Escape);
		Host.frame();
		Assert.Equal(1, exits);
	}
}
