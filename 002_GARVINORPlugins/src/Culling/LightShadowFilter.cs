/*
 * Turns a Light's shadows off when the state is false and restores the mode captured in Awake when
 * it is true. Awake runs before OnEnable applies the state.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public class LightShadowFilter : FeatureFilter
{

    [SerializeField] Light light;
    private LightShadows originalShadowMode;

    private void Reset()
    {
            light = GetComponent<Light>();
    }

    private void Awake()
    {
            originalShadowMode = light.shadows;
    }

    protected override void ApplyState(bool state)
    {
            light.shadows = (state ? originalShadowMode : LightShadows.None);
    }
}
}
