/*
 * Mission storage manager exposing its most recently constructed instance through Instance.
 */
using GARVINOR.Plugins.DataStorage;

namespace GARVINOR.Games.Gladiabots
{
	public class TutorialMissionStorageManager : MissionStorageManager
	{
		public static TutorialMissionStorageManager Instance { get; private set; }

		public TutorialMissionStorageManager()
		{
			Instance = this;
		}
	}
}
