/*
 * Builds the persistent Boot object in code. It is a root node kept across scene loads. Under it
 * sits one child per storage manager, fed either a shipped JSON file or a PlayerPrefs key, then
 * one child per plugin manager. The game initializer and its frame-rate settings come last.
 */
using GARVINOR.Plugins.Advertisement;
using GARVINOR.Plugins.Analytics;
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.Localization;
using GARVINOR.Plugins.Pooling;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// The Boot scene: the game initializer and the managers it waits for and uses, kept across
    /// the change to the Game scene.
    /// </summary>
    public static class BootScene
    {
        public static void Build()
        {
            // A null parent makes Boot a root object, which DontDestroyOnLoad needs; every manager
            // is made its child so all of them survive the scene change together.
            GameObject boot = SceneKit.Node("Boot", null, false);
            Object.DontDestroyOnLoad(boot);

            // Settings data shipped with the game
            Stored<MapStorageManager>(boot, "Maps.json");
            Stored<OfflineGameMissionStorageManager>(boot, "OfflineMissions.json");
            Stored<TestMissionStorageManager>(boot, "TestMissions.json");
            Stored<TutorialMissionStorageManager>(boot, "TutorialMissions.json");
            Stored<CPUAIStorageManager>(boot, "CPUAIs.json");
            Stored<DefaultPlayerAIStorageManager>(boot, "DefaultPlayerAIs.json");
            Stored<DefaultTutorialPlayerAIStorageManager>(boot, "DefaultTutorialPlayerAIs.json");
            Stored<DefaultPlayerBlueprintStorageManager>(boot, "DefaultPlayerBlueprints.json");
            Stored<CPUBlueprintStorageManager>(boot, "CPUBlueprints.json");

            // The player's data, in PlayerPrefs
            Saved<PlayerAIStorageManager>(boot, "PlayerAIs");
            Saved<PlayerBlueprintStorageManager>(boot, "PlayerBlueprints");
            Saved<TutorialPlayerAIStorageManager>(boot, "TutorialPlayerAIs");
            Saved<GladiabotsPlayerStatManager>(boot, "PlayerStats");

            // Plugin managers get fixed node names and no settings here, unlike the storage
            // managers, which are named after their type.
            SceneKit.Add<GameObjectPoolManager>(SceneKit.Node("GameObjectPoolManager", boot.transform, false));
            SceneKit.Add<AnalyticsManager>(SceneKit.Node("AnalyticsManager", boot.transform, false));
            SceneKit.Add<AdvertisementManager>(SceneKit.Node("AdvertisementManager", boot.transform, false));
            SceneKit.Add<LocalizationManager>(SceneKit.Node("LocalizationManager", boot.transform, false));
            SceneKit.Add<DebugConsoleCommands>(SceneKit.Node("DebugConsoleCommands", boot.transform, false));
            // Added last, so it is Boot's last child; it gets 60 for defaultTargetFrameRate and 30
            // for modileTargetFrameRate.
            SceneKit.Add<GameInitializer>(SceneKit.Node("GameInitializer", boot.transform, false),
                "defaultTargetFrameRate", 60, "modileTargetFrameRate", 30);
        }

        /// <summary>
        /// Each shipped-data manager lives on its own child node named after its type, e.g.
        /// "MapStorageManager", and its serialHolder field gets the holder SceneKit builds for the
        /// file name.
        /// </summary>
        private static void Stored<T>(GameObject boot, string fileName) where T : Component
        {
            SceneKit.Add<T>(SceneKit.Node(typeof(T).Name, boot.transform, false), "serialHolder", SceneKit.Holder(fileName));
        }

        /// <summary>
        /// Same layout as Stored, but the manager gets the PlayerPrefs key that holds the player's
        /// data instead of a shipped file.
        /// </summary>
        private static void Saved<T>(GameObject boot, string playerPrefKey) where T : Component
        {
            SceneKit.Add<T>(SceneKit.Node(typeof(T).Name, boot.transform, false), "storagePlayerPrefKey", playerPrefKey);
        }
    }
}
