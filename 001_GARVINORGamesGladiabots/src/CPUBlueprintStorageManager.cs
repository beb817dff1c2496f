/*
 * Storage manager for Blueprint objects that publishes the most recently constructed instance as
 * Instance.
 */
using GARVINOR.Plugins.DataStorage;
using Newtonsoft.Json;

namespace GARVINOR.Games.Gladiabots
{
    public class CPUBlueprintStorageManager : ScriptableObjectFieldDataStorageManager<Blueprint>
    {
        #region PROPERTIES

        public static CPUBlueprintStorageManager Instance { get; private set; }

        #endregion

        #region INIT

        public CPUBlueprintStorageManager():
            base()
        {
            CPUBlueprintStorageManager.Instance = this;
        }

        #endregion
    }
}
