/*
 * Simulated projectile, advanced one turn at a time, carrying damage either to a bot or toward a
 * miss point. It is created with a target bot to hit, or null to miss. Each Turn checks whether
 * the target is still alive, moves at the game-wide bullet speed, and on arrival applies the
 * damage if it still hits, then unregisters and disposes itself.
 */
using GARVINOR.Plugins.Vector;

namespace GARVINOR.Games.Gladiabots
{
    public class Bullet : GladiabotsEntity
    {
        private Bot targetBot;
        private bool shouldHit;
        private long damages;
        private Vector3L missPosition;

        /// <summary>
        /// The target and miss positions are fixed here. Passing a null targetBot makes the bullet
        /// a miss from the start.
        /// </summary>
        public Bullet(int playerID, Vector3L startPosition, Vector3L targetPosition, Vector3L missPosition, Bot targetBot, long damages) : base(playerID, startPosition)
        {
            StartPosition       = startPosition;
            TargetPosition      = targetPosition;
            this.missPosition   = missPosition;
            this.targetBot      = targetBot;
            this.damages        = damages;
            shouldHit = (targetBot != null);
        }

        public Vector3L StartPosition { get; private set; }
        public Vector3L TargetPosition { get; private set; }

        public override void Turn()
        {
            base.Turn();

            // A hit can turn into a miss mid-flight if the target dies, but a miss never becomes a
            // hit.
            if (shouldHit)
            {
                // If the bot was already killed
                shouldHit = (targetBot.Health > 0);
            }

            // If the bullet should hit its target, we target the bot
            // else we target a pseudo-random position around that bot
            Vector3L targetPos = (shouldHit ? this.TargetPosition : missPosition);
            // A true result from MoveToPosition is treated as arrival, so the bullet lives until
            // it reaches the hit or miss point.
            if (Vector3L.MoveToPosition(ref Position, targetPos, GladiabotsGame.Instance.Config.BulletsMoveSpeed, GladiabotsGame.Instance.TurnDuration))
            {
                if (shouldHit)
                {
                    // HIT!
                    targetBot.Hit(this.damages, this.Position, this.StartPosition - this.TargetPosition);
                }

                // Destroy the bullet
                this.Unregister();
                this.Dispose();
            }
        }

        /// <summary>
        /// Not normalized: its length equals the start-to-target distance.
        /// </summary>
        public override Vector3L GetForwardDirection()
        {
            return this.TargetPosition - this.StartPosition;
        }
    }
}
