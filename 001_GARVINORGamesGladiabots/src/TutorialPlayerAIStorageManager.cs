/*
 * Storage manager for the player's tutorial AI objects. It publishes the last constructed instance
 * as Instance and adds a Vector2 converter to its JSON settings.
 */
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.JsonDotNet;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class TutorialPlayerAIStorageManager : PlayerPrefsDataStorageManager<AI>
    {
        #region PROPERTIES

        public static TutorialPlayerAIStorageManager Instance { get; private set; }

        #endregion

        #region INIT

        public TutorialPlayerAIStorageManager()
        {
            TutorialPlayerAIStorageManager.Instance = this;
            this.jsonSettings.Converters.Add(new Vector2Converter());
        }

        #endregion
    }
}
