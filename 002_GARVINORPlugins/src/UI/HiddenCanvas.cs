/*
 * Exposes an inspector-assigned marker prefab read-only through a static Instance reference.
 */
using UnityEngine;

namespace GARVINOR.Plugins.UI
{
    public class HiddenCanvas : AdvancedUIMonoBehaviour
    {
        public static HiddenCanvas Instance;

        [SerializeField]
        private GameObject markerPfb;

        public GameObject MarkerPfb { get { return markerPfb; } }

        /// <summary>
        /// Each construction overwrites Instance, so the latest one wins.
        /// </summary>
        public HiddenCanvas(){ Instance = this; }
    }
}
