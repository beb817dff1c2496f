/*
 * Viewer that, on Init, turns the bullet model to face from its start position toward its target.
 */
using UnityEngine;
using GARVINOR.Plugins.DeterministGame;

namespace GARVINOR.Games.Gladiabots
{
    [SelectionBase]
    public class BulletViewer : GladiabotsEntityViewer
    {
		public override void Init(Entity entity)
		{
			base.Init(entity);

			// Orientation
			var bullet = Entity as Bullet;
			Tfm.forward = (bullet.TargetPosition - bullet.StartPosition).ToVector3();
		}
	}
}
