/*
 * Stretches and rotates a line RectTransform so it spans two other RectTransforms. The line is
 * centred on their midpoint, its height is set to their distance, and it is turned about Z.
 * Because the class runs in edit mode, Update keeps the line synced in the editor. In play mode it
 * syncs only while syncAtRuntime is set, and SetStart or SetEnd sync it at once.
 */
using GARVINOR.Plugins.Vector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GARVINOR.Plugins.UI
{
	[ExecuteInEditMode]
	public class UILineSync : AdvancedUIMonoBehaviour
	{
		[SerializeField]
		protected RectTransform lineRectTfm;
		[SerializeField]
		private RectTransform startRectTfm;
		[SerializeField]
		private RectTransform endRectTfm;
		[HeavyDutyInspector.Button("Sync position", "Sync", true)]
		public bool _SyncButton;

		[SerializeField]
		private bool syncAtRuntime = true;

		private void Reset()
		{
			// Reset runs when the component is added in the editor, so by default the line is this
			// object itself.
			lineRectTfm = this.RectTfm;
		}

		public void SetStart(RectTransform startRectTfm) 
		{ 
			this.startRectTfm = startRectTfm; 
			Sync();
		}
		
		public void SetEnd(RectTransform endRectTfm) 
		{ 
			this.endRectTfm = endRectTfm; 
			Sync();
		}

		private void Sync()
		{
			if (startRectTfm == null || endRectTfm == null)
			{
				return;
			}
			Vector3 startToEnd = endRectTfm.position - startRectTfm.position;
			// Only the XY distance counts. It is divided by the line's X lossy scale to turn world
			// units into sizeDelta units. Example: a distance of 200 at scale 2 gives a height of
			// 100.
			float vectorLength = startToEnd.ToXYVector2().magnitude / lineRectTfm.lossyScale.x;

			lineRectTfm.position = startRectTfm.position + (startToEnd / 2);

			lineRectTfm.sizeDelta = new Vector2(lineRectTfm.sizeDelta.x, vectorLength);

			// The angle is measured from up to the reversed vector and signed by x, so the line's
			// local up points from end back to start. Example: end straight to the right gives
			// -startToEnd pointing left, 90° with sign +, so Z = 90.
			lineRectTfm.eulerAngles = Mathf.Sign(startToEnd.x) * Vector3.Angle(Vector3.up, -startToEnd) * Vector3.forward;
		}

		#region MonoBehaviour callbacks

		private void Update()
		{
			if (!syncAtRuntime && UnityEngine.Application.isPlaying)
			{
				return;
			}

			Sync();
		}

		#endregion
	}
}
