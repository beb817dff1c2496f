/*
 * Lets the user pick an AI node's type among action, condition and neutral, handing the choice to
 * a caller's callback. ShowFor must run first: it stores the callback and new-node flag, sets the
 * toggles to the current type and replaces the node editor panel with this one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GARVINOR;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class AINodeTypeListPanel : UIPanel {

		// Delegate
		public delegate void OnValueSelectedDlg(AINodeType selectedValue);

		// Private fields
		private OnValueSelectedDlg onValueSelected;
		[SerializeField] private Toggle actionToggle;
		[SerializeField] private Toggle conditionToggle;
		[SerializeField] private Toggle neutralToggle;
		private bool isNewNode; // If true, cancel also cancels the node editor

		public static AINodeTypeListPanel Instance { get; private set; }
		public AINodeTypeListPanel() { Instance = this; }

		public void ShowFor(AINodeType currentType, bool isNewNode, OnValueSelectedDlg onValueSelectedHandler) {
			this.isNewNode = isNewNode;
			actionToggle.isOn = (currentType == AINodeType.Action);
			conditionToggle.isOn = (currentType == AINodeType.Condition);
			neutralToggle.isOn = (currentType == AINodeType.Neutral);
			onValueSelected = onValueSelectedHandler;

			// Hide node editor panel
			AINodeEditorPanel.Instance.Hide();
			Show();
		}

		public void OnActionSelected() {
			Hide();
			// onValueSelected is invoked without a null check, so it relies on ShowFor having
			// stored a callback.
			onValueSelected.Invoke(AINodeType.Action);
		}

		public void OnConditionSelected() {
			Hide();
			onValueSelected.Invoke(AINodeType.Condition);
		}

		public void OnNeutralSelected() {
			onValueSelected.Invoke(AINodeType.Neutral);
			Hide();
		}

		public void OnCancelButtonClick() {
			Hide();
			// Only for a new node does cancelling also run the node editor panel's own cancel
			// handler.
			if(isNewNode)
				AINodeEditorPanel.Instance.OnCancelButtonClick();
		}
	}
}
