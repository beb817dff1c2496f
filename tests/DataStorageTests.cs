using System;
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.Persistence;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[Serializable]
public class DataTestItem : StorableObject
{
	[JsonProperty] public int Value;
	public DataTestItem() { }
	public DataTestItem(string name, int value) : base(name) { Value = value; }
	public override void CopyData(StorableObject original) { base.CopyData(original); Value = ((DataTestItem)original).Value; }
}

public class DataTestItemManager : PlayerPrefsDataStorageManager<DataTestItem>
{
	public string Key { set { storagePlayerPrefKey = value; } }
}

[Collection("Engine")]
public class DataStorageTests
{
	public DataStorageTests()
	{
		StandInEngine.Reset();
		PlayerPrefs.DeleteAll();
	}

	static T Make<T>(Action<T> setUp = null) where T : MonoBehaviour
	{
		T manager = null;
		StandInEngine.Build(() => { manager = new GameObject(typeof(T).Name).AddComponent<T>(); setUp?.Invoke(manager); });
		return manager;
	}

	static DataTestItemManager MakeItems(string key = "Items") => Make<DataTestItemManager>(m => m.Key = key);

	[Fact]
	public void SavedObjectsLoadBackFromPlayerPrefs()
	{
		DataTestItemManager manager = MakeItems();
		manager.AddObject(new DataTestItem("a", 1));
		manager.AddObject(new DataTestItem("b", 2));

		DataTestItemManager reloaded = MakeItems();
		Assert.Equal(new[] { "a", "b" }, reloaded.GetObjects().ConvertAll(o => o.Name));
		Assert.Equal(2, reloaded.GetObject("b").Value);
	}

	[Fact]
	public void DuplicateDeleteAndCopyAreSaved()
	{
		DataTestItemManager manager = MakeItems();
		manager.AddObject(new DataTestItem("a", 7));
		DataTestItem copy = manager.GetObject("a").Duplicate("a Copy") as DataTestItem;
		Assert.Equal(7, copy.Value);
		manager.GetObject("a").Delete();
		manager.CopyObjectsTo(MakeItems("Other"));

		Assert.Equal(new[] { "a Copy" }, MakeItems().GetObjects().ConvertAll(o => o.Name));
		DataTestItem copied = MakeItems("Other").GetObject("a Copy");
		Assert.Equal(7, copied.Value);
		Assert.NotSame(copy, copied);
	}

	[Fact]
	public void NameLoadedTwiceIsKeptOnce()
	{
		PlayerPrefs.SetString("Items_0", "[{\"Name\":\"a\",\"Value\":1},{\"Name\":\"a\",\"Value\":2}]");
		DataTestItemManager manager = MakeItems();
		Assert.Equal(1, manager.GetObjectsCount());
		Assert.Equal(1, manager.GetObject("a").Value);
	}

	[Fact]
	public void PlayerStatsCountSetAndAssert()
	{
		PlayerStatManager stats = Make<PlayerStatManager>();
		stats.AssertObjectsAreLoaded();
		Assert.True(stats.IsPlayerDataPullRequestComplete); // no server set: no request

		Assert.Equal(5, stats.GetStatInt("Launches", 5));
		stats.IncrementStat("Launches", 1);
		stats.IncrementStat("Launches", 2);
		stats.SetStat("Level", 4);
		stats.SetStat("Version", "1.0");
		Assert.False(stats.AssertStatAlreadySet("Seen", 1));
		Assert.True(stats.AssertStatAlreadySet("Seen", 2));

		PlayerStatManager reloaded = Make<PlayerStatManager>();
		Assert.Equal(3, reloaded.GetStatInt("Launches"));
		Assert.Equal(4, reloaded.GetStatInt("Level"));
		Assert.Equal("1.0", reloaded.GetObject("Version").Value);
		Assert.Equal(1, reloaded.GetStatInt("Seen"));
	}
}
