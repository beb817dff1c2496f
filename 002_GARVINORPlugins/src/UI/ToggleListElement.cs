/*
 * A list element that carries an AdvancedToggle and hooks the toggle's click once in Awake. Every
 * SetData resets the toggle to off and interactable, so a pooled element never keeps an earlier
 * selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using HeavyDutyInspector;
using GARVINOR.Plugins.Transform;
using UnityEngine.Serialization;

namespace GARVINOR.Plugins.UI
{
	public class ToggleListElement<T> : UIListElement<T>
    {
        [SerializeField]
        private AdvancedToggle advancedToggle;

        public AdvancedToggle AdvancedToggle
        {
            get { return advancedToggle; }
        }

        protected override void Awake()
        {
            base.Awake();

            advancedToggle.OnToggleClick += OnToggleClicked;
        }

        public override void SetData(T elementData)
        {
            base.SetData(elementData);

			advancedToggle.SetState(false);
            advancedToggle.SetInteractable(true);
        }

        /// <summary>
        /// Empty by default; subclasses override it to react to clicks on the toggle.
        /// </summary>
        protected virtual void OnToggleClicked()
        {
        }
    }
}
