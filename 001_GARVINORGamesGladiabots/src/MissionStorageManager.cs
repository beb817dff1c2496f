/*
 * Shared base for mission storages, answering queries over missions in their stored order: lookup
 * by ID, whether the last one is complete and which is the first not yet won.
 */
using GARVINOR.Plugins.DataStorage;

namespace GARVINOR.Games.Gladiabots
{
	public abstract class MissionStorageManager : ScriptableObjectFieldDataStorageManager<Mission>
	{
		protected MissionStorageManager()
		{

		}

		public Mission GetMission(int missionID)
		{
			var missions = GetObjects();
			for (int i = 0; i < missions.Count; i++)
			{
				var mission = missions[i];
				if (mission.ID == missionID)
				{
					return mission;
				}
			}

			return null;
		}

		/// <summary>
		/// Judges by the last mission alone and needs at least one stored mission.
		/// </summary>
		public bool AreAllMissionsComplete()
		{
			var missions = GetObjects();
			return missions[missions.Count - 1].IsComplete();
		}

		public Mission GetFirstNotCompleteMission()
		{
			var missions = GetObjects();
			for (int i = 0; i < missions.Count; i++)
			{
				var m = missions[i];
				if (!m.IsComplete())
				{
					return m;
				}
			}

			return null;
		}
	}
}
