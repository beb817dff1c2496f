/*
 * Tints a node's input slot with highlightColor while the pointer hovers over it during a drag
 * that started from an output of another node viewer. It restores the slot's original color when
 * the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.Pooling;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Vector;
using GARVINOR.Plugins.String;
using GARVINOR.Plugins.Camera;

namespace GARVINOR.Games.Gladiabots {
	public class AINodeInput : AdvancedUIMonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

		#region Public properties

		#endregion



		#region Editor fields

		#endregion



		#region Private fields

		[SerializeField]
		private AINodeViewer parentNodeViewer;
		[SerializeField]
		private Color highlightColor;


		private Image image;
		private Color normalColor;
		#endregion



		#region Properties
		public AINodeViewer ParentNodeViewer { get { return parentNodeViewer;} }


		#endregion



		#region Unity methods

		protected override void Awake() {
			base.Awake();
			image = GetComponent<Image>();
			// The Image color read here, at Awake, is the value OnPointerExit restores, so later
			// tints are undone back to it.
			normalColor = image.color;
		}
		#endregion



		#region Public methods
		public void OnPointerEnter(PointerEventData eventData) {
			AINodeOutput output = GetOutputFromEvent(eventData);

			if (output != null) {
				image.color = highlightColor;
			}
		}

		public void OnPointerExit(PointerEventData eventData) {
			// Resets unconditionally, so leaving the slot also clears a tint that was never
			// applied.
			image.color = normalColor;
		}
		#endregion



		#region Private methods
		/// <summary>
		/// Returns the dragged AINodeOutput, or null in three cases: nothing is being dragged, the
		/// dragged object has no AINodeOutput, or the output belongs to parentNodeViewer. The last
		/// case keeps a node from highlighting its own input.
		/// </summary>
		private AINodeOutput GetOutputFromEvent(PointerEventData eventData) {
			GameObject drag = eventData.pointerDrag;

			if (drag == null) {
				return null;
			}

			AINodeOutput output = drag.GetComponent<AINodeOutput>();

			if (output == null) {
				return null;
			}

			if (output.ParentNodeViewer == parentNodeViewer) {
				return null;
			}
			return output;
		}
		#endregion



		#region Event handlers
		#endregion



		#region Coroutines
		#endregion
	}
}
