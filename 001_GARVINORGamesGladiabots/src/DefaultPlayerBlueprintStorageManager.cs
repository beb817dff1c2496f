/*
 * Storage manager for Blueprint objects that sets Instance to the most recently constructed
 * instance, which later callers reach through it.
 */
using GARVINOR.Plugins.DataStorage;
using Newtonsoft.Json;

namespace GARVINOR.Games.Gladiabots
{
    public class DefaultPlayerBlueprintStorageManager : ScriptableObjectFieldDataStorageManager<Blueprint>
    {
        #region PROPERTIES

        public static DefaultPlayerBlueprintStorageManager Instance { get; private set; }

        #endregion

        #region INIT

        public DefaultPlayerBlueprintStorageManager():
            base()
        {
            DefaultPlayerBlueprintStorageManager.Instance = this;
        }

        #endregion
    }
}
