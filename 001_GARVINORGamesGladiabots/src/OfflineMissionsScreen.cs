/*
 * Fills the mission list with offline game missions, and appends test missions after them only
 * when debug mode is on.
 */
using GARVINOR.Plugins.DataStorage;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class OfflineMissionsScreen : MissionsScreen
    {
        protected override void FillMissions()
        {
            missions.AddRange(OfflineGameMissionStorageManager.Instance.GetObjects());

            if (GladiabotsGame.Instance.DebugMode)
            {
                missions.AddRange(TestMissionStorageManager.Instance.GetObjects());
            }
        }
    }
}
