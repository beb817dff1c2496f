/*
 * Console commands, as static handlers that the static constructor registers once before the type
 * is first used. A static admin flag, switched by the Admin command with a password, gates every
 * command that changes debug mode, missions or player data. Quit and the quality commands need no
 * admin rights. The instance constructor publishes Instance, which is needed only to run the
 * player-data reset coroutine.
 */
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using GARVINOR.Plugins.Transform;
using GARVINOR.Plugins.Persistence;
using System.Collections.Generic;
using System.Collections;
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.DataStorage;

namespace GARVINOR.Games.Gladiabots
{
    public class DebugConsoleCommands : AdvancedMonoBehaviour
    {
        #region PROPERTIES

        /// <summary>
        /// Static handlers cannot start coroutines themselves, so ResetPlayerData runs its
        /// coroutine on this instance; a live instance must therefore exist.
        /// </summary>
        public static DebugConsoleCommands Instance { get; private set; }

        #endregion

        #region FIELDS

        /// <summary>
        /// Starts false and is shared by all handlers for the lifetime of the application.
        /// </summary>
        private static bool adminMode;

        #endregion

        #region INIT

        public DebugConsoleCommands()
        {
            DebugConsoleCommands.Instance = this;    
        }
        static DebugConsoleCommands()
        {
            CommandHandlers.RegisterCommandHandlers(typeof(DebugConsoleCommands));
        }
        #endregion

        #region COMMAND HANDLERS

        [CommandHandler(Name = "Quit", Description = "Quits application.")]
        private static void Quit()
        {
            ApplicationTools.Quit();
        }

        [CommandHandler(Name = "GetQuality", Description = "Prints current quality level.")]
        private static void GetQuality()
        {
            
            int qualityLevel = QualitySettings.GetQualityLevel();
            // QualitySettings.names is indexed by quality level, so the current level also selects
            // its name.
            string qualityName = QualitySettings.names[qualityLevel];
            Debug.LogFormat("Current quality level: {0} (#{1})", qualityName, qualityLevel);
        }

        [CommandHandler(Name = "IncreaseQuality", Description = "Increases quality level.")]
        private static void IncreaseQuality()
        {
            
            int previousQualityLevel = QualitySettings.GetQualityLevel();
            string previousQualityName = QualitySettings.names[previousQualityLevel];
            // The highest valid level is Length - 1. With six levels, that is level 5, where this
            // command refuses.
            if (previousQualityLevel >= QualitySettings.names.Length - 1)
            {
                Debug.LogErrorFormat("Already at max quality level: {0} (#{1})", previousQualityName, previousQualityLevel);
                return;
            }
            Debug.LogFormat("Previous quality level: {0} (#{1})", previousQualityName, previousQualityLevel);

            int newQualityLevel = previousQualityLevel + 1;
            // Passing true also applies the expensive setting changes that come with the new
            // level.
            QualitySettings.SetQualityLevel(newQualityLevel, true);
            string newQualityName = QualitySettings.names[newQualityLevel];
            Debug.LogFormat("New quality level: {0} (#{1})", newQualityName, newQualityLevel);
        }

        [CommandHandler(Name = "DecreaseQuality", Description = "Decreases quality level.")]
        private static void DecreaseQuality()
        {
            
            int previousQualityLevel = QualitySettings.GetQualityLevel();
            string previousQualityName = QualitySettings.names[previousQualityLevel];
            // Level 0 is the lowest, so the command refuses there.
            if (previousQualityLevel <= 0)
            {
                Debug.LogErrorFormat("Already at min quality level: {0} (#{1})", previousQualityName, previousQualityLevel);
                return;
            }
            Debug.LogFormat("Previous quality level: {0} (#{1})", previousQualityName, previousQualityLevel);

            int newQualityLevel = previousQualityLevel - 1;
            QualitySettings.SetQualityLevel(newQualityLevel, true);
            string newQualityName = QualitySettings.names[newQualityLevel];
            Debug.LogFormat("New quality level: {0} (#{1})", newQualityName, newQualityLevel);
        }

        [CommandHandler(Name = "Admin", Description = "Toggle admin mode.")]
        private static void ToggleAdminMode(string password)
        {
            // The check is an exact, case-sensitive match. A correct call flips the flag, so
            // calling it again turns admin mode off.
            if (password != "ADMIN_PASSWORD_PLACEHOLDER")
            {
                Debug.LogError("Wrong password!");
                return;
            }
            adminMode = !adminMode;
        }

        [CommandHandler(Name = "Debug", Description = "Toggles debug mode.")]
        private static void ToggleDebugMode()
        {
            if (!adminMode)
            {
                Debug.LogError("Need admin rights!");
                return;
            }
            GladiabotsGame.Instance.ToggleDebugMode();
            Debug.LogFormat("Debug mode {0}", GladiabotsGame.Instance.DebugMode ? "activated" : "deactivated");
        }

        [CommandHandler(Name = "UnlockMissions", Description = "Unlocks all missions.")]
        private static void UnlockMissions()
        {
            if (!adminMode)
            {
                Debug.LogError("Need admin rights!");
                return;
            }
            // Missions from both storage managers are handled in one pass.
            List<Mission> missions = new List<Mission>();
            missions.AddRange(OfflineGameMissionStorageManager.Instance.GetObjects());
            missions.AddRange(TestMissionStorageManager.Instance.GetObjects());
            for (int i = 0; i < missions.Count; i++)
            {
                Mission mission = missions[i];
                // Each mission is reported as a won game over with zeros for the remaining values.
                mission.OnGameOver(true, 0, 0, 0);
            }
            Debug.Log("Missions unlocked");
        }

        [CommandHandler(Name = "ResetMissions", Description = "Reset all missions.")]
        private static void ResetMissions()
        {
            if (!adminMode)
            {
                Debug.LogError("Need admin rights!");
                return;
            }
            List<Mission> missions = new List<Mission>();
            missions.AddRange(OfflineGameMissionStorageManager.Instance.GetObjects());
            missions.AddRange(TestMissionStorageManager.Instance.GetObjects());
            for (int i = 0; i < missions.Count; i++)
            {
                Mission mission = missions[i];
                // Each mission's victory count stat is set back to zero.
                GladiabotsPlayerStatManager.Instance.SetStat(mission.GetVictoryCountStatKey(), 0);
            }
            Debug.Log("Missions reset");
        }

        [CommandHandler(Name = "ResetPlayerData", Description = "Resets player data.")]
        private static void ResetPlayerData()
        {
            if (!adminMode)
            {
                Debug.LogError("Need admin rights!");
                return;
            }
            Instance.StartCoroutine(Instance.ResetPlayerDataCoroutine());
        }

        private IEnumerator ResetPlayerDataCoroutine()
        {
            // The server base comes from an environment variable, and the reset path is appended
            // to it.
            string serverURL = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            string resetURL = serverURL + "/games/Gladiabots/ResetPlayer.php";
            WWWForm form = new WWWForm();                
            // Sends the player ID as the "id" form field.
            form.AddField("id", ApplicationTools.GetPlayerID());
            WWW www = new WWW(resetURL, form);
            // Suspends the coroutine until the request finishes.
            yield return www;
            // With no server set, player data lives in PlayerPrefs only.
            if (!string.IsNullOrEmpty(serverURL) && !string.IsNullOrEmpty(www.error))
            {
                Debug.LogErrorFormat("Player data reset failed: {0}", www.error);
                yield break;
            }
            // Reached when the request succeeded or no server is set. All PlayerPrefs are wiped,
            // then the application quits.
            PlayerPrefs.DeleteAll();
            Debug.Log("Player data reset, application needs to be restarted");
            ApplicationTools.Quit();
        }

        [CommandHandler(Name = "ResetPlayerPrefs", Description = "Resets player prefs.")]
        private static void ResetPlayerPrefs()
        {
            if (!adminMode)
            {
                Debug.LogError("Need admin rights!");
                return;
            }
            // Wipes PlayerPrefs without contacting any server, then quits.
            PlayerPrefs.DeleteAll();
            Debug.Log("Player prefs reset, application needs to be restarted");
            ApplicationTools.Quit();
        }

        [CommandHandler(Name = "ResetPlayerStats", Description = "Resets player's stats.\nWARNING: THIS OPERATION IS IRREVERSIBLE!\nUse the \"CONFIRM\" parameter to confirm reset.")]
        private static void ResetPlayerStats(string confirmationStr)
        {
            if (!adminMode)
            {
                Debug.LogError("Need admin rights!");
                return;
            }
            // The stats are deleted only for the exact, case-sensitive string CONFIRM; any other
            // value only logs an error.
            if (confirmationStr == "CONFIRM")
            {
                GladiabotsPlayerStatManager.Instance.DeleteAllObjects(true);
                Debug.Log("Player stats reset, application needs to be restarted");
            }
            else
            {
                Debug.LogError("Player stats reset not confirmed, please use the \"CONFIRM\" parameter to confirm reset!");
            }
        }

        #endregion
    }
}
