/*
 * Mission screen that lists only tutorial missions and adds no debug extras.
 */
using GARVINOR.Plugins.DataStorage;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class TutorialMissionsScreen : MissionsScreen
    {
        protected override void FillMissions()
        {
            missions.AddRange(TutorialMissionStorageManager.Instance.GetObjects());
        }
    }
}
