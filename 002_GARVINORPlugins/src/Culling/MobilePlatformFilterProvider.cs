/*
 * Returns true when the mobile flag matches ApplicationTools' mobile-platform check.
 */
using UnityEngine;
using GARVINOR.Plugins.Application;

namespace GARVINOR.Plugins.Culling{
public class MobilePlatformFilterProvider : FilterProvider
{

    [SerializeField] bool mobile;

    public override bool GetState()
    {
        return mobile == Application.ApplicationTools.IsMobilePlatform(true);
    }
}
}
