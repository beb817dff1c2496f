// Rules of the engine stand-in's UI input that the jobs rest on.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Engine")]
public class EngineUITests
{
    private static GameObject UIObject(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        return go;
    }

    [Fact]
    public void ClickOnChildReachesButtonAboveOnlyWhenInteractable()
    {
        StandInEngine.Reset();
        Button button = null;
        StandInEngine.Build(() =>
        {
            Transform canvas = UIObject("Canvas", null).transform;
            button = UIObject("OkButton", canvas).AddComponent<Button>();
            UIObject("Label", button.transform).AddComponent<Text>().text = "OK";
        });
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);

        Assert.True(StandInEngine.Click("Canvas/OkButton/Label"));
        button.interactable = false;
        Assert.True(StandInEngine.Click("Canvas/OkButton/Label"));

        Assert.Equal(1, clicks);
        Assert.False(StandInEngine.Click("Canvas/Missing"));
        Assert.Equal("Canvas/OkButton [Button, not interactable] \"OK\"\n", StandInEngine.Show());
    }

    [Fact]
    public void ToggleGroupKeepsExactlyOneToggleOn()
    {
        StandInEngine.Reset();
        Toggle a = null;
        Toggle b = null;
        StandInEngine.Build(() =>
        {
            GameObject list = UIObject("List", null);
            ToggleGroup group = list.AddComponent<ToggleGroup>();
            a = UIObject("A", list.transform).AddComponent<Toggle>();
            b = UIObject("B", list.transform).AddComponent<Toggle>();
            a.isOn = true;
            a.group = group;
            b.group = group;
        });

        StandInEngine.Click("List/B");
        Assert.False(a.isOn);
        Assert.True(b.isOn);

        StandInEngine.Click("List/B");
        Assert.True(b.isOn);
        Assert.Contains("List/B [Toggle on]", StandInEngine.Show());
    }
}
