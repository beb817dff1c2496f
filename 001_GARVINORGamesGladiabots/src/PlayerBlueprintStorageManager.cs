using GARVINOR.Plugins.DataStorage;
using Newtonsoft.Json;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// Storage manager for the player's Blueprint objects that sets Instance to the most recently
    /// constructed instance.
    /// </summary>
    public class PlayerBlueprintStorageManager : PlayerPrefsDataStorageManager<Blueprint>
    {
        #region PROPERTIES

        public static PlayerBlueprintStorageManager Instance { get; private set; }

        #endregion

        #region INIT

        public PlayerBlueprintStorageManager():
            base()
        {
            PlayerBlueprintStorageManager.Instance = this;
        }

        #endregion
    }
}
