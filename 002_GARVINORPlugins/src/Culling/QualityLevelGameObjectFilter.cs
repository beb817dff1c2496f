/*
 * Retired filter that holds quality level names; constructing it logs the deprecation error.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public class QualityLevelGameObjectFilter : DEPRECATEDFILTERS
{

	[SerializeField] string minLevelName;
	[SerializeField] string maxLevelName;
}
}
