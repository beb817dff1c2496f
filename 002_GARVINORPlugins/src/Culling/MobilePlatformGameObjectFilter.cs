/*
 * Retired filter that holds a mobile flag; constructing it logs the deprecation error.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public class MobilePlatformGameObjectFilter : DEPRECATEDFILTERS
{

    [SerializeField] bool mobile;
}
}
