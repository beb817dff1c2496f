/*
 * Activates or deactivates a chosen GameObject from the filter state, and Reset defaults the
 * target to this object.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public class GameObjectFilter : FeatureFilter
{

    [SerializeField] GameObject go;

    private void Reset()
    {
        go = gameObject;
    }

    protected override void ApplyState(bool state)
    {
        go.SetActive(state);
    }
}
}
