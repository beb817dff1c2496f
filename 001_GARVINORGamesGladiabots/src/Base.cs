/*
 * A player-owned entity at a fixed position that records a scoring event when Score is called.
 */
using GARVINOR.Plugins.Vector;

namespace GARVINOR.Games.Gladiabots
{
	public class Base : GladiabotsEntity
	{
		public Base(int playerID, Vector3L position) : base(playerID, position)
		{
		}

		public void Score()
		{
			AddEvent(EntityEventType.Base_Score);
		}
	}
}
