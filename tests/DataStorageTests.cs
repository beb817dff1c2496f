/*
 * Checks the save rules of the player storage managers across a relaunch: a duplicated AI keeps
 * its nodes after its source is deleted, and of two saved blueprints with one name only the first
 * is loaded. Each test starts on an empty device with the game already started.
 */
using GARVINOR.Games.Gladiabots;
using UnityEngine;
using Xunit;

// The storage rules the game's own managers rest on, after the start.
[Collection("Engine")]
public class DataStorageTests
{
	public DataStorageTests()
	{
		StartTests.Fresh();
		Program.Start();
	}

	[Fact]
	public void DuplicateAndDeleteAreSaved()
	{
		AI fighter = PlayerAIStorageManager.Instance.GetObject("Fighter");
		AI copy = (AI)fighter.Duplicate("Fighter Copy");
		Assert.Equal(fighter.Nodes.Count, copy.Nodes.Count);
		fighter.Delete();

		// Launch starts the game again on the same PlayerPrefs, so what follows reads only what
		// was saved.
		StartTests.Launch();
		Assert.Null(PlayerAIStorageManager.Instance.GetObject("Fighter", false));
		Assert.Equal(copy.Nodes.Count, PlayerAIStorageManager.Instance.GetObject("Fighter Copy").Nodes.Count);
	}

	[Fact]
	public void NameLoadedTwiceIsKeptOnce()
	{
		PlayerPrefs.SetString("PlayerBlueprints_0", "[{\"Name\":\"a\",\"weaponModule\":\"Shotgun\"},{\"Name\":\"a\",\"weaponModule\":\"Railgun\"}]");
		StartTests.Launch();
		Assert.Equal(1, PlayerBlueprintStorageManager.Instance.GetObjectsCount());
		Assert.Equal(WeaponModule.Shotgun, PlayerBlueprintStorageManager.Instance.GetObject("a").weaponModule);
	}
}
