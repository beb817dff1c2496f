/*
 * Mission storage exposed as a singleton; Mission.IsUnlocked treats every mission stored here as
 * unlocked.
 */
using GARVINOR.Plugins.DataStorage;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
	public class TestMissionStorageManager : MissionStorageManager
	{
		public static TestMissionStorageManager Instance { get; private set; }

		public TestMissionStorageManager()
		{
			Instance = this;
		}

	}
}
