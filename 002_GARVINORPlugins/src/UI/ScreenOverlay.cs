/*
 * Places one overlay image directly behind a chosen UI element and shows it, so that a click on
 * the overlay can hide that element and run a callback. ShowBehind stores the target, the hide
 * flag and the callback, and OnPointerClick later reads them. Instance is assigned in the
 * constructor, so it points at the overlay constructed last.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class ScreenOverlay : AdvancedUIMonoBehaviour, IPointerClickHandler
	{
		public ScreenOverlay()
		{
			Instance = this;
		}

		public delegate void PointerClickHandler();
		
		private PointerClickHandler onPointerClick;

		[SerializeField]
		private Image image;

		public static ScreenOverlay Instance { get; private set; }

		private AdvancedUIMonoBehaviour target;
		private bool hideTargetOnPointerClick;

		#region Public

		public void ShowBehind(
			AdvancedUIMonoBehaviour target
		,	bool hideTargetOnPointerClick = true
		,	float alpha = -1.0f
		,	PointerClickHandler onPointerClick = null
		)
		{
			this.target = target;
			this.hideTargetOnPointerClick = hideTargetOnPointerClick;
			this.onPointerClick = onPointerClick;

			// The default alpha of -1 keeps the image's current alpha. Any value from 0 upward
			// replaces only the alpha channel and keeps the RGB.
			if (alpha >= 0)
			{
				image.color = new UnityEngine.Color(
					image.color.r
				,	image.color.g
				,	image.color.b
				,	alpha
				);
			}

			RectTfm.SetParentAndReset(this.target.RectTfm.parent);
			RectTfm.SetAsFirstSibling();
			// The target's index is read after the overlay has moved to the front, so it is at
			// least 1 and the result is never negative. Example: target at 3 becomes 4 after
			// SetAsFirstSibling, and the overlay is then set to 3, directly before the target,
			// which Unity UI draws underneath it.
			RectTfm.SetSiblingIndex(this.target.RectTfm.GetSiblingIndex() - 1);

			Show();
		}

		#endregion

		public virtual void OnPointerClick(PointerEventData eventData)
		{ 
			if (hideTargetOnPointerClick)
			{
				target.Hide();
			}
			
			if (onPointerClick != null)
			{
				onPointerClick();
			}
		}
	}
}
