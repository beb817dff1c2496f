/*
 * Storage manager for AI objects that publishes the most recently constructed instance as
 * Instance. It registers a Vector2 converter so Vector2 values can go through its JSON settings.
 */
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.JsonDotNet;

namespace GARVINOR.Games.Gladiabots
{
    public class DefaultPlayerAIStorageManager : ScriptableObjectFieldDataStorageManager<AI>
    {
        #region PROPERTIES

        public static DefaultPlayerAIStorageManager Instance { get; private set; }

        #endregion

        #region INIT

        public DefaultPlayerAIStorageManager()
        {
            DefaultPlayerAIStorageManager.Instance = this;
            this.jsonSettings.Converters.Add(new Vector2Converter());
        }

        #endregion
    }
}
