/*
 * Show/Hide helpers for any RectTransform (AdvancedUIMonoBehaviour's instance Show/Hide end here).
 * Hiding deactivates the GameObject (see RectTransformHidingMethod). With updateIgnoreLayout, a
 * LayoutElement on the object also gets ignoreLayout set while hidden, so layout groups re-flow.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Activates rt and, by default, clears ignoreLayout on its LayoutElement so layout groups
        /// count it again.
        /// </summary>
        public static void Show(this RectTransform rt, bool updateIgnoreLayout = true, RectTransformHidingMethod method = RectTransformHidingMethod.Auto)
        {
            SetShown(rt, true, updateIgnoreLayout);
        }

        public static void Hide(this RectTransform rt, bool updateIgnoreLayout = true, RectTransformHidingMethod method = RectTransformHidingMethod.Auto)
        {
            SetShown(rt, false, updateIgnoreLayout);
        }

        public static void SetVisibility(this RectTransform rt, bool visible, bool updateIgnoreLayout = true)
        {
            SetShown(rt, visible, updateIgnoreLayout);
        }

        /// <summary>
        /// Flips the state read from activeSelf and always updates the LayoutElement.
        /// </summary>
        public static void ToggleVisibility(this RectTransform rt)
        {
            SetShown(rt, !rt.IsShown(), true);
        }

        public static bool IsShown(this RectTransform rt, RectTransformHidingMethod method = RectTransformHidingMethod.Auto)
        {
            // activeSelf stays true even when an inactive ancestor keeps rt off screen;
            // IsShownInHierarchy covers that case.
            return rt.gameObject.activeSelf;
        }

        public static bool IsShownInHierarchy(this RectTransform rt)
        {
            return rt.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Parents rt and resets its local position, rotation and scale.
        /// </summary>
        public static void SetParentAndReset(this RectTransform rt, UnityEngine.Transform parent)
        {
            // With worldPositionStays false the local values are kept; the lines below then reset
            // them.
            rt.SetParent(parent, false);
            rt.localPosition = Vector3.zero;
            rt.localRotation = Quaternion.identity;
            rt.localScale = Vector3.one;
        }

        public static Canvas GetParentCanvas(this RectTransform rt)
        {
            // Searches rt itself first, then its ancestors.
            return rt.GetComponentInParent<Canvas>();
        }

        private static void SetShown(RectTransform rt, bool shown, bool updateIgnoreLayout)
        {
            if (updateIgnoreLayout)
            {
                LayoutElement layoutElement = rt.GetComponent<LayoutElement>();
                if (layoutElement != null)
                {
                    // True while hidden and false while shown, so a layout group skips hidden
                    // elements.
                    layoutElement.ignoreLayout = !shown;
                }
            }
            rt.gameObject.SetActive(shown);
        }
    }
}
