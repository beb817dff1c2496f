using System;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// Serialized layout settings of a RectTransform (kept by tutorial steps; nothing reads them yet).
    /// </summary>
    [Serializable]
    public class RectTransformConfig
    {
    }
}
