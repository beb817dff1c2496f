/*
 * Base for screens that list missions. On each PreShow it prepares the missions list, lets the
 * subclass add entries, then passes the list to the UI.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.Collection;
using GARVINOR.Plugins.DataStorage;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public abstract class MissionsScreen : GladiabotsUIScreen
    {
        // Members
        [SerializeField] private MissionUIList missionList;

        protected List<Mission> missions;

        // Abstract methods
        protected abstract void FillMissions();

        // Overrides
        protected override void PreShow()
        {
            base.PreShow();

            // Must run before FillMissions, because subclasses call AddRange on missions.
            CollectionTools.Init(ref missions, null);

            FillMissions();

            // Runs after filling so the UI receives the complete set.
            missionList.SetData(missions, null);
        }
    }
}
