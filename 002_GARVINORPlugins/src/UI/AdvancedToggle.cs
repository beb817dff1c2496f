/*
 * Wraps a Toggle to add automatic grouping, a click sound, click statistics and on/off visuals.
 * Start can attach the toggle to the nearest ToggleGroup, then, like OnEnable, pushes the current
 * isOn value through OnValueChanged. OnValueChanged sets the animator's selected flag and shows
 * the on markers while hiding the off markers, or the reverse. Left clicks on an interactable
 * toggle raise OnToggleClick, play the sound and count the click in player stats.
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
    public class AdvancedToggle : AdvancedUIMonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        string sfxName =  null;

        [SerializeField]
        string selectedAnimParam = "Selected";

        [SerializeField]
        bool autoGroup = true;

        /// <summary>
        /// These are shown when the toggle is on and hidden when it is off, and offMarkers follow
        /// the opposite state.
        /// </summary>
        [SerializeField]
        RectTransform[] onMarkers;

        [SerializeField]
        RectTransform[] offMarkers;

        Toggle toggle;
        Animator animator;
        public delegate void OnToggleClickedDlg();
        /// <summary>
        /// Raised on each accepted left click, before the sound plays and the stat is counted.
        /// </summary>
        public event OnToggleClickedDlg OnToggleClick;

        protected override void Awake()
        {
            base.Awake();
            // cache
            toggle = GetComponent<Toggle>();
            animator = GetComponent<Animator>();
        }

        protected override void Start()
        {
            base.Start();
            // Automatic grouping runs only when no group is assigned and the toggle has a parent.
            // GetComponentInParent starts at this object itself, so a ToggleGroup here or on the
            // closest ancestor wins, and a null result leaves the toggle ungrouped.
            if(autoGroup &&
                toggle.group == null &&
                transform.parent != null)
            {
                SetFirstParentGroup();
            }

            // trigger
            OnValueChanged(toggle.isOn);
        }

        public void SetFirstParentGroup()
        {
            toggle.group = GetComponentInParent<ToggleGroup>();
        }

        public bool GetState()
        {
            return toggle.isOn;
        }

        public void SetState(bool state)
        {
            toggle.isOn = state;
        }

        public void SetInteractable(bool interactable)
        {
            toggle.interactable = interactable;
        }

        public void SetGroup(ToggleGroup group)
        {
            toggle.group = group;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // normal
            if (toggle.interactable == false)
            {
                return;
            }

            // only left clicks
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            // Do whatever we need with our fulfilled requirement
            if (OnToggleClick != null)
            {
                OnToggleClick();
            }

            if (!sfxName.IsNullOrEmpty())
            {
                AudioManager.Instance.PlaySFX(sfxName);
            }

            // Each click adds 1 to the scene path plus _ToggleClick.
            string id = RectTfm.GetScenePath();
            PlayerStatManager.Instance.IncrementStat(string.Format("{0}_ToggleClick", id), 1);
        }

        private void OnEnable()
        {
            // OnEnable can run before the animator is initialized, and the isInitialized check
            // skips the parameter write in that case.
            if (animator != null && animator.isInitialized)
            {
                animator.SetBool("IsMobilePlatform", ApplicationTools.IsMobilePlatform());
            }
            OnValueChanged(toggle.isOn);
        }

        public void OnValueChanged(bool state)
        {
            if (animator != null && animator.isInitialized)
            {
                animator.SetBool(selectedAnimParam, state);
            }

            // this is the only way to mute graph raycaster
            for (int i = 0; i < onMarkers.Length; i++)
            {
                RectTransform onMarker = onMarkers[i];
                onMarker.SetVisibility(state);
            }

            // this is the only way to mute graph raycaster
            for (int i = 0; i < offMarkers.Length; i++)
            {
                RectTransform offMarker = offMarkers[i];
                offMarker.SetVisibility(!state);
            }
        }
    }

}
