/*
 * Returns true only when the current runtime platform appears in validPlatforms and does not
 * appear in invalidPlatforms, so both lists must be set up together.
 */
using UnityEngine;
using GARVINOR.Plugins.Collection;

namespace GARVINOR.Plugins.Culling{
public class PlatformFilterProvider : FilterProvider
{

    [SerializeField] RuntimePlatform[] validPlatforms;
    [SerializeField] RuntimePlatform[] invalidPlatforms;

    public override bool GetState()
    {
        return validPlatforms.Contains(UnityEngine.Application.platform) && !invalidPlatforms.Contains(UnityEngine.Application.platform);
    }
}
}
