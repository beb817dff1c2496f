/*
 * Base for simulation entities, adding a queue of visual events that the simulation records during
 * turns. GladiabotsEntityViewer reads the queue on each update, executes every event in the order
 * it was added, then clears it. The overloads leave any position or forward they omit at the
 * struct's default value.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.DeterministGame;
using GARVINOR.Plugins.Vector;

namespace GARVINOR.Games.Gladiabots
{
    public abstract class GladiabotsEntity : Entity
    {
        private List<EntityEvent> pendingEvents = new List<EntityEvent>();

        public GladiabotsEntity(int playerID, Vector3L position) : base(playerID, position)
        { }

        public void AddEvent(EntityEventType type, Vector3L position, Vector3L forward)
        {
            pendingEvents.Add(new EntityEvent()
            {
                type    = type,
                position = position,
                forward = forward
            });
        }
        public void AddEvent(EntityEventType type, Vector3L position)
        {
            pendingEvents.Add(new EntityEvent()
            {
                type    = type,
                position = position,
            });
        }

        public void AddEvent(EntityEventType type)
        {
            pendingEvents.Add(new EntityEvent()
            {
                type    = type,
            });
        }

        /// <summary>
        /// Returns the live list itself, so clearing or changing it affects the entity's queue.
        /// </summary>
        public List<EntityEvent> GetPendingEvents()
        {
           return pendingEvents;
        }

        /// <summary>
        /// Called by the viewer after replaying the events, so each event plays once.
        /// </summary>
        public void ClearEvents()
        {
            pendingEvents.Clear();
        }
    }
}
