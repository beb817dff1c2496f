/*
 * Edits a working copy of an AI node through four dropdown lists (action, condition, target type,
 * target selector) and a set of filter categories, then passes that copy to a validated callback
 * or calls a cancel callback. For a new node, EditNode first opens the type list, and the chosen
 * type comes back through OnTypeValueSelected. Each value callback writes into the copy, runs
 * ValidateNode to pull the other fields back to allowed values, and calls UpdateFromNode to
 * redraw. It may then open the next dropdown, so a new node is led from one choice to the next.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots {

	public class AINodeEditorPanel : UIPanel {

		/// <summary>
		/// Receives nodeCopy itself, the panel's working instance, so the same object is passed on
		/// every apply.
		/// </summary>
		public delegate void NodeEditionValidatedHandler(AINode node);
		public delegate void NodeEditionCancelledHandler();

		// --------------------------------------------------------------
		// PARAMETERS
		// --------------------------------------------------------------

		private NodeEditionValidatedHandler onNodeEditionValidated = null;
		/// <summary>
		/// Both callbacks are one-shot: Apply or Cancel invokes the matching one and sets it back
		/// to null.
		/// </summary>
		private NodeEditionCancelledHandler onNodeEditionCancelled = null;
		/// <summary>
		/// Group containers shown or hidden according to the node type and the valid target
		/// options.
		/// </summary>
		[SerializeField] private RectTransform actionGroupRectTfm;
		[SerializeField] private RectTransform conditionGroupRectTfm;
		[SerializeField] private RectTransform targetTypeGroupRectTfm;
		[SerializeField] private RectTransform targetSelectorGroupRectTfm;
		/// <summary>
		/// Each button animator gets a "Selected" bool that follows whether its dropdown list is
		/// open.
		/// </summary>
		[SerializeField] private Animator actionButtonAnim;
		[SerializeField] private Animator conditionButtonAnim;
		[SerializeField] private Animator targetTypeButtonAnim;
		[SerializeField] private Animator targetSelectorButtonAnim;
		[SerializeField] private AINodeActionUIList actionList;
		[SerializeField] private AINodeConditionUIList conditionList;
		[SerializeField] private AINodeTargetTypeUIList targetTypeList;
		[SerializeField] private AINodeTargetSelectorUIList targetSelectorList;
		[SerializeField] private AINodeTargetFilterCategoryUIList filterCategoryList;
		[SerializeField] private RectTransform noFilterMessage;
		[SerializeField] private Image actionIcon;
		[SerializeField] private Text actionLabel;
		[SerializeField] private RectTransform selectActionLabel;
		[SerializeField] private Image conditionIcon;
		[SerializeField] private Text conditionLabel;
		[SerializeField] private RectTransform selectConditionLabel;
		[SerializeField] private Toggle negativeConditionToggle;
		[SerializeField] private Image targetTypeIcon;
		[SerializeField] private Text targetTypeLabel;
		[SerializeField] private RectTransform selectTargetTypeLabel;
		[SerializeField] private Image targetSelectorIcon;
		[SerializeField] private Text targetSelectorLabel;
		[SerializeField] private RectTransform selectTargetSelectorLabel;
		[SerializeField] private Button applyButton;

		/// <summary>
		/// A single instance reused for every edit; EditNode loads it with Copy, and all picks
		/// write into it rather than into the node passed to EditNode.
		/// </summary>
		private AINode nodeCopy = new AINode();
		bool isNewNode;
		/// <summary>
		/// True between EditNode and Apply/Cancel; ShowIfNeeded uses it to re-show the panel only
		/// during an edit.
		/// </summary>
		bool isEditing;
		/// <summary>
		/// While a flag is false, its field shows its "select" prompt instead of a value, and Apply
		/// stays disabled if that field is required.
		/// </summary>
		bool isActionSelected;
		bool isConditionSelected;
		bool isTargetTypeSelected;
		bool isTargetSelectorSelected;
		/// <summary>
		/// Gathers the filters checked across all category elements in GetSelectedFilters.
		/// </summary>
		List<AINodeTargetFilter> selectedFilters = null;

		/// <summary>
		/// Assigned in the constructor, so the last constructed panel is the one list elements
		/// reach when they report a pick.
		/// </summary>
		public static AINodeEditorPanel Instance { get; private set; }

		public AINodeEditorPanel() {
			Instance = this;
		}

		// --------------------------------------------------------------
		// PUBLIC METHODS
		// --------------------------------------------------------------

		public void EditNode(AINode node, NodeEditionValidatedHandler onNodeEditionValidated = null, NodeEditionCancelledHandler onNodeEditionCancelled = null, bool isNewNode = false) {
			// The panel is hidden while its state is reset and is shown again once every widget
			// has been redrawn.
			Hide();
			nodeCopy.Copy(node, true);
			isEditing = true;
			this.onNodeEditionValidated = onNodeEditionValidated;
			this.onNodeEditionCancelled = onNodeEditionCancelled;
			this.isNewNode = isNewNode;
			// An existing node already has every value chosen, so its fields show their values; a
			// new node starts with all four flags false, so each field shows its prompt and Apply
			// stays disabled until the picks are made.
			isActionSelected = !this.isNewNode;
			isConditionSelected = !this.isNewNode;
			isTargetTypeSelected = !this.isNewNode;
			isTargetSelectorSelected = !this.isNewNode;
			UpdateFromNode();
			// Closes dropdowns that a previous edit may have left open.
			actionList.Hide();
			conditionList.Hide();
			targetTypeList.Hide();
			targetSelectorList.Hide();
			Show();
			if (this.isNewNode) {
				// The type pick arrives in OnTypeValueSelected, which continues the setup.
				AINodeTypeListPanel.Instance.ShowFor(nodeCopy.Type, this.isNewNode, OnTypeValueSelected);
			}
		}

		/// <summary>
		/// A type change can leave the action, targets, condition or filters invalid, so
		/// ValidateNode runs before the redraw.
		/// </summary>
		void OnTypeValueSelected(AINodeType type) {
			nodeCopy.Type = type;
			ValidateNode();
			UpdateFromNode();
			Show();
			// Auto select dropdowns
			if (isNewNode) {
				// For a new node, an action node opens the action list, and a condition node opens
				// the target type list first, because the condition list comes last in the chain.
				// A neutral node has nothing to pick, so it is applied at once, which closes the
				// panel.
				switch (nodeCopy.Type) {
				case AINodeType.Action:
					OnActionButtonClick();
					break;
				case AINodeType.Condition:
					OnTargetTypeButtonClick();
					break;
				case AINodeType.Neutral:
					// No selection needed
					OnApplyButtonClick();
					break;
				}
			}
		}

		public void ShowIfNeeded() {
			// A neutral node never re-shows the panel, even during an edit.
			if (nodeCopy.Type == AINodeType.Neutral) return;
			if (isEditing) {
				Show();
			}
		}

		/// <summary>
		/// Moves each field of the copy back into the options allowed by the current settings, in a
		/// fixed order: action, target type, target selector, condition, then filters, so each
		/// GetValid call sees the fields already corrected above it. A field whose value is still
		/// allowed is kept. Otherwise it takes the first valid option, or a fixed default when
		/// there is none. For example, with valid actions [A, B] and current C, the action becomes
		/// A.
		/// </summary>
		void ValidateNode() {
			if (nodeCopy.Type == AINodeType.Action) {
				List<AINodeAction> validActions = nodeCopy.GetValidActions();
				if (!validActions.Contains(nodeCopy.Action)) {
					if (validActions.Count > 0) {
						nodeCopy.Action = validActions[0];
					} else {
						nodeCopy.Action = AINodeAction.Idle;
					}
				}
			}
			List<AINodeTargetType> validTypes = nodeCopy.GetValidTargetTypes();
			if (!validTypes.Contains(nodeCopy.TargetType)) {
				if (validTypes.Count > 0) {
					nodeCopy.TargetType = validTypes[0];
				} else {
					nodeCopy.TargetType = AINodeTargetType.Self;
				}
			}
			List<AINodeTargetSelector> validSelectors = nodeCopy.GetValidTargetSelectors();
			if (!validSelectors.Contains(nodeCopy.TargetSelector)) {
				if (validSelectors.Count > 0) {
					nodeCopy.TargetSelector = validSelectors[0];
				} else {
					nodeCopy.TargetSelector = AINodeTargetSelector.Any;
				}
			}
			// Only condition nodes have their condition corrected; on other types the condition is
			// left as it is.
			if (nodeCopy.Type == AINodeType.Condition) {
				List<AINodeCondition> validConditions = nodeCopy.GetValidConditions();
				if (!validConditions.Contains(nodeCopy.Condition)) {
					if (validConditions.Count > 0) {
						nodeCopy.Condition = validConditions[0];
					} else {
						nodeCopy.Condition = AINodeCondition.Exists;
					}
				}
			}
			List<AINodeTargetFilter> validFilters = nodeCopy.GetValidTargetFilters();
			// Removing in place and stepping i back keeps the next filter from being skipped. With
			// filters [x, y] and x invalid, x is removed at i=0, i goes to -1 and then to 0, and y
			// is checked at index 0.
			for (int i=0; i<nodeCopy.TargetFilters.Count; i++) {
				AINodeTargetFilter filter = nodeCopy.TargetFilters[i];
				if (!validFilters.Contains(filter)) {
					nodeCopy.TargetFilters.Remove(filter);
					i--;
				}
			}
		}

		/// <summary>
		/// Redraws every widget from the copy and the selection flags and recomputes whether Apply
		/// is enabled; it never changes the node itself.
		/// </summary>
		public void UpdateFromNode() {
			DropDown.HideDisplayedDropDown();
			// Neutral matches no case, so both the action and condition groups keep whatever
			// visibility they had before.
			switch (nodeCopy.Type) {
			case AINodeType.Action:
				actionGroupRectTfm.Show(false);
				conditionGroupRectTfm.Hide(false);
				selectActionLabel.SetVisibility(!isActionSelected, false);
				actionLabel.rectTransform.SetVisibility(isActionSelected, false);
				actionIcon.rectTransform.SetVisibility(isActionSelected, false);
				if (isActionSelected) {
					actionLabel.text = nodeCopy.Action.ToString();
					actionIcon.sprite = GladiabotsGame.Instance.GetActionSprite(nodeCopy.Action);
					// The icon is hidden again when the value has no sprite, even though the line
					// above made it visible.
					actionIcon.rectTransform.SetVisibility(actionIcon.sprite != null, false);
				} 
				break;
			case AINodeType.Condition:
				actionGroupRectTfm.Hide(false);
				conditionGroupRectTfm.Show(false);
				selectConditionLabel.SetVisibility(!isConditionSelected, false);
				conditionLabel.rectTransform.SetVisibility(isConditionSelected, false);
				conditionIcon.rectTransform.SetVisibility(isConditionSelected, false);
				if (isConditionSelected) {
					conditionLabel.text = nodeCopy.Condition.ToString();
					conditionIcon.sprite = GladiabotsGame.Instance.GetConditionSprite(nodeCopy.Condition);
					conditionIcon.rectTransform.SetVisibility(conditionIcon.sprite != null, false);
				}
				negativeConditionToggle.isOn = nodeCopy.NegativeCondition;
				break;
			}
			// The target type group, and likewise the selector group below, appears only when the
			// copy offers at least one option for it.
			bool hasTargetType = nodeCopy.GetValidTargetTypes().Count > 0;
			targetTypeGroupRectTfm.SetVisibility(hasTargetType, false);
			if (hasTargetType) {
				selectTargetTypeLabel.SetVisibility(!isTargetTypeSelected, false);
				targetTypeLabel.rectTransform.SetVisibility(isTargetTypeSelected, false);
				targetTypeIcon.rectTransform.SetVisibility(isTargetTypeSelected, false);
				if (isTargetTypeSelected) {
					targetTypeLabel.text = nodeCopy.TargetType.ToString();
					targetTypeIcon.sprite = GladiabotsGame.Instance.GetTargetTypeSprite(nodeCopy.TargetType);
					targetTypeIcon.rectTransform.SetVisibility(targetTypeIcon.sprite != null, false);
				}
			}
			bool hasTargetSelector = nodeCopy.GetValidTargetSelectors().Count > 0;
			targetSelectorGroupRectTfm.SetVisibility(hasTargetSelector, false);
			if (hasTargetSelector) {
				selectTargetSelectorLabel.SetVisibility(!isTargetSelectorSelected, false);
				targetSelectorLabel.rectTransform.SetVisibility(isTargetSelectorSelected, false);
				targetSelectorIcon.rectTransform.SetVisibility(isTargetSelectorSelected, false);
				if (isTargetSelectorSelected) {
					targetSelectorLabel.text = nodeCopy.TargetSelector.ToString();
					targetSelectorIcon.sprite = GladiabotsGame.Instance.GetTargetSelectorSprite(nodeCopy.TargetSelector);
					targetSelectorIcon.rectTransform.SetVisibility(targetSelectorIcon.sprite != null, false);
				}
			}
			// Content lists
			List<AINodeTargetFilterCategory> filterCategories = nodeCopy.GetValidTargetFilterCategories();
			// With no valid filter category, a message replaces the filter list.
			noFilterMessage.SetVisibility(filterCategories.Count == 0, false);
			filterCategoryList.SetVisibility(filterCategories.Count > 0);
			if (filterCategories.Count > 0) {
				filterCategoryList.SetData(filterCategories);
				// Runs after SetData so the freshly filled category elements get the copy's
				// current filters checked.
				SelectFilters(nodeCopy.TargetFilters);
			}
			// Every shown target field must be picked, and so must the main field that matches the
			// type. A new condition node with target type and selector picked but no condition
			// stays disabled. A neutral node matches neither main clause and so is never enabled
			// here; it is applied directly from OnTypeValueSelected.
			applyButton.interactable = 
				(isTargetTypeSelected || !hasTargetType) && 
				(isTargetSelectorSelected || !hasTargetSelector) &&
				((nodeCopy.Type == AINodeType.Action && isActionSelected) || (nodeCopy.Type == AINodeType.Condition && isConditionSelected));
		}

		/// <summary>
		/// Passes the full filter list to every category element; each checks the filters it holds,
		/// then opens or collapses.
		/// </summary>
		void SelectFilters(List<AINodeTargetFilter> filters) {
			for (int i=0; i<filterCategoryList.GetElementCount(); i++) {
				AINodeTargetFilterCategoryUIListElement element = filterCategoryList.GetElement(i) as AINodeTargetFilterCategoryUIListElement;
				element.SelectFilters(filters);
			}
		}
		/// <summary>
		/// Appends each category element's selected filters in list order, so the result follows
		/// the category order of the list.
		/// </summary>
		List<AINodeTargetFilter> GetSelectedFilters() {
			Plugins.Collection.CollectionTools.Init(ref selectedFilters, null);
			for (int i=0; i<filterCategoryList.GetElementCount(); i++) {
				AINodeTargetFilterCategoryUIListElement element = filterCategoryList.GetElement(i) as AINodeTargetFilterCategoryUIListElement;
				selectedFilters.AddRange(element.GetSelectedFilters());
			}
			return selectedFilters;
		}

		// --------------------------------------------------------------
		// UI CALLBACKS
		// --------------------------------------------------------------

		void HideAllDropDowns() {
			// Closes all four lists and clears every button's Selected flag, so at most one
			// dropdown is open after a button click.
			actionList.Hide();
			conditionList.Hide();
			targetTypeList.Hide();
			targetSelectorList.Hide();
			actionButtonAnim.SetBool("Selected", false);
			conditionButtonAnim.SetBool("Selected", false);
			targetTypeButtonAnim.SetBool("Selected", false);
			targetSelectorButtonAnim.SetBool("Selected", false);
		}

		public void OnConditionButtonClick() {
			// When the list is about to open, it is refilled with the options valid for the copy
			// and the others are closed. ToggleVisibility then opens it, or closes it if it was
			// already open, and the button flag follows the result.
			if (!conditionList.IsShown()) {
				conditionList.SetData(nodeCopy.GetValidConditions());
				HideAllDropDowns();
			}
			conditionList.ToggleVisibility();
			conditionButtonAnim.SetBool("Selected", conditionList.IsShown());
		}

		public void OnConditionValueSelected(AINodeCondition condition) {
			conditionList.Hide();
			conditionButtonAnim.SetBool("Selected", false);
			// The field is marked picked even when the value is unchanged. For an existing node,
			// picking the same value again returns without validating or redrawing, since its flag
			// was already true. A new node always redraws so its prompt gives way to the value.
			isConditionSelected = true;
			if (condition == nodeCopy.Condition && !isNewNode) return;
			nodeCopy.Condition = condition;
			ValidateNode();
			UpdateFromNode();
		}

		public void OnActionButtonClick() {
			if (!actionList.IsShown()) {
				actionList.SetData(nodeCopy.GetValidActions());
				HideAllDropDowns();
			}
			actionList.ToggleVisibility();
			actionButtonAnim.SetBool("Selected", actionList.IsShown());
		}

		public void OnActionValueSelected(AINodeAction action) {
			actionList.Hide();
			actionButtonAnim.SetBool("Selected", false);
			isActionSelected = true;
			if (action == nodeCopy.Action && !isNewNode) return;
			nodeCopy.Action = action;
			ValidateNode();
			UpdateFromNode();
			// Auto show next selection if needed
			if (nodeCopy.GetValidTargetTypes().Count > 0) {
				OnTargetTypeButtonClick();
			} else if (nodeCopy.GetValidTargetSelectors().Count > 0) {
				OnTargetSelectorButtonClick();
			}
		}

		public void OnTargetTypeButtonClick() {
			if (!targetTypeList.IsShown()) {
				targetTypeList.SetData(nodeCopy.GetValidTargetTypes());
				HideAllDropDowns();
			}
			targetTypeList.ToggleVisibility();
			targetTypeButtonAnim.SetBool("Selected", targetTypeList.IsShown());
		}

		public void OnTargetTypeValueSelected(AINodeTargetType targetType) {
			targetTypeList.Hide();
			targetTypeButtonAnim.SetBool("Selected", false);
			isTargetTypeSelected = true;
			if (targetType == nodeCopy.TargetType && !isNewNode) return;
			nodeCopy.TargetType = targetType;
			ValidateNode();
			UpdateFromNode();
			// Auto show next selection if needed
			if (nodeCopy.GetValidTargetSelectors().Count > 0) {
				OnTargetSelectorButtonClick();
			} else if (nodeCopy.Type == AINodeType.Condition) {
				OnConditionButtonClick();		
			}
		}

		public void OnTargetSelectorButtonClick() {
			if (!targetSelectorList.IsShown()) {
				targetSelectorList.SetData(nodeCopy.GetValidTargetSelectors());
				HideAllDropDowns();
			}
			targetSelectorList.ToggleVisibility();
			targetSelectorButtonAnim.SetBool("Selected", targetSelectorList.IsShown());
		}

		public void OnTargetSelectorValueSelected(AINodeTargetSelector targetSelector) {
			targetSelectorList.Hide();
			targetSelectorButtonAnim.SetBool("Selected", false);
			isTargetSelectorSelected = true;
			// Unlike the other value callbacks, this one has no early return, so the same selector
			// still validates and redraws.
			nodeCopy.TargetSelector = targetSelector;
			ValidateNode();
			UpdateFromNode();
			// Auto show next selection if needed
			if (nodeCopy.Type == AINodeType.Condition) {
				OnConditionButtonClick();		
			}
		}

		public void OnApplyButtonClick() {
			// The negation toggle and the checked filters are read into the copy only here, and a
			// last validation drops any filter that is not valid for the final settings.
			nodeCopy.NegativeCondition = negativeConditionToggle.isOn;
			Plugins.Collection.CollectionTools.Init(ref nodeCopy.TargetFilters, GetSelectedFilters());
			ValidateNode();
			if (onNodeEditionValidated != null) {
				onNodeEditionValidated(nodeCopy);
				onNodeEditionValidated = null;
			}
			isEditing = false;
			Hide();
		}

		/// <summary>
		/// The copy keeps its edits after a cancel; the next EditNode overwrites it with Copy.
		/// </summary>
		public void OnCancelButtonClick() {
			if (onNodeEditionCancelled != null) {
				onNodeEditionCancelled();
				onNodeEditionCancelled = null;
			}
			isEditing = false;
			Hide();
		}


	}

}
