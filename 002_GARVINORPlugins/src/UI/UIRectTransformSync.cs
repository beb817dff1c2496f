/*
 * Makes synchedRectTfm follow another RectTransform's anchors, pivot, world position and on-screen
 * size, adjusted by screenOffset and screenSize. It hides the synced transform while the model is
 * null or not shown in the hierarchy. Each sync toggle can be turned off on its own.
 */
using GARVINOR.Plugins.Vector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class UIRectTransformSync : RectTransformSync
	{
		[SerializeField]
		private RectTransform modelRectTfm;
		[SerializeField]
		private bool syncAnchors = true;
		[SerializeField]
		private bool syncPosition = true;
		[SerializeField]
		private bool syncSize = true;
		
		#region Public

		public void SetModel(RectTransform modelRectTfm)
		{
			this.modelRectTfm = modelRectTfm;

			Sync();
		}

		/// <summary>
		/// The offsets are stored first because SetModel syncs at once.
		/// </summary>
		public void SetModel(RectTransform modelRectTfm, Vector3 screenOffset, Vector2 screenSize)
		{
			this.screenOffset = screenOffset;
			this.screenSize = screenSize;
			SetModel(modelRectTfm);
		}

		#endregion

		protected override void Sync() 
		{
			if (modelRectTfm == null
			||  !modelRectTfm.IsShownInHierarchy())
			{
				synchedRectTfm.Hide();
				return;
			}

			if (syncAnchors)
			{
				synchedRectTfm.anchorMin = modelRectTfm.anchorMin;
				synchedRectTfm.anchorMax = modelRectTfm.anchorMax;
				synchedRectTfm.pivot = modelRectTfm.pivot;
			}

			if (syncPosition)
			{
				// The XY of screenOffset is added to the model's world position.
				synchedRectTfm.position = screenOffset.ToXYVector3() + modelRectTfm.position;
			}

			if (syncSize)
			{
				// The model's rect is scaled by the ratio of the two lossy scales, so both appear
				// the same size on screen. Example: a model width of 100 at lossy scale 2, with
				// the synced transform at 1, gives 200 plus screenSize.x.
				synchedRectTfm.sizeDelta = screenSize + new Vector2(
					modelRectTfm.rect.width * modelRectTfm.lossyScale.x / synchedRectTfm.lossyScale.x,
					modelRectTfm.rect.height * modelRectTfm.lossyScale.y / synchedRectTfm.lossyScale.y
				);
			}

			synchedRectTfm.Show();
		}
	}
}
