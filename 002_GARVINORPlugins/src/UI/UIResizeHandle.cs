/*
 * Dragging this handle resizes and moves another RectTransform. OnBeginDrag takes a snapshot of
 * the pointer position and the resizable's size and position. Each OnDrag then takes the pointer's
 * total movement since that snapshot and applies it through per-axis multipliers, which choose how
 * much the size and the position follow each axis.
 */
using GARVINOR.Plugins.Vector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GARVINOR.Plugins.UI
{
	public class UIResizeHandle : AdvancedUIMonoBehaviour, IDragHandler, IBeginDragHandler
	{
		[SerializeField]
		private RectTransform resizable;
		[SerializeField]
		private float xPositionMultiplier;
		[SerializeField]
		private float xSizeDeltaMutiplier;
		[SerializeField]
		private float yPositionMultiplier;
		[SerializeField]
		private float ySizeDeltaMutiplier;

		/// <summary>
		/// Each OnDrag recomputes from these starting values rather than adding to the last frame's
		/// result, so the changes do not build up across events.
		/// </summary>
		private Vector3 dragStartEventPosition;
		private Vector2 dragStartResizableSizeDelta;
		private Vector3 dragStartResizablePosition;

		#region Public

		public void OnBeginDrag(PointerEventData eventData)
		{
			Debug.LogFormat(
				"OnBeginDrag: eventData.position={0}",
				eventData.position
			);

			dragStartEventPosition = eventData.position;
			dragStartResizableSizeDelta = resizable.sizeDelta;
			dragStartResizablePosition = resizable.position;
		}

		public void OnDrag(PointerEventData eventData)
		{
			Debug.LogFormat(
				"OnDrag: eventData.position={0}",
				eventData.position
			);

			Vector3 eventDragCurrentPosition = eventData.position;
			Vector3 eventPositionDelta = eventDragCurrentPosition - dragStartEventPosition;

			Vector2 sizeDeltaDelta = new Vector2(
				xSizeDeltaMutiplier * eventPositionDelta.x,
				ySizeDeltaMutiplier * eventPositionDelta.y
			)
			.DivideBy(RectTfm.lossyScale.ToXYVector2());

			Vector3 positionDelta = new Vector3(
				xPositionMultiplier * eventPositionDelta.x,
				yPositionMultiplier * eventPositionDelta.y,
				eventPositionDelta.z
			);

			resizable.sizeDelta = dragStartResizableSizeDelta + sizeDeltaDelta;
			resizable.position = dragStartResizablePosition + positionDelta;
		}

		#endregion
	}
}
