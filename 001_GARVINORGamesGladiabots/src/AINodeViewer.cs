/*
 * Displays one AINode in the AI graph editor. It mirrors the node's position, type icons, target
 * selector, filters and status onto the UI, and owns pooled AINodeOutput slots rebuilt from
 * Node.OutputIDs. Input arrives through pointer handlers and through drag events from a
 * GUIController. Clicks select, double clicks edit, and dropping an output creates a link.
 * Dragging moves the node together with children it alone parents. Model edits go through the
 * AIViewer, which saves after SetNode, LinkTo, Unlink and the end of a drag. Init must follow
 * Awake and precede other calls, since nearly every method reads aiViewer or Node.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Serialization;
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Vector;
using GARVINOR.Plugins.String;
using GARVINOR.Plugins.Camera;

namespace GARVINOR.Games.Gladiabots {
	public class AINodeViewer : AdvancedUIMonoBehaviour, IDropHandler, IPointerDownHandler, IPointerUpHandler {

		#region Public events
		public delegate void EditionCompleteHandler();
		#endregion



		#region Public properties
		public List<AINodeOutput> Outputs { get; private set; }

		public AINode Node { get; private set; }
		#endregion



		#region Static fields
		/// <summary>
		/// Shared by all viewers: records which viewers one MoveBy cascade has already moved, so a
		/// node reached by several paths or a cycle moves only once.
		/// </summary>
		private static List<AINodeViewer> alreadyMovedNodes = new List<AINodeViewer>();
		#endregion



		#region Editor fields
		[SerializeField]
		private RectTransform outputsContainerRT;
		[SerializeField]
		private GameObject outputPfb;
		[SerializeField]
		private Text titleLabel;
		[SerializeField]
		[FormerlySerializedAs("toStringContainer")]
		private RectTransform tooltipContainer;
		[SerializeField]
		[FormerlySerializedAs("toStringLabel")]
		private Text tooltipLabel;
		[SerializeField]
		private RectTransform iconsRectTfm;
		[SerializeField]
		private Image actionIcon;
		[SerializeField]
		private Image conditionIcon;
		[SerializeField]
		private Image negativeConditionIcon;
		[SerializeField]
		private Image targetTypeIcon;
		[SerializeField]
		private RectTransform targetSelectorIconContainer;
		[SerializeField]
		private Image targetSelectorIcon;
		[SerializeField]
		private Image[] targetParamsIcons;
		[SerializeField]
		private RectTransform targetParamsIconsRectTfm;
		[SerializeField]
		[FormerlySerializedAs("typeBackground")]
		private AINodeTypeViewerConfig[] typeConfigs;
		[SerializeField]
		private AINodeStatusAppearance[] statusAppearances;
		[SerializeField]
		private Vector2 duplicatePositionOffset;
		[SerializeField]
		private Vector2 childPositionOffset;

		[SerializeField]
		private RectTransform inputSlotRT;
		[SerializeField]
		private RectTransform inputIconRT;
		[SerializeField]
		[FormerlySerializedAs("dragZone")]
		private GUIController dragController;
		/// <summary>
		/// Seconds within which a second click counts as a double click.
		/// </summary>
		[SerializeField]
		private float doubleClickTimeout;
		#endregion



		#region Private fields
		private Animator selectAnim;
		private Color originalColor;
		private AIViewer aiViewer;
		private bool selectability;
		/// <summary>
		/// realtimeSinceStartup of the last handled click; it starts at 0.
		/// </summary>
		private float previousClickTime;
		#endregion



		#region Unity methods
		protected override void Awake() {
			base.Awake();
			selectAnim = GetComponent<Animator>();
			Outputs = new List<AINodeOutput>(); 
			dragController.OnDragStart += OnDragStart;
			dragController.OnDragged += OnDragged;
			dragController.OnDragEnd += OnDragEnd;
		}
		#endregion



		#region Public methods
		public void Init(AIViewer aiViewer, AINode node) {
			name = string.Format("AINodeViewer_{0}", node.ID);
			this.aiViewer = aiViewer;
			Node = node;
			UpdateFromNode();

			// Clears all three animator flags so a reused viewer starts unselected and without
			// status. Parameters are only set on an initialized Animator.
			if (selectAnim.isInitialized) {
				selectAnim.SetBool("IsSelected", false);
				selectAnim.SetBool("IsValid", false);
				selectAnim.SetBool("IsInvalid", false);
			}
			SetSelectability(true);
			// Read-only AIs can't be rearranged by dragging.
			SetDraggability(!this.aiViewer.ReadOnly);
		}

		public void UpdateFromNode() {
			RectTfm.localPosition = Node.Position.ToXYVector3();
			titleLabel.gameObject.SetActive(Node.Type == AINodeType.Root);
			iconsRectTfm.SetVisibility(Node.Type != AINodeType.Root);
			actionIcon.gameObject.SetActive(Node.Type == AINodeType.Action);
			conditionIcon.gameObject.SetActive(Node.Type == AINodeType.Condition);
			targetTypeIcon.gameObject.SetActive(Node.Type == AINodeType.Condition || Node.Type == AINodeType.Action);
			targetSelectorIconContainer.SetVisibility(Node.Type == AINodeType.Condition || Node.Type == AINodeType.Action);
			targetParamsIconsRectTfm.SetVisibility(Node.Type == AINodeType.Condition || Node.Type == AINodeType.Action);

			// Every refresh hides the tooltip; selection or hover shows it again.
			SetTooltipVisibility(false);
			switch (Node.Type) {
				case AINodeType.Root:
					titleLabel.text = aiViewer.AI.Name;
					break;
				case AINodeType.Neutral:
					break;
				case AINodeType.Action:
					actionIcon.sprite = GladiabotsGame.Instance.GetActionSprite(Node.Action);
					actionIcon.rectTransform.SetVisibility(actionIcon.sprite != null);
					break;
				case AINodeType.Condition:
					conditionIcon.sprite = GladiabotsGame.Instance.GetConditionSprite(Node.Condition);
					conditionIcon.rectTransform.SetVisibility(conditionIcon.sprite != null);
					negativeConditionIcon.enabled = Node.NegativeCondition;
					break;
			}

			// Target visuals apply only to Action and Condition nodes.
			if (Node.Type != AINodeType.Root && Node.Type != AINodeType.Neutral) {
				// The target type icon shows only if the node has at least one valid target type
				// and a sprite was found; otherwise it stays hidden.
				bool isTargetTypeIconVisible = (Node.GetValidTargetTypes().Count > 0);

				if (isTargetTypeIconVisible) {
					targetTypeIcon.sprite = GladiabotsGame.Instance.GetTargetTypeSprite(Node.TargetType);
				}
				targetTypeIcon.rectTransform.SetVisibility(isTargetTypeIconVisible && targetTypeIcon.sprite != null);

				if (Node.TargetSelector != AINodeTargetSelector.Undefined) {
					targetSelectorIcon.sprite = GladiabotsGame.Instance.GetTargetSelectorSprite(Node.TargetSelector);
					targetSelectorIconContainer.SetVisibility(targetSelectorIcon.sprite != null);
				} else {
					targetSelectorIconContainer.Hide();
				}

				int filtersCount = 0;
				// Shows one icon per filter up to the number of icon slots. With 3 slots and 5
				// filters only the first 3 appear; with 0 filters the container is hidden.
				for (int i = 0; i < targetParamsIcons.Length; i++) {
					bool iconVisibility = (i < Node.TargetFilters.Count);

					targetParamsIcons[i].gameObject.SetActive(iconVisibility);
					if (iconVisibility) {
						targetParamsIcons[i].sprite = GladiabotsGame.Instance.GetTargetFilterSprite(Node.TargetFilters[i]);
						filtersCount++;
					}
				}
				targetParamsIconsRectTfm.SetVisibility(filtersCount > 0);
			}

			// Root has no input slot, so nothing can link into it.
			inputIconRT.SetVisibility(Node.Type != AINodeType.Root);
			UpdateAppearanceFromNodeType();
		}

		public void UpdateAppearanceFromNodeType() {
			// Shows only backgrounds whose Type matches and takes the size from the match. If
			// several configs match, the last one sets the size; if none match, the size is left
			// as it was.
			for (int i = 0; i < typeConfigs.Length; i++) {
				AINodeTypeViewerConfig typeConfig = typeConfigs[i];

				typeConfig.BackgroundRectTfm.SetVisibility(typeConfig.Type == Node.Type);
				if (typeConfig.Type == Node.Type) {
					RectTfm.sizeDelta = typeConfig.Size;
				}
			}
		}

		public void UpdateAppearanceFromNodeStatus(AINodeStatus nodeStatus) {
			// Root never shows a valid or invalid status.
			if (Node.Type == AINodeType.Root) {
				return;
			}

			if (selectAnim.isInitialized) {
				selectAnim.SetBool("IsValid", nodeStatus == AINodeStatus.Valid);
				selectAnim.SetBool("IsInvalid", nodeStatus == AINodeStatus.Invalid);
			}
		}

		/// <summary>
		/// Recycles all outputs and rebuilds them. Each ID in OutputIDs that has a viewer gets one
		/// linked slot, in order, and IDs without a viewer are skipped. One empty slot is added
		/// last for new links. Action nodes return early and end with no outputs.
		/// </summary>
		public void UpdateLinks() {
			for (int i = 0; i < Outputs.Count; i++) {
				GameObjectPoolManager.Instance.Recycle(Outputs[i].gameObject);
			}
			Outputs.Clear();
			if (Node.Type == AINodeType.Action) {
				return;
			}

			for (int i = 0; i < Node.OutputIDs.Count; i++) {
				AINodeViewer nodeViewer = aiViewer.GetNodeViewer(Node.OutputIDs[i]);

				if (nodeViewer == null) {
					continue;
				}
				InstantiateOutput(nodeViewer);
			}
			InstantiateOutput();
		}

		public AINodeOutput InstantiateOutput(AINodeViewer linkedNodeViewer = null) {
			GameObject instance = GameObjectPoolManager.Instance.Instantiate(outputPfb, Vector3.zero, Quaternion.identity);
			RectTransform instanceRT = instance.GetComponent<RectTransform>();

			// Appended last so the slot order matches the order of creation. Scale and sizeDelta
			// are reset because a pooled instance is reused.
			instanceRT.SetParentAndReset(outputsContainerRT);
			instanceRT.SetAsLastSibling();
			instanceRT.localScale = Vector3.one;
			instanceRT.sizeDelta = Vector2.zero;
			AINodeOutput output = instance.GetComponent<AINodeOutput>();

			output.Init(aiViewer, this, linkedNodeViewer);
			Outputs.Add(output);
			return output;
		}

		public Vector3 GetInputPosition() {
			return inputSlotRT.position;
		}
		/// <summary>
		/// Neutral nodes can be duplicated and deleted but not edited; Root allows none of these.
		/// </summary>
		public bool IsEditable() {
			return !aiViewer.ReadOnly && Node.Type != AINodeType.Root && Node.Type != AINodeType.Neutral;
		}
		public bool IsDuplicable() {
			return !aiViewer.ReadOnly && Node.Type != AINodeType.Root;
		}
		public bool IsDeletable() {
			return !aiViewer.ReadOnly && Node.Type != AINodeType.Root;
		}
		public void Edit(EditionCompleteHandler onEditionComplete = null) {
			if (IsEditable()) {
				SetTooltipVisibility(false);
				// On confirm, SetNode refreshes the whole AI view. The viewer for the node's ID is
				// then looked up and selected, rather than this instance, before onEditionComplete
				// runs. On cancel the tooltip is shown again.
				AINodeEditorPanel.Instance.EditNode(Node, delegate(AINode node) {
					SetNode(node);
					AINodeViewer nodeViewer = aiViewer.GetNodeViewer(node.ID);

					nodeViewer.Select();

					if (onEditionComplete != null) {
						onEditionComplete();
					}
				}, delegate() {
					SetTooltipVisibility(true);
				});
			}
		}
		public void ShowOptionsPanel() {
			if (IsEditable()) {
				AINodeOptionsPanel.Instance.OpenForNodeViewer(this);
			}
		}

		public void SetNode(AINode node) {
			// Copies into the existing Node object instead of replacing the reference, then
			// refreshes the AI view and saves.
			Node.Copy(node);

			aiViewer.UpdateFromAI();
			aiViewer.SaveAI();
		}
		/// <summary>
		/// Returns -1 when read-only; otherwise returns DuplicateNode's result for a copy placed at
		/// this node's position plus duplicatePositionOffset.
		/// </summary>
		public int Duplicate() {
			if (aiViewer.ReadOnly) {
				return -1;
			}
			Vector2 position = Node.Position + duplicatePositionOffset;
			return aiViewer.DuplicateNode(Node, position);
		}
		public void Delete() {
			if (aiViewer.ReadOnly) {
				return;
			}
			// Unselects first, so AIViewer does not keep a selection pointing at a viewer being
			// deleted.
			Unselect();
			aiViewer.DeleteNode(this);
		}
		public void LinkTo(AINodeViewer nodeViewer) {
			Node.LinkTo(nodeViewer.Node);
			UpdateLinks();
			aiViewer.SaveAI();
		}
		public void Unlink(int linkedNodeID) {
			Node.Unlink(linkedNodeID);
			UpdateLinks();
			aiViewer.SaveAI();
		}
		#endregion




		#region Event handlers
		/// <summary>
		/// Left empty, but implementing IPointerDownHandler is what lets Unity's event system
		/// deliver OnPointerUp to this object.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData) {
			
		}

		/// <summary>
		/// Read-only AIs only toggle the tooltip on mobile, and the release at the end of a drag is
		/// ignored. Otherwise a click within doubleClickTimeout of the previous one selects and
		/// edits; any other click toggles selection. With a timeout of 0.3, clicks at 10.0 and 10.2
		/// edit. Since the time is updated on every handled click, a third click at 10.35 edits
		/// again.
		/// </summary>
		public void OnPointerUp(PointerEventData eventData) {
			if (!selectability) {
				return;
			}

			if (aiViewer.ReadOnly) {
				if (ApplicationTools.IsMobilePlatform(false)) {
					ToggleTooltipVisibility();
				}
				return;
			}

			if (eventData.dragging) {
				return;
			}
			if (Time.realtimeSinceStartup <= previousClickTime + doubleClickTimeout) {
				if (!IsSelected()) {
					Select();
				}
				Edit();
			} else {
				if (IsSelected()) {
					Unselect();
				} else {
					Select();
				}
			}
			previousClickTime = Time.realtimeSinceStartup;
		}

		public void OnDrop(PointerEventData eventData) {
			// Root refuses incoming links, and drops of this node's own outputs are rejected.
			if (Node.Type == AINodeType.Root) {
				return;
			}
			AINodeOutput output = GetOutputFromEvent(eventData);

			if (output != null) {
				output.LinkTo(this);
			}
		}

		private AINodeOutput GetOutputFromEvent(PointerEventData eventData) {
			GameObject drag = eventData.pointerDrag;

			if (drag == null) {
				return null;
			}

			AINodeOutput output = drag.GetComponent<AINodeOutput>();

			if (output == null) {
				return null;
			}

			if (output.ParentNodeViewer == this) {
				return null;
			}
			return output;
		}

		private void OnDragStart() {
			SetTooltipVisibility(false);
		}
		private void OnDragged(Vector2 worldPosDelta) {
			MoveBy(worldPosDelta);
		}

		/// <summary>
		/// Only the top-level call clears the shared list; recursive calls pass false so the set
		/// spans the whole cascade.
		/// </summary>
		private void MoveBy(Vector2 delta, bool moveLinkedNodesEvenIfNotTheOnlyParent = false, bool resetAlreadyMovedNodes = true) {
			if (resetAlreadyMovedNodes) {
				alreadyMovedNodes.Clear();
			}

			if (alreadyMovedNodes.Contains(this)) {
				return;
			}

			// Negligible deltas stop here, so no child is moved either.
			if (delta.sqrMagnitude <= Mathf.Epsilon) {
				return;
			}
			Node.Position += delta;
			RectTfm.localPosition = RectTfm.localPosition + delta.ToXYVector3();
			dragController.RectTfm.localPosition = Vector3.zero; // Reset drag controller to center. 
			alreadyMovedNodes.Add(this);

			for (int i = 0; i < Outputs.Count; i++) {
				AINodeViewer otherNodeViewer = Outputs[i].LinkedNodeViewer;

				if (otherNodeViewer != null) {
					// A direct child follows only if this is its sole parent (fewer than 2
					// parents). Recursive calls pass true, so deeper descendants follow
					// regardless. Dragging A with child B (one parent) and grandchild C (two
					// parents) moves B and C; if B had two parents, neither would move.
					if (moveLinkedNodesEvenIfNotTheOnlyParent || aiViewer.AI.GetNodeParentsCount(otherNodeViewer.Node.ID) < 2) {
						otherNodeViewer.MoveBy(delta, true, false);
					}
				}
			}
		}

		private void OnDragEnd() {
			// Saves once per drag rather than on every moved frame.
			aiViewer.SaveAI();

			if (IsSelected()) {
				SetTooltipVisibility(true);
			}
		}
		#endregion



		#region Public methods
		public void Select() {
			if (IsSelected()) {
				return;
			}
			// Root can never be selected.
			if (Node.Type == AINodeType.Root) {
				return;
			}
			aiViewer.SelectNodeViewer(this);
			if (selectAnim.isInitialized) {
				selectAnim.SetBool("IsSelected", true);
			}
			SetTooltipVisibility(true);
		}
		public void Unselect() {
			if (!IsSelected()) {
				return;
			}
			aiViewer.UnselectNodeViewer(this);
			if (selectAnim.isInitialized) {
				selectAnim.SetBool("IsSelected", false);
			}
			SetTooltipVisibility(false);
		}

		public bool IsSelected() {
			// Selection is derived from AIViewer's single SelectedNodeViewer, so at most one
			// viewer reports itself selected.
			return aiViewer.SelectedNodeViewer == this;
		}

		public void SetSelectability(bool selectability) {
			this.selectability = selectability;
		}

		public void SetDraggability(bool draggability) {
			dragController.enabled = draggability;
		}

		public void SetTooltipVisibilityFromMouseOver(bool visibility) {
			// Hover tooltips are suppressed during, and one frame after, a camera drag; the
			// selected node's tooltip is left as selection set it.
			if (CameraController.Instance.IsDragging || CameraController.Instance.WasDraggingOnPreviousFrame) {
				return;
			}

			if (!IsSelected()) {
				SetTooltipVisibility(visibility);
			}
		}

		public void SetTooltipVisibility(bool visibility) {
			if (visibility) {
				// The text is refreshed only when showing; an empty text keeps the container
				// hidden.
				tooltipLabel.text = Node.ToString();
			}
			tooltipContainer.SetVisibility(visibility && !tooltipLabel.text.IsNullOrEmpty());
		}

		public void ToggleTooltipVisibility() {
			// Toggles based on whether the container is actually shown, not on the last requested
			// state.
			SetTooltipVisibility(!tooltipContainer.IsShown());
		}
		#endregion




		#region Coroutines
		#endregion
	}
}
