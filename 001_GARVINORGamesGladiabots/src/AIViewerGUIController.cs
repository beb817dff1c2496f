/*
 * Allows zooming only when the base controller allows it and the node editor panel is not shown.
 */
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GARVINOR.Games.Gladiabots
{
    public class AIViewerGUIController : GUIController
    {
        #region OVERRIDE

        protected override bool CanZoom()
        {
            return base.CanZoom() && !AINodeEditorPanel.Instance.IsShown();
        }

        #endregion
    }
}
