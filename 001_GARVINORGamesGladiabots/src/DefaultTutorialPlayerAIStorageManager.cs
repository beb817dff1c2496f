/*
 * Storage manager for AI objects used as defaults in the tutorial. It publishes the last
 * constructed instance as Instance and adds a Vector2 converter to its JSON settings.
 */
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.JsonDotNet;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class DefaultTutorialPlayerAIStorageManager : ScriptableObjectFieldDataStorageManager<AI>
    {
        #region PROPERTIES

        public static DefaultTutorialPlayerAIStorageManager Instance { get; private set; }

        #endregion

        #region INIT

        public DefaultTutorialPlayerAIStorageManager()
        {
            DefaultTutorialPlayerAIStorageManager.Instance = this;
            this.jsonSettings.Converters.Add(new Vector2Converter());
        }

        #endregion
    }
}
