/*
 * Decides, feature by feature, whether a feature is available, by reading game and mission state
 * each time it is asked. The last constructed instance is published as Instance.
 */
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class FeatureLockManager : MonoBehaviour
    {
        #region PROPERTIES

        public static FeatureLockManager Instance { get; private set; }

        #endregion

        #region INIT

        public FeatureLockManager()
        {
            FeatureLockManager.Instance = this;
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Offline missions are always unlocked. The AI editor unlocks once the "Teamplay" mission
        /// is complete, and blueprints only in debug mode. Any other value returns false.
        /// </summary>
        public bool IsFeatureUnlocked(Feature feature)
        {
            switch (feature)
            {
                case Feature.OfflineMissions:
                    return true;
                case Feature.AIEditor:
                    return OfflineGameMissionStorageManager.Instance.GetObject("Teamplay", true).IsComplete();
                case Feature.Blueprints:
                    return GladiabotsGame.Instance.DebugMode;
                default:
                    return false;
            }
        }

        #endregion

        #region INTERNAL CLASSES

        /// <summary>
        /// Values are numbered from 0, so AIEditor is 1 and OfflineMissions is 2.
        /// </summary>
        public enum Feature
        {
            Blueprints=0,
            AIEditor,
            OfflineMissions,
        }

        #endregion
    }
}
