using UnityEngine;
using GARVINOR.Plugins.Vector;
using GARVINOR.Plugins.Application;

namespace GARVINOR.Games.Gladiabots
{
    /* Lightweight script attached to entities' markers gameobject in the Mission prefab,
     * used for initial location of the entities in order to build the visualizers and the logic. */
    public class EntityMarker : MonoBehaviour
    {
        #region Inspector attributes
        [SerializeField] private EntityType type;
        [SerializeField] private int playerID;
        #endregion

        public EntityType Type           { get { return type; }            }
        public int PlayerID              { get { return playerID; }           }

        public void Init(Map.EntityData entityData)
        {
            type = entityData.Type;
            playerID = entityData.PlayerID;
            name = "P" + entityData.PlayerID  +entityData.Type.ToString();
            transform.localPosition = entityData.Position.ToVector3();
        }

    }
}
