using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

[Collection("Engine")]
public class EngineTests
{
    private static readonly List<string> Calls = new List<string>();

    private class Recorder : MonoBehaviour
    {
        public string label;

        private void Awake() { Calls.Add(label + ".Awake"); }
        private void OnEnable() { Calls.Add(label + ".OnEnable"); }
        private IEnumerator Start()
        {
            Calls.Add(label + ".Start");
            yield return Inner();
            Calls.Add(label + ".after inner");
        }
        private IEnumerator Inner()
        {
            yield return null;
            Calls.Add(label + ".inner");
        }
        private void Update() { Calls.Add(label + ".Update"); }
        private void OnDisable() { Calls.Add(label + ".OnDisable"); }
        private void OnDestroy() { Calls.Add(label + ".OnDestroy"); }
    }

    private class Holder : MonoBehaviour, ISerializationCallbackReceiver
    {
        public Transform child;
        public Transform outside;
        [SerializeField] private UnityEvent onPing = new UnityEvent();
        [SerializeField] private List<int> numbers = new List<int>();
        private int notSerialized = 7;
        public int pings;
        public bool deserialized;

        public UnityEvent OnPing { get { return onPing; } }
        public List<int> Numbers { get { return numbers; } }
        public int NotSerialized { get { return notSerialized; } set { notSerialized = value; } }
        public void Ping() { pings++; }
        public void OnBeforeSerialize() { }
        public void OnAfterDeserialize() { deserialized = true; }
    }

    public EngineTests()
    {
        StandInEngine.Reset();
        Calls.Clear();
    }

    [Fact]
    public void BuildDefersAwakeThenStartPrecedesUpdateAndCoroutinesWaitForNestedOnes()
    {
        StandInEngine.Build(() => new GameObject("A").AddComponent<Recorder>().label = "a");
        Assert.Equal(new[] { "a.Awake", "a.OnEnable" }, Calls);
        StandInEngine.RunFrames(3);
        Assert.Equal(new[] { "a.Awake", "a.OnEnable", "a.Start", "a.Update", "a.Update", "a.inner", "a.after inner", "a.Update" }, Calls);
    }

    [Fact]
    public void InstantiateRemapsInnerReferencesAndRebindsPersistentListeners()
    {
        GameObject other = new GameObject("Other");
        GameObject prefab = new GameObject("Prefab");
        Holder holder = prefab.AddComponent<Holder>();
        holder.child = new GameObject("Child").transform;
        holder.child.SetParent(prefab.transform);
        holder.outside = other.transform;
        holder.OnPing.AddPersistentListener(holder.Ping);
        holder.Numbers.Add(3);
        holder.NotSerialized = 99;

        GameObject copy = (GameObject)Object.Instantiate(prefab, new Vector3(1f, 2f, 3f), Quaternion.identity);
        Holder copied = copy.GetComponent<Holder>();
        copied.OnPing.Invoke();

        Assert.Equal("Prefab(Clone)", copy.name);
        Assert.Same(copy.transform.GetChild(0), copied.child);
        Assert.Same(other.transform, copied.outside);
        Assert.Equal(1, copied.pings);
        Assert.Equal(0, holder.pings);
        Assert.Equal(new[] { 3 }, copied.Numbers);
        Assert.NotSame(holder.Numbers, copied.Numbers);
        Assert.Equal(7, copied.NotSerialized);
        Assert.True(copied.deserialized);
        Assert.Equal(new Vector3(1f, 2f, 3f), copied.child.position);
    }

    [Fact]
    public void DestroyedObjectEqualsNullAtTheEndOfTheFrame()
    {
        GameObject parent = new GameObject("Parent");
        GameObject child = new GameObject("Child");
        child.transform.SetParent(parent.transform);
        child.AddComponent<Recorder>().label = "c";
        Object.Destroy(parent);
        Assert.True(parent != null);
        StandInEngine.RunFrame();
        Assert.True(parent == null);
        Assert.True(child == null);
        Assert.Contains("c.OnDisable", Calls);
        Assert.Equal("c.OnDestroy", Calls[Calls.Count - 1]);
        Assert.Null(StandInEngine.Find("Parent"));
    }

    [Fact]
    public void PlayerPrefsAreKeptInTheirFile()
    {
        PlayerPrefs.SetString("key", "value");
        StandInEngine.Reset();
        Assert.Equal("value", PlayerPrefs.GetString("key"));
        Assert.Contains("value", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
        PlayerPrefs.DeleteAll();
        Assert.Null(PlayerPrefs.GetString("key", null));
    }

    [Fact]
    public void JsonOverwriteFillsSerializedFieldsAndCallsOnAfterDeserialize()
    {
        Holder holder = new GameObject("H").AddComponent<Holder>();
        JsonUtility.FromJsonOverwrite("{\"numbers\":[1,2],\"pings\":4,\"notSerialized\":5}", holder);
        Assert.Equal(new[] { 1, 2 }, holder.Numbers);
        Assert.Equal(4, holder.pings);
        Assert.Equal(7, holder.NotSerialized);
        Assert.True(holder.deserialized);
    }
}
