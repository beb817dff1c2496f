/*
 * One output slot of a node viewer. It either draws an existing link as a stretched, rotated line
 * toward the linked node's input slot, or offers an empty handle from which a new link is dragged.
 * Init picks the mode from whether a linked viewer is passed. LateUpdate then keeps a link line
 * aimed at its target, redrawing only when an endpoint moved. Dragging from an empty slot makes
 * the line follow the pointer; releasing asks AIViewer.AddNode for a node at that point.
 * AINodeViewer.OnDrop calls LinkTo to connect the slot to the node it was dropped on. Every
 * editing entry point returns early while aiViewer.ReadOnly is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.Vector;

namespace GARVINOR.Games.Gladiabots {
	public class AINodeOutput : AdvancedUIMonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
		#region Public events
		#endregion



		#region Public properties
		public AINodeViewer ParentNodeViewer { get; private set; }
		public AINodeViewer LinkedNodeViewer { get; private set; }
		public bool IsDraggingLink { get; private set; }

		public RectTransform IconRT { get { return iconRT;} }
		#endregion



		#region Editor fields
		[SerializeField]
		private RectTransform linkRT;
		[SerializeField]
		private RectTransform linkDeleteIconRT;
		[SerializeField]
		private RectTransform iconRT;
		[SerializeField]
		private GameObject dragZone;
		#endregion



		#region Private fields
		private AIViewer aiViewer;

		private Vector3 previousLinkStartPosition;
		private Vector3 previousLinkEndPosition;
		#endregion



		#region Public methods
		public void Init(AIViewer aiViewer, AINodeViewer parentNodeViewer, AINodeViewer linkedNodeViewer = null) {
			this.aiViewer = aiViewer;
			ParentNodeViewer = parentNodeViewer;
			LinkedNodeViewer = linkedNodeViewer;
			IsDraggingLink = false;
			// The plus-style icon is shown only on an empty slot, and the link line only on a
			// linked one.
			iconRT.SetVisibility(linkedNodeViewer == null);
			linkRT.SetVisibility(linkedNodeViewer != null);

			// The delete button appears only on a linked slot in an editable AI.
			SetDeleteButtonVisibility(linkedNodeViewer != null && !aiViewer.ReadOnly);
			// Forced so the line is drawn even when the cached endpoint positions from an earlier
			// Init happen to match the current ones.
			UpdateLinkVector(true);
			// Only empty slots expose the drag zone, so only they can start a new link.
			SetDraggability(linkedNodeViewer == null);
		}

		public void SetDeleteButtonVisibility(bool visibility) {
			linkDeleteIconRT.SetVisibility(visibility);
		}


		/// <summary>
		/// Delegates to the parent viewer, which updates the model, rebuilds its outputs and saves.
		/// </summary>
		public void LinkTo(AINodeViewer nodeViewer) {
			if (aiViewer.ReadOnly) {
				return;
			}

			ParentNodeViewer.LinkTo(nodeViewer);
		}
		public void OnDeleteButtonClick() {
			if (aiViewer.ReadOnly) {
				return;
			}

			DeleteLink();
		}

		public void UpdateLinkPosition(Vector3 endPosition) {
			Vector3 delta = endPosition - linkRT.position;
			// Divides by lossyScale.x to turn world distance into local sizeDelta units; a world
			// distance of 200 at scale 2 gives a line height of 100. Only X and Y count.
			float magnitude = delta.ToXYVector2().magnitude / linkRT.lossyScale.x;

			linkRT.sizeDelta = new Vector2(
				linkRT.sizeDelta.x,
				magnitude
			);
			// Signed Z rotation: for a target to the right, delta (100,0), -delta makes 90 degrees
			// with up and the sign of x keeps it +90. A target straight below gives 0.
			linkRT.eulerAngles = Mathf.Sign(delta.x) * Vector3.Angle(Vector3.up, -delta) * Vector3.forward;
			// Keeps the delete icon upright whatever the line's rotation.
			linkDeleteIconRT.rotation = Quaternion.identity;
		}
		#endregion



		#region Private methods
		private void DeleteLink() {
			if (aiViewer.ReadOnly) {
				Debug.LogWarning("AINodeOutput.DeleteLink: READ ONLY!");
				return;
			}

			if (LinkedNodeViewer == null) {
				Debug.LogWarning("AINodeOutput.DeleteLink: NO LINKED NODE!");
				return;
			}
			// Removes the link by the linked node's ID through the parent viewer, which rebuilds
			// outputs and saves.
			ParentNodeViewer.Unlink(LinkedNodeViewer.Node.ID);
		}

		private void UpdateLinkVector(bool forceUpdate = false) {
			if (LinkedNodeViewer != null && !IsDraggingLink) {
				Vector3 startPosition = linkRT.position;
				Vector3 endPosition = LinkedNodeViewer.GetInputPosition();

				// Skips redrawing when neither endpoint moved since the last draw, unless forced.
				if (!forceUpdate && startPosition == previousLinkStartPosition && endPosition == previousLinkEndPosition) {
					return;
				}
				UpdateLinkPosition(endPosition);
				linkRT.Show();
				iconRT.Hide();
				previousLinkStartPosition = startPosition;
				previousLinkEndPosition = endPosition;
			}
		}
		#endregion



		#region Event handlers
		private void LateUpdate() {
			UpdateLinkVector();
		}


		public void OnBeginDrag(PointerEventData data) {
			if (aiViewer.ReadOnly) {
				return;
			}

			if (LinkedNodeViewer != null) {
				return;
			}
			linkRT.Show();
			IsDraggingLink = true;
		}
		public void OnDrag(PointerEventData data) {
			if (aiViewer.ReadOnly) {
				return;
			}

			if (LinkedNodeViewer != null) {
				return;
			}
			Vector3 worldPos;

			// Projects the screen point onto the NodesContainer plane with the press camera; if
			// the projection fails, the line keeps its last shape.
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle(aiViewer.NodesContainer, data.position, data.pressEventCamera, out worldPos)) {
				UpdateLinkPosition(worldPos);
			}
		}
		public void OnEndDrag(PointerEventData eventData) {
			if (aiViewer.ReadOnly) {
				return;
			}

			if (LinkedNodeViewer != null) {
				return;
			}
			// Passes the release screen position and the parent's node to AddNode, then ends the
			// drag state and hides the temporary line.
			aiViewer.AddNode(eventData.position, ParentNodeViewer.Node);
			IsDraggingLink = false;
			linkRT.Hide();
		}
		#endregion



		#region Coroutines
		#endregion

		public void SetDraggability(bool draggable) {
			dragZone.SetActive(draggable);
		}
	}
}
