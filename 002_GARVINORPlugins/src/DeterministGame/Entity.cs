using GARVINOR.Plugins.Vector;
using UnityEngine;

namespace GARVINOR.Plugins.DeterministGame
{
	// Logic object of a DeterministGame: joins the running game when created, leaves it on Unregister.
	public abstract class Entity
	{
		public Vector3L Position;

		public int PlayerID { get; private set; }
		public int ID { get; internal set; }

		// The game this entity is registered with (null when out of the game).
		internal DeterministGame game;

		protected Entity(int playerID, Vector3L position)
		{
			PlayerID = playerID;
			Position = position;
			Register();
		}

		public virtual void PreTurn() { }
		public virtual void Turn() { }
		public virtual void PostTurn() { }

		public virtual Vector3L GetForwardDirection()
		{
			return Vector3L.zero;
		}

		protected void Register()
		{
			if (game != null)
				return;

			if (DeterministGame.Current == null)
			{
				Debug.LogErrorFormat("{0}: no running game to register with!", GetType().Name);
				return;
			}
			DeterministGame.Current.RegisterEntity(this);
		}

		protected void Unregister()
		{
			if (game != null)
			{
				game.UnregisterEntity(this);
			}
		}

		protected virtual void Dispose()
		{
			Unregister();
		}
	}
}
