/*
 * Mission storage for offline games, exposed as a singleton set by the most recent constructor
 * call.
 */
using GARVINOR.Plugins.DataStorage;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
	public class OfflineGameMissionStorageManager : MissionStorageManager
	{
		public static OfflineGameMissionStorageManager Instance { get; private set; }

		public OfflineGameMissionStorageManager()
		{
			Instance = this;
		}

	}
}
