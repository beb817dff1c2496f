/*
 * Asset holding one bot type's stats, mostly as long integers read by the simulation and by
 * BotViewer. BotViewer divides distances by 1000 to get scene units and shows the precision values
 * with a "%" sign. The FormerlySerializedAs attributes let data saved under the old field names
 * load into the renamed fields.
 */
using GARVINOR.Plugins.Vector;
using UnityEngine;
using UnityEngine.Serialization;

namespace GARVINOR.Games.Gladiabots
{
    public class BotConfig : ScriptableObject
    {
        public long MoveSpeed;
        public long WithBallmoveSpeed;
        public long RepulsionMoveSpeed;
        public long MovingCollisionRadius;
        [FormerlySerializedAs("CollisionRadius")] public long StaticCollisionRadius;
        public long ShortRange;
        public long MediumRange;
        public long LongRange;
        public long MaxHealth;
        [FormerlySerializedAs("MaxArmor")]                  public long ShieldArmor;
        [FormerlySerializedAs("ArmorRefillCooldown")]       public long ShieldRefillCooldown;
        [FormerlySerializedAs("ArmorRefillDuration")]       public long ShieldRefillDuration;
        public long AttackAimingDuration;
        public long AttackBulletCount;
        public long AttackBulletDuration;
        public long AttackCooldown;
        public long AttackPower;
        /// <summary>
        /// Per-band hit chances, shown by BotViewer as plain integers followed by "%".
        /// </summary>
        public int ShortRangeAttackPrecision;
        public int MediumRangeAttackPrecision;
        public int LongRangeAttackPrecision;
        public long AIPeriod;
    }
}
