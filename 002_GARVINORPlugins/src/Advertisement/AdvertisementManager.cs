/*
 * Offers a static Instance and a DisplayAds check that always returns true, so any caller gating
 * ads on it always proceeds.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Advertisement
{
    public class AdvertisementManager : MonoBehaviour
    {
        /// <summary>
        /// Accesses the Ad Manager on any scene.
        /// </summary>
        public static AdvertisementManager Instance { get; private set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AdvertisementManager()
        {
            // Every constructed instance overwrites Instance, so the last one built is the one
            // callers reach.
            Instance = this;
        }

        public bool DisplayAds()
        {
            return true;
        }
    }
}
