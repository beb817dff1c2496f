/*
 * Describes one match as a storable record of map, victory rules, timeout and each side's ID,
 * name, AI and bot configuration. The offline constructor fills every field from a Mission by
 * pulling the map, AIs and bot configs from the storage singletons, which must already exist.
 */
using System;
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.String;
using UnityEngine;
using Application = UnityEngine.Application;

namespace GARVINOR.Games.Gladiabots
{
	[System.Serializable]
	public class Match : StorableObject
	{
		[Newtonsoft.Json.JsonProperty()]
		public Map Map;

		[Newtonsoft.Json.JsonProperty()]
		public GladiabotsGame.VictoryCondition VictoryCondition;
		[Newtonsoft.Json.JsonProperty()]
		public long Timeout;


		[Newtonsoft.Json.JsonProperty()]
		public string Player1ID;
		[Newtonsoft.Json.JsonProperty()]
		public string Player2ID;

		[Newtonsoft.Json.JsonProperty()]
		public string Player1Name;
		[Newtonsoft.Json.JsonProperty()]
		public string Player2Name;

		[Newtonsoft.Json.JsonProperty()]
		public AI Player1AI;
		[Newtonsoft.Json.JsonProperty()]
		public AI Player2AI;

		[Newtonsoft.Json.JsonProperty()]
		public BotConfig Player1BotConfig;
		[Newtonsoft.Json.JsonProperty()]
		public BotConfig Player2BotConfig;





		public Match()
		{

		}


		public Match(string matchName) : base(matchName)
		{

		}


		// This is the offline constructor
		public Match(Mission mission, bool canChangeAI = true, bool keepSameAI = false)
		{
			Debug.LogFormat("Creating match mission={0} canChangeAI={1} keepSameAI={2}", mission.Name, canChangeAI, keepSameAI);


			Name = mission.Name;
			// Map is null when no stored map has the mission's MapID.
			Map = MapStorageManager.Instance.GetMap(mission.MapID);

			VictoryCondition = mission.VictoryCondition;
			Timeout = mission.Timeout;

			Player1ID = ApplicationTools.GetPlayerID();
			Player2ID = null;
			Player1Name = "Player";
			Player2Name = "CPU";

			Player1AI = PlayerAIStorageManager.Instance.GetDefaultAI();
			if (!mission.PlayerTutorialAIName.IsNullOrEmpty())
			{
				Debug.LogFormat("Tutorial: Using tutorial AI");

				// When the AI may change, the tutorial storage is emptied and refilled with a
				// fresh copy of the mission's default tutorial AI, so index 0 below is that copy;
				// otherwise the first AI already stored there is used.
				if (canChangeAI)
				{
					Debug.LogFormat("Tutorial: Reseting AI to '{0}'", mission.PlayerTutorialAIName);
					TutorialPlayerAIStorageManager.Instance.DeleteAllObjects(false);

					var defaultPlayerAI = DefaultTutorialPlayerAIStorageManager.Instance.GetObject( mission.PlayerTutorialAIName );
					var tutorialPlayerAI = new AI( defaultPlayerAI.Name );
					tutorialPlayerAI.CopyData(defaultPlayerAI);
					TutorialPlayerAIStorageManager.Instance.AddObject( tutorialPlayerAI, true);
				}


				Player1AI = TutorialPlayerAIStorageManager.Instance.GetObjects()[0];
			}


			if (!mission.CPUAIName.IsNullOrEmpty())
			{
				Player2AI = CPUAIStorageManager.Instance.GetObject( mission.CPUAIName);
			}
			else
			{
				// Without a named CPU AI the first stored CPU AI is used, so that storage needs at
				// least one entry.
				Player2AI = CPUAIStorageManager.Instance.GetObjects()[0];
			}

			Player1BotConfig = GladiabotsGame.Instance.GetBotConfig( mission.PlayerBotConfigName );
			Player2BotConfig = GladiabotsGame.Instance.GetBotConfig( mission.CPUBotConfigName );
		}
	}
}
