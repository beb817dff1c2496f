/*
 * Tracks which bots try to take this hotspot during a turn and settles the claim at the end of the
 * turn. Bots can register only while it has no owner. PostTurn counts the distinct players among
 * them, lets the first registered bot capture it when exactly one player is present, then empties
 * the list.
 */
using GARVINOR.Plugins.DeterministGame;
using GARVINOR.Plugins.Vector;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class Hotspot : GladiabotsEntity
    {
        private Bot owner;
        private List<Bot> elligibleOwners = new List<Bot>();
        private List<int> elligiblePlayerIDs = new List<int>();

        public Hotspot(int playerID, Vector3L position)
            : base(playerID, position)
        {
        }

        public void RegisterElligibleOwner(Bot taker)
        {
            if (owner != null)
                return;

            elligibleOwners.Add(taker);
        }

        public bool IsFree()
        {
            return owner == null;
        }

        public void SetOwner(Bot taker)
        {
            owner = taker;
        }

        public void Free()
        {
            if (owner == null)
                return;

            owner = null;
        }

        public override void PostTurn()
        {
            base.PostTurn();

            elligiblePlayerIDs.Clear();
            for (int i = 0; i < elligibleOwners.Count; i++)
            {
                if (!elligiblePlayerIDs.Contains(elligibleOwners[i].PlayerID))
                {
                    elligiblePlayerIDs.Add(elligibleOwners[i].PlayerID);
                }
            }
            // Example: candidates from players 1 and 1 mean one player, so the first bot captures.
            // Candidates from players 1 and 2 mean it is contested, and nobody captures this turn.
            if (elligiblePlayerIDs.Count == 1)
            {
                elligibleOwners[0].CaptureHotspot(this);
            }

            elligibleOwners.Clear();
        }

    }
}
