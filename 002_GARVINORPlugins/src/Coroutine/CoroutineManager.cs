/*
 * Exposes the most recently constructed component through a static Instance property.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Coroutine{
public class CoroutineManager : MonoBehaviour {

    public static CoroutineManager Instance{get; private set;}


    public CoroutineManager()
        {
            Instance = this;
        }
}
}
