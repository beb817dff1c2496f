/*
 * Game-wide settings asset. Viewers index the player colours and materials by PlayerID - 1. It
 * also holds bot repulsion tuning, the single bullet speed Bullet.Turn uses, per-kind AI node
 * configs, and arena distance constants. AINodeActionConfig pairs an action with its sprite and a
 * disabled flag.
 */
using System;
using UnityEngine;
using HeavyDutyInspector;
using GARVINOR.Plugins.Vector;

namespace GARVINOR.Games.Gladiabots
{
    [Serializable]
    public struct AINodeActionConfig
    {
        public AINodeAction Action;
        public Sprite       Sprite;
        public bool         Disabled;

        /// <summary>
        /// Returns the action's name, so a list of these configs reads as action names wherever
        /// ToString is used.
        /// </summary>
        public override string ToString()
        {
            return Action.ToString();
        }
    }

    [Serializable]
    public class GameConfig : ScriptableObject
    {
        [ReorderableArray]
        public Color[] PlayerColors;
        [ReorderableArray]
        public Material[] PlayerMaterials;

        public int BotsRepulsionMaxIterations;
        public int BotsRepulsionForceMultiplier;

        /// <summary>
        /// Read by Bullet.Turn as the distance rate for every bullet, passed to MoveToPosition with
        /// the game's turn duration.
        /// </summary>
        public long BulletsMoveSpeed;   // Global for all bullets because of “graphical” reasons
        #region AI settings
        [ReorderableArray]
        public AINodeActionConfig[]             ActionConfigs;
        [ReorderableArray]
        public AINodeConditionConfig[]          ConditionConfigs;
        [ReorderableArray]
        public AINodeTargetTypeConfig[]         TargetTypeConfigs;
        [ReorderableArray]
        public AINodeTargetSelectorConfig[]     TargetSelectorConfigs;
        [ReorderableArray]
        public AINodeTargetFilterCategoryConfig[] TargetFilterCategoryConfigs;
        [ReorderableArray]
        public AINodeTargetFilterConfig[]       TargetFilterConfigs;
        #endregion

        public long     ArenaSize;
        public long     DefaultApproachDistance;
        public long     BaseScoringDistance;
        public long     BallGrabDistance;
        public long     HotspotCaptureDistance;
    }
}
