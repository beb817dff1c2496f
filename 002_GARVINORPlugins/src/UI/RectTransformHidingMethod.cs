namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// How RectTransformExtensions hides a RectTransform. Every method deactivates the GameObject
    /// (hiding its children and stopping its scripts); Auto, the callers' default, therefore always
    /// picks that way.
    /// </summary>
    public enum RectTransformHidingMethod
    {
        Auto,
        InactiveGameObject,
        GameObject
    }
}
