using UnityEngine;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// A UI element UIManager calls when its keyboard shortcut is pressed.
    /// </summary>
    public interface IUIShortcutHandler
    {
        KeyCode GetShortcut();

        /// <summary>
        /// Returns true when the shortcut was handled, which stops the other handlers of that key.
        /// </summary>
        bool OnShortcutTriggered();

        /// <summary>
        /// Scene path of the handler, for logs.
        /// </summary>
        string GetScenePath();
    }
}
