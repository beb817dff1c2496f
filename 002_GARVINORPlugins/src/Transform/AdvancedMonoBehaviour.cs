/*
 * Non-UI twin of AdvancedUIMonoBehaviour: caches the Transform in Tfm and offers an overridable
 * Awake, plus the rebuild of a dictionary from the parallel key and value lists an inspector edits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARVINOR.Plugins.Transform
{
    public class AdvancedMonoBehaviour : MonoBehaviour
    {
        private UnityEngine.Transform _tfm;

        /// <summary>
        /// Transform cache.
        /// </summary>
        public UnityEngine.Transform Tfm
        {
            get
            {
                if (_tfm == null)
                {
                    _tfm = transform;
                }

                return _tfm;
            }
        }

        /// <summary>
        /// Overridable Awake; derived classes call base.Awake() first.
        /// </summary>
        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Refills dict with keys[i] -> values[i]; keys without a value are skipped.
        /// </summary>
        protected void InitDictionary<K, V>(List<K> keys, List<V> values, ref Dictionary<K, V> dict)
        {
            dict = new Dictionary<K, V>();
            if (keys == null || values == null)
            {
                return;
            }
            for (int i = 0; i < keys.Count && i < values.Count; i++)
            {
                dict[keys[i]] = values[i];
            }
        }
    }
}
