/*
 * Shared game types: the entity kinds, the four bot module choices, event kinds, and serializable
 * records for entity events and mission tutorials.
 */
using System;
using GARVINOR.Plugins.Vector;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    // Enums
    public enum EntityType
    {
        /// <summary>
        /// Because the first member is explicitly 0, an unassigned EntityType field defaults to
        /// Bot; the same holds for each enum's first member here.
        /// </summary>
        Bot = 0,
        Base,
        Ball,
        Hotspot,
    }

    public enum LocomotionModule
    {
        UAV = 0,
        Quadruped,
        Biped,
    }

    public enum ArmorModule
    {
        LightWeight = 0,
        Reinforced,
        Carapace,
    }

    public enum WeaponModule
    {
        Railgun = 0,
        MachineGun,
        Shotgun,
    }

    public enum CapacityModule
    {
        Capacity1 = 0,
        Capacity2,
        Capacity3,
    }

    public enum EntityEventType
    {
        Bot_Fire = 0,
        Bot_Impact,
        Bot_ShieldImpact,
        Base_Score,
    }

    // Structs
    [Serializable]
    public struct EntityEvent
    {
        public EntityEventType type;
        /// <summary>
        /// Position and forward both use Vector3L, the plugin's vector type.
        /// </summary>
        public Vector3L position;
        public Vector3L forward;
    }

    [Serializable]
    public struct MissionTutorial
    {
        public string Name;
        /// <summary>
        /// MissionID is stored next to the tutorial steps in the same record.
        /// </summary>
        public int MissionID;
        public TutorialStep[] Steps;
    }    
}
