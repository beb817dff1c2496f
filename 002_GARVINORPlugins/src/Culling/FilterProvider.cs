/*
 * Abstract source of the on/off decision that FeatureFilter subclasses apply.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public abstract class FilterProvider : MonoBehaviour
{

    public abstract bool GetState();
}
}
