/*
 * Exposes, read-only, the armor module assigned to this object in the inspector.
 */
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class ArmorElement : MonoBehaviour
    {
        #region SERIALIZABLE FIELDS

        [SerializeField]
        private ArmorModule armorModule;

        #endregion

        #region PROPERTIES

        public ArmorModule ArmorModule
        {
            get
            {
                return this.armorModule;
            }
        }

        #endregion
    }
}
