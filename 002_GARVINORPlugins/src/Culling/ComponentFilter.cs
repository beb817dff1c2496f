/*
 * Culling filter that enables or disables one Behaviour according to the provider's state.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public class ComponentFilter : FeatureFilter
{

    [SerializeField] Behaviour component;

    protected override void ApplyState(bool state)
    {
        component.enabled = state;
    }
}
}
