/*
 * Web-synced storage manager for the player's AI objects. It publishes the last constructed
 * instance as Instance and registers a Vector2 converter. GetDefaultAI ensures there is always at
 * least one player AI to return.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.JsonDotNet;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class PlayerAIStorageManager : WebSyncPlayerPrefsDataStorageManager<AI>
    {
        #region PROPERTIES

        public static PlayerAIStorageManager Instance { get; private set; }

        #endregion

        #region INIT

        public PlayerAIStorageManager()
        {
            PlayerAIStorageManager.Instance = this;
            this.jsonSettings.Converters.Add(new Vector2Converter());
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Returns the first stored AI. When none exists, a new one is built from the first default
        /// AI, or named "Backup AI" with a root node when there are no defaults. It is then stored,
        /// so later calls return it.
        /// </summary>
        public AI GetDefaultAI()
        {
            AssertObjectsAreLoaded();
            AI defaultAI = null;
            List<AI> AIs = GetObjects();
            if (AIs == null || AIs.Count < 1)
            {
                Debug.LogWarning("Unable to get default player AI, creating a new one!");
                List<AI> defaultAIs = DefaultPlayerAIStorageManager.Instance.GetObjects();
                defaultAI = new AI();
                if (defaultAIs != null && defaultAIs.Count > 0)
                {
                    AI defaultAIReference = defaultAIs[0];
                    // The name is assigned separately from CopyData.
                    defaultAI.Name = defaultAIReference.Name;
                    defaultAI.CopyData(defaultAIReference);
                }
                else
                {
                    defaultAI.Name = "Backup AI";
                    defaultAI.AddRootNode(false);
                }
                AddObject(defaultAI, true);
            }
            else
            {
                defaultAI = AIs[0];
            }
            return defaultAI;
        }

        #endregion
    }
}
