/*
 * Runs every configured action when the button is pressed: it shows a screen and a panel, opens a
 * URL, plays a sound effect, invokes extra listeners and counts the click in player stats. Pointer
 * clicks and keyboard shortcuts both lead into OnClick. A shortcut is accepted only when the
 * button was interactable last frame and is shown in the hierarchy. Update refreshes that
 * interactable flag every frame. Whenever a shortcut key is set, the button registers with
 * UIManager as a shortcut handler on enable and on UI show, and unregisters on disable and on UI
 * hide.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARVINOR.Plugins.UI;
using UnityEngine.UI;
using GARVINOR.Plugins.Audio;
using GARVINOR.Plugins.String;
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.Persistence;
using GARVINOR.Plugins.Transform;

namespace GARVINOR.Plugins.UI
{
    public class AdvancedButton : AdvancedUIMonoBehaviour, IUIShortcutHandler, IPointerClickHandler
    {
        /// <summary>
        /// KeyCode.None means no shortcut, and the handler is then never registered with UIManager.
        /// </summary>
        [SerializeField]
        KeyCode shortcut;

        [SerializeField]
        UIScreen screen = null;

        [SerializeField]
        UIPanel panel = null;

        [SerializeField]
        string url;

        [SerializeField]
        string sfxName;

        [SerializeField]
        UnityEvent onClick;
        Button button;
        Animator animator;

        protected override void Awake()
        {
            base.Awake();
            // cache
            button = GetComponent<Button>();
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Any pointer button reaches this method, and only the current interactable state decides
        /// whether the click goes through.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // normal
            if( button.interactable == false)
            {
                return;
            }
            // Do whatever we need with our fulfilled requirement
            OnClick();
        }

        /// <summary>
        /// Update writes this flag each frame, so a shortcut can still fire on the frame the button
        /// turns non-interactable.
        /// </summary>
        bool wasInteractableOnPreviousFrame = false;

        void OnClick()
        {
            if (button.interactable == false && wasInteractableOnPreviousFrame == false)
            {
                return;
            }

            // Show additionals
            if (screen != null)
            {
                screen.Show();
            }

            if (panel != null)
            {
                panel.Show();
            }

            if (!url.IsNullOrEmpty())
            {
                UnityEngine.Application.OpenURL(url);
            }
            if (!sfxName.IsNullOrEmpty())
            {
                AudioManager.Instance.PlaySFX(sfxName);
            }
            if (onClick != null)
            {
                onClick.Invoke();
            }

            // The stat key is the scene path plus a suffix: for a path P, each click adds 1 to
            // P_ButtonClick.
            string id = RectTfm.GetScenePath();
            PlayerStatManager.Instance.IncrementStat(string.Format("{0}_ButtonClick", id), 1);
        }

        public KeyCode GetShortcut()
        {
            return shortcut;
        }

        public bool OnShortcutTriggered()
        {
            if(wasInteractableOnPreviousFrame && RectTfm.IsShownInHierarchy())
            {
                // A shortcut fires the Button's own onClick listeners first, which a pointer click
                // gets through the Button component itself, and then the extra actions.
                button.onClick.Invoke();
                OnClick();
                return true;
            }
            return false;
        }

        public string GetScenePath()
        {
            return RectTfm.GetScenePath();
        }

        private void OnEnable()
        {
            animator.SetBool("IsMobilePlatform", ApplicationTools.IsMobilePlatform());
            if (shortcut != KeyCode.None)
            {
                UIManager.Instance.RegisterShortcutHandler(this);
            }
        }

        private void OnDisable()
        {
            if (shortcut != KeyCode.None)
            {
                UIManager.Instance.UnregisterShortcutHandler(this);
            }
        }

        void OnUIShow()
        {
            if (shortcut != KeyCode.None)
            {
                UIManager.Instance.RegisterShortcutHandler(this);
            }

        }

        void OnUIHide()
        {
            if (shortcut != KeyCode.None)
            {
                UIManager.Instance.UnregisterShortcutHandler(this);
            }
        }

        void Update()
        {
            wasInteractableOnPreviousFrame = button.interactable;
        }

    }

}
