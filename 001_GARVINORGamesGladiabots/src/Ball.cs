/*
 * Tracks whether the ball is held and collects bots that reach it during a turn. At turn end it
 * goes to the first of them only if they all share one player ID. Setting an owner calls
 * Unregister and Dispose, and a drop moves it and calls Register again.
 */
using GARVINOR.Plugins.Vector;
using System.Collections.Generic;

namespace GARVINOR.Games.Gladiabots
{
	public class Ball : GladiabotsEntity
	{
		private Bot owner;
		private List<Bot> elligibleCatchers = new List<Bot>();
		private List<int> elligiblePlayerIDs = new List<int>();
		
		public Ball(int playerID, Vector3L position) : base (playerID, position)
		{
		}
		
		public bool IsFree()
		{
			return owner == null;
		}
		
		public void RegisterElligibleCatcher(Bot catcher)
		{
			// A held ball ignores new catchers.
			if(owner != null) { return; }
			
			elligibleCatchers.Add(catcher);
		}
		
		public void SetOwner(Bot owner)
		{
			this.owner = owner;
			
			Unregister();
			Dispose();
		}
		
		public void Drop(Vector3L position)
		{
			if(owner == null) { return; }
			
			owner = null;
			Position = position;
			Register();
		}
		
		public void Score()
		{
			if(owner == null) { return; }
			
			owner = null;
		}
        
		public override void PostTurn()
		{
			base.PostTurn();
			
			elligiblePlayerIDs.Clear();
			for(int i=0; i<elligibleCatchers.Count; i++)
			{
				if(!elligiblePlayerIDs.Contains(elligibleCatchers[i].PlayerID)) { elligiblePlayerIDs.Add(elligibleCatchers[i].PlayerID); }
			}
			
			// With catchers from players 1 and 2 the count is 2, so nobody catches.
			if(elligiblePlayerIDs.Count == 1) { elligibleCatchers[0].CatchBall(this); }
			
			elligibleCatchers.Clear();
		}
	}
}
