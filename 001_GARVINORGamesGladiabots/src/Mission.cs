/*
 * Describes one mission as a storable record of its map, victory rules, AI and bot config names
 * and presentation flags, and tracks the player's progress on it through per-mission stat counters
 * keyed by ID. OnLaunch and OnGameOver bump those counters and send analytics events; IsComplete,
 * IsUnlocked and GetNextMission read the counters and the mission's position inside its storage
 * manager, so unlocking depends on that order.
 */
using GARVINOR.Plugins.Analytics;
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.DataStorage;
using System.Collections.Generic;

namespace GARVINOR.Games.Gladiabots
{
	[System.Serializable]
	public class Mission : StorableObject
	{
		[Newtonsoft.Json.JsonProperty()]
		public int ID;

		[Newtonsoft.Json.JsonProperty()]
		public int MapID;

		[Newtonsoft.Json.JsonProperty()]
		public GladiabotsGame.VictoryCondition VictoryCondition;

		[Newtonsoft.Json.JsonProperty()]
		public long Timeout;

		[Newtonsoft.Json.JsonProperty()]
		public string PlayerTutorialAIName;

		[Newtonsoft.Json.JsonProperty]
		public bool SetPlayerAIOnFirstLaunch;

		[Newtonsoft.Json.JsonProperty()]
		public string CPUAIName;

		[Newtonsoft.Json.JsonProperty()]
		public string PlayerBotConfigName;

		[Newtonsoft.Json.JsonProperty()]
		public string CPUBotConfigName;

		[Newtonsoft.Json.JsonProperty]
		public string IntroductionOverride;

		[Newtonsoft.Json.JsonProperty]
		public bool IsTutorial;

		[Newtonsoft.Json.JsonProperty]
		public bool HidePlayerBotAINames;

		[Newtonsoft.Json.JsonProperty]
		public bool UseTutorialBGM;


		public Mission()
		{

		}

		public Mission(string missionName) : base(missionName)
		{
			
		}


		/// <summary>
		/// Copies every mission field but ID, so the copy keeps its own ID and therefore its own
		/// stat counters.
		/// </summary>
		public override void CopyData(StorableObject originalObject)
		{
			base.CopyData(originalObject);

			var mission = (Mission)originalObject;
			MapID = mission.MapID;
			VictoryCondition = mission.VictoryCondition;
			PlayerTutorialAIName = mission.PlayerTutorialAIName;
			CPUAIName = mission.CPUAIName;
			PlayerBotConfigName = mission.PlayerBotConfigName;
			CPUBotConfigName = mission.CPUBotConfigName;
			Timeout = mission.Timeout;
			IntroductionOverride = mission.IntroductionOverride;
			SetPlayerAIOnFirstLaunch = mission.SetPlayerAIOnFirstLaunch;
			IsTutorial = mission.IsTutorial;
			HidePlayerBotAINames = mission.HidePlayerBotAINames;
			UseTutorialBGM = mission.UseTutorialBGM;
		}


		/// <summary>
		/// Each key fills the ID into a format string from the stat manager, so missions with equal
		/// IDs share counters.
		/// </summary>
		private string GetLaunchCountStatKey()
		{
			return string.Format(GladiabotsPlayerStatManager.MissionLaunchCount, ID);
		}

		public string GetVictoryCountStatKey()
		{
			return string.Format(GladiabotsPlayerStatManager.MissionVictoryCount, ID);
		}

		string GetDefeatCountStatKey()
		{
			return string.Format(GladiabotsPlayerStatManager.MissionDefeatCount, ID);
		}

		public int GetLaunchCount()
		{
			return GladiabotsPlayerStatManager.Instance.GetStatInt(GetLaunchCountStatKey(), 0);
		}

		public void OnLaunch()
		{
			GladiabotsPlayerStatManager.Instance.IncrementStat(GetLaunchCountStatKey(), 1);
			// global launch
			GladiabotsPlayerStatManager.Instance.IncrementStat(GladiabotsPlayerStatManager.TotalMissionLaunchCount, 1);

			AnalyticsManager.Instance.CustomEvent("MissionLaunch", new Dictionary<string, object>{ {"ID", ID } });
		}

		/// <summary>
		/// A win adds to the victory count and a loss to the defeat count; the analytics event
		/// carries time and both scores either way.
		/// </summary>
		public void OnGameOver(bool victory, long time, int playerScore, int cpuScore )
		{
			if (victory)
			{
				GladiabotsPlayerStatManager.Instance.IncrementStat(GetVictoryCountStatKey(), 1);
			}
			else
			{
				GladiabotsPlayerStatManager.Instance.IncrementStat(GetDefeatCountStatKey(), 1);
			}

			AnalyticsManager.Instance.CustomEvent(victory ? "MissionSuccess" : "MissionFailure", new Dictionary<string, object>{ {"ID", ID }, {"Time", time }, {"PlayerScore", playerScore}, {"CPUScore", cpuScore } });
		}

		/// <summary>
		/// Adds to the defeat count only, with no analytics event.
		/// </summary>
		public void OnDefeat()
		{
			GladiabotsPlayerStatManager.Instance.IncrementStat(GetDefeatCountStatKey(), 1);
		}

		public bool IsComplete()
		{
			return GladiabotsPlayerStatManager.Instance.GetStatInt(GetVictoryCountStatKey(), 0) > 0;
		}

		public bool HasAlreadyBeenLaunched()
		{
			return GladiabotsPlayerStatManager.Instance.GetStatInt(GetLaunchCountStatKey(), 0) > 0;
		}

		/// <summary>
		/// Completed missions and missions from the test storage are always open; otherwise a
		/// mission is open when it is first in its storage or the mission just before it is
		/// complete, for example the fourth opens once the third is won. A mission whose ID is not
		/// found leaves index at 0 and counts as first.
		/// </summary>
		public bool IsUnlocked()
		{
			if (IsComplete())
			{
				return true;
			}
			if (StorageManager is TestMissionStorageManager)
			{
				return true;
			}

			var missions = StorageManager.GetObjects_Generic() as List<Mission>;
			int index = 0;
			for (int i = 0; i < missions.Count; i++)
			{
				var m = missions[i];
				if (m.ID == ID)
				{
					index = i;
					break;
				}
			}

			// first mission
			if (index == 0)
			{
				return true;
			}

			// the previous mission complete
			return missions[index-1].IsComplete();
		}

		public Mission GetNextMission()
		{
			var missions = StorageManager.GetObjects_Generic() as List<Mission>;

			// IndexOf compares list entries with this instance; null is returned after the last
			// mission.
			int index = missions.IndexOf(this);
			if (index + 1 < missions.Count)
			{
				return missions[index+1];
			}

			return null;
		}

		public bool IsTutorialMission()
		{
			return IsTutorial;
		}

		public Map GetMap()
		{
			return MapStorageManager.Instance.GetMap(MapID);
		}
	}
}
