/*
 * Keeps a UI rectangle covering its parent canvas by copying the canvas position and size delta.
 * The copy runs on enable, after changes while shown, and from the inspector.
 */
using HeavyDutyInspector;
using UnityEngine;

namespace GARVINOR.Plugins.UI
{
	public class FillScreen : AdvancedUIMonoBehaviour
	{
		[Button("Force full screen position", "ForceFullScreen", true)]
		public bool _ForceFullScreenButton;

		private void OnEnable()
		{
			ForceFullScreen();
		}

		private void Update()
		{
			if (RectTfm.hasChanged && RectTfm.IsShown())
			{
				ForceFullScreen();
			}
		}

		[ContextMenu("ForceFullScreen")]
		private void ForceFullScreen()
		{
			var parentCanvas = RectTfm.GetComponentInParent<Canvas>();
			var parentCanvasRT = parentCanvas.GetComponent<RectTransform>();

			RectTfm.position = parentCanvasRT.position;

			RectTfm.sizeDelta = parentCanvasRT.sizeDelta;

			// Clearing hasChanged stops Update from reapplying the copy until the rectangle
			// changes again.
			RectTfm.hasChanged = false;
		}
	}
}
