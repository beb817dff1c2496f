using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.UI;
using UnityEngine;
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
