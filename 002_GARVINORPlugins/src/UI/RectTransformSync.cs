/*
 * Base for components that align a target rectangle, by default their own, using a screen offset
 * and size. Subclasses implement Sync, which runs every LateUpdate.
 */
using HeavyDutyInspector;
using UnityEngine;

namespace GARVINOR.Plugins.UI
{
	public abstract class RectTransformSync : AdvancedUIMonoBehaviour
	{
		[SerializeField]
		protected RectTransform synchedRectTfm;

		[SerializeField]
		protected Vector2 screenOffset;

		[SerializeField]
		protected Vector2 screenSize;

		[Button("Sync position", "Sync", true)]
		public bool _SyncButton;

		[ContextMenu("Sync")]
		protected abstract void Sync();

		/// <summary>
		/// Runs when the component is added in the editor, pre-filling the target with this
		/// object's own rectangle.
		/// </summary>
		private void Reset()
		{
			synchedRectTfm = RectTfm;
		}

		protected override void Awake()
		{
			base.Awake();

			if (synchedRectTfm == null)
			{
				synchedRectTfm = RectTfm;
			}
		}

		// Making sure the resolution is known because of Mobile set up that won't work in Awake
		protected virtual void LateUpdate ()
		{
			Sync();
		}
	}
}
