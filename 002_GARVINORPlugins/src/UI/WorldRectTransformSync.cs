/*
 * Pins a RectTransform over a world-space Transform's position on screen. It projects the model
 * position plus worldOffset through a camera, adds screenOffset, and uses centred anchors and
 * pivot. It hides the pinned transform when the model is null or its GameObject is inactive by its
 * own flag. A model under an inactive parent does not count as inactive.
 */
using GARVINOR.Plugins.Vector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class WorldRectTransformSync : RectTransformSync 
	{
		[SerializeField]
		private UnityEngine.Transform modelTfm;
		[SerializeField]
		private Vector3 worldOffset;
		[SerializeField]
		private UnityEngine.Camera referenceCamera;
		
		#region Public

		public void SetModel(UnityEngine.Transform modelTfm)
		{
			this.modelTfm = modelTfm;

			Sync();
		}

		public void SetModel(UnityEngine.Transform modelTfm, Vector3 worldOffset, Vector3 screenOffset, Vector2 screenSize)
		{
			this.worldOffset = worldOffset;
			this.screenOffset = screenOffset;
			this.screenSize = screenSize;

			SetModel(modelTfm);
		}

		#endregion

		protected override void Sync() 
		{
			if (modelTfm == null
			||  !modelTfm.gameObject.activeSelf)
			{
				synchedRectTfm.Hide();
				return;
			}

			if (referenceCamera == null)
			{
				// The fallback to Camera.main is stored in the field, so it is looked up only
				// once.
				referenceCamera = UnityEngine.Camera.main;
			}

			synchedRectTfm.anchorMin = .5f * Vector2.one;
			synchedRectTfm.anchorMax = .5f * Vector2.one;
			synchedRectTfm.pivot = .5f * Vector2.one;

			// WorldToScreenPoint returns pixels in x and y and the depth from the camera in z, and
			// that depth becomes the position's z.
			synchedRectTfm.position = referenceCamera.WorldToScreenPoint(modelTfm.position + worldOffset) + screenOffset.ToXYVector3();

			// A zero screenSize leaves the current size untouched.
			if (screenSize.sqrMagnitude > 0)
			{
				synchedRectTfm.sizeDelta = screenSize;
			}

			synchedRectTfm.Show();
		}
	}
}
