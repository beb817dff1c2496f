/*
 * Holds the inspector-set data for one tutorial step: instruction text and panel layout,
 * callbacks, paired lists of UI, components, colliders and buttons to show, hide, enable or
 * disable, highlight targets with their size and offsets, and the timeout, trigger and next-step
 * settings. It has no behaviour of its own.
 */
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.String;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
	[System.Serializable]
	public class TutorialStep
	{
		public string Name;

		/// <summary>
		/// Hidden from the default inspector but still serialized.
		/// </summary>
		[HideInInspector]
		[TextArea(1, 3)]
		public string Instructions;

		[HideInInspector]
		public RectTransformConfig InstructionsPanelConfig;

		[HideInInspector]
		public bool DisplayOverlay;

		[HideInInspector]
		public bool ShowNextButton;

		public UnityEvent StartCallback;


		public RectTransform[] ShownRectTfm;
		public RectTransform[] HiddenRectTfm;

		public MonoBehaviour[] EnabledComponents;
		public MonoBehaviour[] DisabledComponents;

		public Collider[] EnabledColliders;
		public Collider[] DisabledColliders;

		public Selectable[] EnabledButtons;
		public Selectable[] DisabledButtons;

		/// <summary>
		/// FormerlySerializedAs lets data saved under the old field name load into this one.
		/// </summary>
		[FormerlySerializedAs("HighlightRectTfms")]
		public RectTransform[] UIHighlights;

		[FormerlySerializedAs("HighlightTfms")]
		public Transform[] WorldHighlights;

		public Vector2 HighlightSizeDelta;
		public Vector2 HighlightScreenOffset;
		public Vector3 HighlightWorldOffset;

		public float Timeout;
		public bool AutoNextStep;

		public bool HighlightWait = true;
		public Button TriggerButton;
		public AdvancedToggle TriggerToggle;

		[FormerlySerializedAs("TriggerRectTransform")]
		public RectTransform TriggerDisplay;
		public RectTransform TriggerHide;

		public bool NextStepAtLateUpdate;

		[FormerlySerializedAs("EndCallback")]
		public UnityEvent LateStartCallback;

		public UnityEvent ExitCallback;
	}
}
