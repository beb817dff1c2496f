/*
 * Base for culling filters: whenever the component is enabled, it asks its FilterProvider for a
 * boolean and applies it.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public abstract class FeatureFilter : MonoBehaviour {

    [SerializeField] FilterProvider filterProvider;

    protected abstract void ApplyState(bool state);

    private void OnEnable()
    {
        ApplyState(filterProvider.GetState());
    }
}
}
