/*
 * Tests plugin components one at a time on an engine reset by the constructor, with no game
 * started: the object pool, hiding of rect transforms, the drop-down, long touches and
 * AdvancedText. Each test builds its objects by hand inside StandInEngine.Build. Where a component
 * acts on later frames, the test runs them through StandInEngine.RunFrame or RunSeconds. Pointer
 * input comes from StandInEngine.Hover and from direct calls on the handlers.
 */
using System.Linq;
using GARVINOR.Games.Gladiabots;
using GARVINOR.Plugins.Localization;
using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class PluginUITests
{
	public PluginUITests()
	{
		StandInEngine.Reset();
	}

	[Fact]
	public void PoolHandsARecycledObjectOutAgain()
	{
		GameObjectPoolManager pool = null;
		GameObject prefab = null;
		Transform list = null;
		StandInEngine.Build(() =>
		{
			pool = new GameObject("Pool").AddComponent<GameObjectPoolManager>();
			prefab = new GameObject("Element", typeof(RectTransform));
			list = new GameObject("List", typeof(RectTransform)).transform;
		});
		// A recycled object is deactivated and taken out of its parent. The next Instantiate of
		// the same prefab hands it back, active and under the parent given then.
		GameObject first = pool.Instantiate(prefab, Vector3.zero, Quaternion.identity, list, true);
		pool.Recycle(first);
		Assert.False(first.activeSelf);
		Assert.Equal(0, list.childCount);
		GameObject again = pool.Instantiate(prefab, Vector3.zero, Quaternion.identity, list, true);
		Assert.Same(first, again);
		Assert.True(again.activeSelf);
		Assert.Same(list, again.transform.parent);
		// With the only recycled object back in use, the pool makes a new one.
		Assert.NotSame(again, pool.Instantiate(prefab, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void HideAndShowRectTransformSetIgnoreLayoutWhenAsked()
	{
		RectTransform rt = null;
		StandInEngine.Build(() => rt = new GameObject("Tooltip", typeof(RectTransform), typeof(LayoutElement)).GetComponent<RectTransform>());
		LayoutElement layout = rt.GetComponent<LayoutElement>();
		rt.Hide();
		Assert.False(rt.IsShown());
		Assert.False(rt.IsShownInHierarchy());
		Assert.True(layout.ignoreLayout);
		// Show(false) makes it shown again yet leaves ignoreLayout as Hide set it. Here only
		// SetVisibility(true) clears it.
		rt.Show(false);
		Assert.True(rt.IsShown(RectTransformHidingMethod.Auto));
		Assert.True(layout.ignoreLayout);
		rt.SetVisibility(true);
		Assert.False(layout.ignoreLayout);
	}

	[Fact]
	public void DropDownInitializedAgainShowsOnlyTheNewOptions()
	{
		DropDown dropDown = null;
		RectTransform table = null;
		StandInEngine.Build(() =>
		{
			GameObject option = SceneKit.Node("Option");
			SceneKit.Add<DropDownOption>(option, "text", option.AddComponent<Text>());
			GameObject root = SceneKit.Node("DropDown");
			GameObject list = SceneKit.Node("List", root.transform);
			table = SceneKit.Node("Table", list.transform).GetComponent<RectTransform>();
			dropDown = SceneKit.Add<DropDown>(root, "selectedText", SceneKit.Node("Selected", root.transform).AddComponent<Text>(), "listRT", list.transform,
				"optionPfb", option, "optionsTableRT", table, "arrowIconRT", SceneKit.Node("Arrow", root.transform).transform, "parentRT", root.transform);
		});
		dropDown.InitForStrings(new[] { "A", "B", "C" });
		// The second call, with index 1, replaces the three options with two and selects E.
		dropDown.InitForStrings(new[] { "D", "E" }, 1);
		StandInEngine.RunFrame();
		// The search includes inactive children, so the old options are gone from the table, not
		// merely hidden. A frame passes first so removals made at the frame's end have happened.
		Assert.Equal(new[] { "D", "E" }, table.GetComponentsInChildren<Text>(true).Select(t => t.text));
		Assert.Equal("E", dropDown.transform.Find("Selected").GetComponent<Text>().text);
	}

	[Fact]
	public void LongTouchMovedAfterItFiredIsNoShortTouch()
	{
		LongTouch touch = null;
		StandInEngine.Build(() =>
		{
			GameObject icon = SceneKit.Node("LongTouchIcon");
			icon.AddComponent<Image>().fillAmount = 0f;
			icon.AddComponent<LongTouchIcon>();
			touch = SceneKit.Node("Node").AddComponent<LongTouch>();
			SceneKit.Node("Beside").transform.position = new Vector3(30f, 0f, 0f);
		});
		string fired = "";
		touch.OnShortTouch += () => fired += "short ";
		touch.OnLongTouch += () => fired += "long ";
		touch.OnLongTouchAndUp += () => fired += "up ";
		// The press starts over Node. After a second held, the long touch fires; then the pointer
		// moves to Beside, 30 units off, before it is released.
		StandInEngine.Hover("Node");
		PointerEventData data = new PointerEventData(EventSystem.current) { position = Input.mousePosition };
		touch.OnPointerDown(data);
		StandInEngine.RunSeconds(1f);
		StandInEngine.Hover("Beside");
		touch.OnPointerUp(data);
		// The release after the move gives up, and no short touch follows the long one.
		Assert.Equal("long up ", fired);
	}

	[Fact]
	public void AdvancedTextLocalizesOnStartOnlyWhenAsked()
	{
		Text label = null;
		StandInEngine.Build(() =>
		{
			new GameObject("Localization").AddComponent<LocalizationManager>();
			label = SceneKit.Node("Label").AddComponent<Text>();
			label.text = "Play";
			SceneKit.Add<AdvancedText>(label.gameObject, "localizeOnStart", false, "forceUpperCase", true);
		});
		// The first frame leaves Play untouched, neither localized nor upper-cased. Text set
		// afterwards is upper-cased on the next frame.
		StandInEngine.RunFrame();
		Assert.Equal("Play", label.text);
		label.text = "Quit";
		StandInEngine.RunFrame();
		Assert.Equal("QUIT", label.text);
	}
}
