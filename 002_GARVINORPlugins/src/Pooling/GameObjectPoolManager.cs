/*
 * Hands out copies of prefabs, reusing recycled ones: Recycle deactivates a copy and keeps it under
 * the manager, and the next Instantiate of the same prefab takes the last one recycled back instead
 * of copying anew.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARVINOR.Plugins.Pooling
{
    public class GameObjectPoolManager : MonoBehaviour
    {
        public static GameObjectPoolManager Instance { get; private set; }

        /// <summary>
        /// True once the manager is awake and can hand out objects.
        /// </summary>
        public bool IsInitialized { get; private set; }

        private Dictionary<GameObject, List<GameObject>> freeCopiesByPrefab = new Dictionary<GameObject, List<GameObject>>();
        private Dictionary<GameObject, GameObject> prefabByCopy = new Dictionary<GameObject, GameObject>();

        public GameObjectPoolManager()
        {
            Instance = this;
        }

        private void Awake()
        {
            IsInitialized = true;
        }

        /// <summary>
        /// Returns an active copy of prefab under parent. A UI element takes pos and rot as local
        /// values in its parent; any other object takes them in world space.
        /// </summary>
        public GameObject Instantiate(GameObject prefab, Vector3 pos, Quaternion rot, UnityEngine.Transform parent = null, bool isUIElement = false)
        {
            GameObject copy = null;
            List<GameObject> freeCopies;
            if (freeCopiesByPrefab.TryGetValue(prefab, out freeCopies) && freeCopies.Count > 0)
            {
                copy = freeCopies[freeCopies.Count - 1];
                freeCopies.RemoveAt(freeCopies.Count - 1);
            }
            if (copy == null)
            {
                copy = (GameObject)Object.Instantiate(prefab, pos, rot);
                prefabByCopy[copy] = prefab;
            }

            UnityEngine.Transform tfm = copy.transform;
            tfm.SetParent(parent, !isUIElement);
            if (isUIElement)
            {
                tfm.localPosition = pos;
                tfm.localRotation = rot;
            }
            else
            {
                tfm.position = pos;
                tfm.rotation = rot;
            }
            copy.SetActive(true);
            return copy;
        }

        /// <summary>
        /// Deactivates go and keeps it for reuse; an object the pool did not make is destroyed.
        /// </summary>
        public void Recycle(GameObject go)
        {
            GameObject prefab;
            if (!prefabByCopy.TryGetValue(go, out prefab))
            {
                Destroy(go);
                return;
            }
            List<GameObject> freeCopies;
            if (!freeCopiesByPrefab.TryGetValue(prefab, out freeCopies))
            {
                freeCopies = new List<GameObject>();
                freeCopiesByPrefab.Add(prefab, freeCopies);
            }
            go.SetActive(false);
            go.transform.SetParent(transform, false);
            freeCopies.Add(go);
        }
    }
}
