using System;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// Serialized layout settings of a RectTransform, kept by tutorial steps.
    /// </summary>
    [Serializable]
    public class RectTransformConfig
    {
    }
}
