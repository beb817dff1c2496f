/*
 * Every frame, copies this element's scaled size plus a margin onto another RectTransform, and
 * optionally writes its height into that transform's LayoutElement as the preferred height.
 * Separate minimums apply to each.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GARVINOR.Plugins.UI
{
	public class SizePropagator : AdvancedUIMonoBehaviour 
	{
		[SerializeField]
		private RectTransform propagationRectTfm;
		[SerializeField]
		private Vector2 margin;
		/// <summary>
		/// A component of zero or less disables that minimum.
		/// </summary>
		[SerializeField]
		private Vector2 minSize;
        [HeavyDutyInspector.Button("Propagate size", "PropagateSize", true)]
        public bool _PropagateSizeButton;

        [SerializeField]
		private bool sizeDelta = true;
		[SerializeField]
		private bool layoutHeight = true;

		private LayoutElement layoutElement;
		
		#region MonoBehaviour callbacks

		protected override void Awake() 
		{
			base.Awake();
			// The LayoutElement is looked up only here, so one added later is ignored. If there is
			// none, the height step is skipped.
			layoutElement = propagationRectTfm.GetComponent<LayoutElement>();
		}

		private void Update() 
		{
			PropagateSize();
		}

		#endregion

		[ContextMenu("PropagateSize")]
		private void PropagateSize()
		{
			if (sizeDelta)
			{
				// Example: sizeDelta (100,40), localScale (0.5,1) and margin (10,10) give (60,50).
				// With minSize (80,0), x is raised to 80 and y stays at 50.
				Vector2 propagatedSizeDelta = new Vector2(RectTfm.sizeDelta.x * RectTfm.localScale.x, RectTfm.sizeDelta.y * RectTfm.localScale.y) + margin;

				if (minSize.x > 0
				&&  propagatedSizeDelta.x < minSize.x)
				{
					propagatedSizeDelta.x = minSize.x;
				}

				if (minSize.y > 0
				&&  propagatedSizeDelta.y < minSize.y)
				{
					propagatedSizeDelta.y = minSize.y;
				}

				if (propagationRectTfm.sizeDelta != propagatedSizeDelta)
				{
					propagationRectTfm.sizeDelta = propagatedSizeDelta;
				}
			}

			if (layoutHeight && layoutElement != null)
			{
				// Unlike the size step, this uses the unscaled height with no margin.
				float preferredHeight = RectTfm.sizeDelta.y;

				if (minSize.y > 0
				&&  preferredHeight < minSize.y)
				{
					preferredHeight = minSize.y;
				}

				if (layoutElement.preferredHeight != preferredHeight)
				{
					layoutElement.preferredHeight = preferredHeight;
				}
			}
		}
	}
}
