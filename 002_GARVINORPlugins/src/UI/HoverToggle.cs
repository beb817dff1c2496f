using UnityEngine;
using UnityEngine.EventSystems;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// A class that toggles the visibility of a RectTransform based on Pointer event callbacks.
    /// </summary>
    public class HoverToggle : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Element whose visibility is controlled by the toggle.
        /// </summary>
        [SerializeField]
        private RectTransform toggleRT;
        /// <summary>
        /// Indicates if the event received should be marked.
        /// </summary>
        [SerializeField]
        private bool useEvents = false;
        /// <summary>
        /// Indicates if layout groups should be updated when shown/hidden.
        /// </summary>
        [SerializeField]
        private bool updateIgnoreLayout = true;
        [SerializeField]
        private bool isActive = true;

        /// <summary>
        /// Hides the toggle element on start.
        /// </summary>
        public void Start()
        {
            toggleRT.Hide(updateIgnoreLayout, RectTransformHidingMethod.Auto);
        }

        #region IPointerEnterHandler Members

        /// <summary>
        /// Overriden OnPointerEnter method. Shows the toggle element.
        /// </summary>
        /// <param name="data"></param>
        public void OnPointerEnter(PointerEventData data)
        {
            if(!isActive)
            {
                return;
            }

            if (data.used)
            {
                return;
            }
            toggleRT.Show(updateIgnoreLayout, RectTransformHidingMethod.Auto);
            if (useEvents)
            {
                data.Use();
            }
        }

        #endregion

        #region IPointerExitHandler Members

        /// <summary>
        /// Overriden OnPointerExit method. Hides the toggle element.
        /// </summary>
        /// <param name="data"></param>
        public void OnPointerExit(PointerEventData data)
        {
            if(!isActive)
            {
                return;
            }

            if (data.used)
            {
                return;
            }
            toggleRT.Hide(updateIgnoreLayout, RectTransformHidingMethod.Auto);
            if (useEvents)
            {
                data.Use();
            }
        }

        #endregion

        #region instance methods
        /// <summary>
        /// Instance method to activate or deactive this HoverToggle. Hides the toggle element on deactivation even if the pointer event callbacks are not closed.
        /// </summary>
        public void SetActive(bool active)
        {
            isActive = active;
            if (!active)
            {
                toggleRT.Hide(updateIgnoreLayout, RectTransformHidingMethod.Auto);
            }
        }
        #endregion
    }
}
