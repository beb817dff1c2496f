using System;
using System.Collections.Generic;
using System.Reflection;
using GARVINOR.Plugins.Persistence;
using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class PluginUITests
{
	TextInputPanel panel;
	Text invalidLabel;
	Button okButton;
	InputField input;

	public PluginUITests()
	{
		StandInEngine.Reset();
	}

	static void Set(object o, string field, object value)
	{
		Type t = o.GetType();
		while (t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance) == null) t = t.BaseType;
		t.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(T));
		go.transform.SetParent(parent.transform);
		return go.GetComponent<T>();
	}

	// The hidden name panel, as the scene holds it: its fields set, the field and OK button joined to it.
	void BuildPanel()
	{
		StandInEngine.Build(() =>
		{
			new GameObject("Stats").AddComponent<PlayerStatManager>();
			GameObject go = new GameObject("Panel", typeof(RectTransform));
			panel = go.AddComponent<TextInputPanel>();
			Set(panel, "useOverlay", false);
			Set(panel, "titleLabel", Child<Text>(go, "Title"));
			Set(panel, "placeholderLabel", Child<Text>(go, "Placeholder"));
			Set(panel, "inputLabel", Child<Text>(go, "InputText"));
			Set(panel, "invalidInputLabel", invalidLabel = Child<Text>(go, "Invalid"));
			Set(panel, "inputField", input = Child<InputField>(go, "Input"));
			Set(panel, "okButton", okButton = Child<Button>(go, "OK"));
			input.onValueChanged.AddListener(_ => panel.OnInputChanged());
			okButton.onClick.AddListener(panel.OnOKButtonClick);
			go.SetActive(false);
		});
	}

	[Fact]
	public void TextInputPanelRefusesEmptyShortLongAndForbiddenNames()
	{
		BuildPanel();
		panel.ShowFor("NEW AI", "Name", "", 3, 10, new List<string> { "Taken" }, "Name already used", null);
		Assert.True(panel.IsShown());
		Assert.False(okButton.interactable);
		Assert.Equal("", invalidLabel.text);
		StandInEngine.Type("Panel/Input", "ab");
		Assert.Equal("Input is too short! (3 chars min)", invalidLabel.text);
		StandInEngine.Type("Panel/Input", "abcdefghijk");
		Assert.Equal("Input is too long! (10 chars max)", invalidLabel.text);
		StandInEngine.Type("Panel/Input", "Taken");
		Assert.Equal("Name already used", invalidLabel.text);
		Assert.False(okButton.interactable);
	}

	[Fact]
	public void TextInputPanelStripsQuotesAndHandsTheNameToOK()
	{
		BuildPanel();
		string given = null;
		panel.ShowFor("NEW AI", "Name", "My'AI", 3, 10, null, "", name => given = name);
		Assert.Equal("MyAI", input.text);
		StandInEngine.Type("Panel/Input", "\"Best\" bot");
		Assert.True(okButton.interactable);
		Assert.True(StandInEngine.Click("Panel/OK"));
		Assert.Equal("Best bot", given);
		Assert.False(panel.IsShown());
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
		Assert.True(GameObjectPoolManager.Instance.IsInitialized);
		GameObject first = pool.Instantiate(prefab, Vector3.zero, Quaternion.identity, list, true);
		pool.Recycle(first);
		Assert.False(first.activeSelf);
		Assert.Equal(0, list.childCount);
		GameObject again = pool.Instantiate(prefab, Vector3.zero, Quaternion.identity, list, true);
		Assert.Same(first, again);
		Assert.True(again.activeSelf);
		Assert.Same(list, again.transform.parent);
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
		rt.Show(false);
		Assert.True(rt.IsShown(RectTransformHidingMethod.Auto));
		Assert.True(layout.ignoreLayout);
		rt.SetVisibility(true);
		Assert.False(layout.ignoreLayout);
	}
}
