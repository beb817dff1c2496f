using UnityEngine;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// Extends MonoBehaviour with some Show/Hide convenience methods and a cached RectTransform getter via the RectTfm property.
    /// </summary>
    public class AdvancedUIMonoBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Adjusts the initial GO activity when Start is called.
        /// </summary>
        [SerializeField]
        private bool hideOnStart = false;

        /// <summary>
        /// Reference to cached RectTransform.
        /// </summary>
        private RectTransform _rectTfm;

        /// <summary>
        /// The hiding method used by the Show and Hide methods.
        /// </summary>
        [SerializeField]
        private RectTransformHidingMethod hidingMethod = RectTransformHidingMethod.InactiveGameObject;

        #region properties

        /// <summary>
        /// RectTransform cache.
        /// </summary>
        public RectTransform RectTfm
        {
            get
            {
                if (_rectTfm == null)
                {
                    _rectTfm = GetComponent<RectTransform>();
                }

                return _rectTfm;
            }
        }

        #endregion

        #region Unity events

        /// <summary>
        /// Overridable Awake method. Put your own initialization code here, but add "base.Awake()" to the beginning of your own Awake method in derived classes to make sure
        /// that this initialization code gets executed. You can ignore this if you don't have your own Awake method. 
        /// </summary>
        protected virtual void Awake()
        {
        }

        /// <summary>
        /// Overridable Start method. 
        /// Adjusts initial UI element visibility according to hideOnStart field.
        /// </summary>
        protected virtual void Start()
        {
            SetVisibility(!hideOnStart);
        }

        #endregion

        #region Show/Hide methods

        /// <summary>
        /// Wrapper method around various steps required to show the UIObject.
        /// </summary>
        public void Show()
        {
            if (IsShown())
            {
                return;
            }


            PreShow();
            DoShow();
            PostShow();
        }

        /// <summary>
        /// Actual code to execute when showing. Useful if you don't want to override the wrapper Show method.
        /// Meant to be overridden.
        /// </summary>
        protected virtual void DoShow()
        {
            RectTfm.Show(false, hidingMethod);
        }

        /// <summary>
        /// Gets called before the UIObject is shown.
        /// </summary>
        protected virtual void PreShow()
        {
        }

        /// <summary>
        /// Gets called after the UIObject is shown.
        /// </summary>
        protected virtual void PostShow()
        {
        }

        /// <summary>
        /// Wrapper method around various steps required to hide the UIObject.
        /// </summary>
        public void Hide()
        {
            if (!IsShown())
            {
                return;
            }


            PreHide();
            DoHide();
            PostHide();
        }

        /// <summary>
        /// Actual code to execute when hiding. Useful if you don't want to override the wrapper Hide method.
        /// Meant to be overridden.
        /// </summary>
        protected virtual void DoHide()
        {
            RectTfm.Hide(false, hidingMethod);
        }

        /// <summary>
        /// Gets called before the UIObject is hidden.
        /// </summary>
        protected virtual void PreHide()
        {
        }

        /// <summary>
        /// Gets called after the UIObject is hidden.
        /// </summary>
        protected virtual void PostHide()
        {
        }

        /// <summary>
        /// Toggles the visibility of the gameObject. Also does callbacks.
        /// </summary>
        public void ToggleVisibility()
        {
            if (IsShown())
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        /// <summary>
        /// Sets the visibility of the gameObject. Also does callbacks.
        /// </summary>
        public void SetVisibility(bool visibility)
        {
            if (visibility)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// Convenience function that checks this AdvancedUIMonoBehaviour's RectTfm to see if it is visible, using the configured hiding method.
        /// </summary>
        public bool IsShown()
        {
            return RectTfm.IsShown(hidingMethod);
        }

        #endregion
    }
}
