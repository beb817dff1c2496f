/*
 * Culling filter that shows or hides one Renderer according to the provider's state.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public class RendererFilter : FeatureFilter
{

    [SerializeField] Renderer renderer;

    protected override void ApplyState(bool state)
    {
        renderer.enabled = state;
    }
}
}
