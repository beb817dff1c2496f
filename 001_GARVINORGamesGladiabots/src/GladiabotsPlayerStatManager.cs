/*
 * Singleton player stat manager that only adds the game's stat key names to the inherited stat
 * storage. Plain constants are used as keys as they stand. The ones marked as formats need
 * string.Format to give a separate key for each value. GameInitializer reads the launch count and
 * writes the version, device and launch stats through these keys.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.Persistence;
	
	public class GladiabotsPlayerStatManager : PlayerStatManager
	{
		#region Singleton stuff
		public GladiabotsPlayerStatManager()
		{
			// The constructor sets the static instance, so the most recently constructed manager
			// is the one returned.
			GladiabotsPlayerStatManager.Instance = this;
		}
		public static GladiabotsPlayerStatManager Instance { get; private set; }
		#endregion Singleton stuff

		// Game stat names
		public const string	GameVersion		= "GameVersion";
		public const string	DeviceModel		= "DeviceModel";
		public const string	DeviceResolution	= "DeviceResolution";
		public const string	DeviceOS		= "DeviceOS";
		/// <summary>
		/// GameInitializer reads this with a default of 0; any value below 1 triggers the
		/// first-launch reset of player data.
		/// </summary>
		public const string	GameLaunchCount		= "GameLaunchCount";

		// Game stat name formats
		public const string	MissionVictoryCount 	= "#{0}MissionVictoryCount";
		public const string	MissionDefeatCount 	= "#{0}MissionDefeatCount";
		public const string	MissionLaunchCount 	= "#{0}MissionLaunchCount";

		public const string	TotalMissionLaunchCount 	= "TotalMissionLaunchCount";

		public const string	AdsDisplayCount 	= "AdsDisplayCount";
		public const string	PreviousAdsDisplayTotalMissionLaunchCount 	= "PreviousAdsDisplayTotalMissionLaunchCount";

		// Tutorial related stat names
		public const string TutorialPanelCompleteWatchCount    = "TutorialPanelCompleteWatchCount";
		public const string TutorialNotCompleteMessageDisplayCount = "TutorialNotCompleteMessageDisplayCount";
		public const string DeployPhaseMessageWatchCount = "DeployPhaseMessageWatchCount";
		public const string AIDebuggerMessageWatchCount = "AIDebuggerMessageWatchCount";
	}
}
