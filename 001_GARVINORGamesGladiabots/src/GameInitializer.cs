/*
 * Boot-scene coroutine that prepares the game before loading the game scene. It sets the frame
 * rate, waits frame by frame until both player data managers finish their web pull and the object
 * pool is ready, and only then reads the launch count. On a first launch it replaces the player's
 * blueprints and AIs with default copies. It then bumps the launch count, records the version and
 * device info as stats, marks itself initialized and loads the game scene, which
 * GameInitializerAssertor checks.
 */
namespace GARVINOR.Games.Gladiabots
{
	using System.Collections;

	using GARVINOR.Plugins.Application;
	using GARVINOR.Plugins.DataStorage;
	using GARVINOR.Plugins.Pooling;
	using GARVINOR.Plugins.Transform;

	using UnityEngine;
	using UnityEngine.CrashLog;
	using UnityEngine.SceneManagement;

	public class GameInitializer : AdvancedMonoBehaviour
	{
		#region Singleton stuff
		public GameInitializer()
		{
			// The constructor sets the static instance, so the most recently constructed
			// initializer is the one others see.
			GameInitializer.Instance = this;
		}
		public static GameInitializer Instance { get; private set; }
		#endregion Singleton stuff

		[SerializeField]
		private int	defaultTargetFrameRate;
		
		[SerializeField]
		private int	modileTargetFrameRate;

		[SerializeField]
		private string	gameSceneName	= "Game";

		public bool	IsInitialized	{ get; private set; }

        /// <summary>
        /// Unity runs an IEnumerator Start as a coroutine, and each yield return null below waits
        /// one frame.
        /// </summary>
        private IEnumerator Start()
		{
            // Crash Reporting
            CrashReporting.Init("YOUR_CRASH_REPORTING_PROJECT_ID", "0.1", SystemInfo.deviceUniqueIdentifier);
            Debug.LogFormat( "SystemInfo.deviceUniqueIdentifier={0}", SystemInfo.deviceUniqueIdentifier);
		
			Debug.Log("Setting target frame rate");
			Application.targetFrameRate = ApplicationTools.IsMobilePlatform(true) ? this.modileTargetFrameRate : this.defaultTargetFrameRate;

			Debug.Log("Syncing player data from the web");
			PlayerAIStorageManager.Instance.AssertObjectsAreLoaded();
			GladiabotsPlayerStatManager.Instance.AssertObjectsAreLoaded();
			// Both pulls must be complete before the launch count is read, since that stat decides
			// whether player data is overwritten.
			while (!PlayerAIStorageManager.Instance.IsPlayerDataPullRequestComplete || !GladiabotsPlayerStatManager.Instance.IsPlayerDataPullRequestComplete)
			{
				yield return null;
			}
			Debug.Log("Player data synched");

			while (!GameObjectPoolManager.Instance.IsInitialized)
			{
				yield return null;
			}
			Debug.Log("Game Object pool manager initialized");
			
			// A missing stat yields the default 0, so a fresh install reads 0 and takes the
			// first-launch branch.
			var launchCount = GladiabotsPlayerStatManager.Instance.GetStatInt(GladiabotsPlayerStatManager.GameLaunchCount, 0);
			// Clean up player data only on first launch.
			// This needs to be done after the initilizations of the player data managers, because they
			// sync themselves from the web either initially or on successive loads.
			if ( launchCount < 1)
			{
				Debug.Log("Initializing player data");
				// Overwrite player's blueprint and AI storages with default ones
				PlayerBlueprintStorageManager.Instance.DeleteAllObjects(false);
				// Delete first, then copy, so the player storage ends up holding only the
				// defaults.
				DefaultPlayerBlueprintStorageManager.Instance.CopyObjectsTo(PlayerBlueprintStorageManager.Instance);
				PlayerAIStorageManager.Instance.DeleteAllObjects(false);
				DefaultPlayerAIStorageManager.Instance.CopyObjectsTo(PlayerAIStorageManager.Instance);
			}

			// Increment game launch count
			GladiabotsPlayerStatManager.Instance.IncrementStat(GladiabotsPlayerStatManager.GameLaunchCount, 1);
			// Rewritten on every launch, so the stat always holds the version that ran last.
			GladiabotsPlayerStatManager.Instance.SetStat(GladiabotsPlayerStatManager.GameVersion, GladiabotsGame.Version);

			// Record current device info
			GladiabotsPlayerStatManager.Instance.SetStat(GladiabotsPlayerStatManager.DeviceModel, SystemInfo.deviceModel);
			// For example, 1920 by 1080 at 60 Hz in full screen is stored as "1920x1080@60fps
			// (Fullscreen)".
			GladiabotsPlayerStatManager.Instance.SetStat(GladiabotsPlayerStatManager.DeviceResolution, string.Format("{0}x{1}@{2}fps ({3})", Screen.currentResolution.width, Screen.currentResolution.height, Screen.currentResolution.refreshRate, Screen.fullScreen ? "Fullscreen" : "Windowed"));
			GladiabotsPlayerStatManager.Instance.SetStat(GladiabotsPlayerStatManager.DeviceOS, SystemInfo.operatingSystem);

			Debug.Log("Initialization complete, load game scene...");
			// This is set before the scene load starts, so GameInitializerAssertor in the game
			// scene sees a finished initializer.
			this.IsInitialized = true;

			SceneManager.LoadSceneAsync(this.gameSceneName);
		}
	}
}
