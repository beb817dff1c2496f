/*
 * Retired filter that holds platform lists; constructing it logs the deprecation error.
 */
using UnityEngine;

namespace GARVINOR.Plugins.Culling{
public class PlatformGameObjectFilter : DEPRECATEDFILTERS
{
	[SerializeField] RuntimePlatform[] validPlatforms;
	[SerializeField] RuntimePlatform[] invalidPlatforms;

}
}
