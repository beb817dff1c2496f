/*
 * Base dialog panel that wraps its show and hide steps. It adds an optional overlay, a fixed show
 * position, shortcut blocking and usage tracking. Showing places the overlay behind the panel and
 * moves the panel to showPosition. Hiding removes the overlay and restores the local position
 * captured in Awake. Each completed show is reported to analytics and counted in player stats.
 */
using GARVINOR.Plugins.Analytics;
using GARVINOR.Plugins.Persistence;
using GARVINOR.Plugins.Transform;
using HeavyDutyInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace GARVINOR.Plugins.UI
{
	public class UIPanel : AdvancedUIMonoBehaviour
	{
		[SerializeField]
		protected Vector3 showPosition;
		[SerializeField]
		protected bool overridePositionOnShow = true;

		[FormerlySerializedAs("userOverlay")]
		[SerializeField]
		private bool useOverlay = true;

		[SerializeField]
		private float overlayAlphaValue = 0.5f;

		[SerializeField]
		private bool hideOnOverlayClick = true;

		[SerializeField]
		private bool disableShortcuts;

		private Vector3 initLocalPosition;

        protected override void Awake()
        {
            base.Awake();

            initLocalPosition = RectTfm.localPosition;
        }

        protected override void PreShow()
        {
            base.PreShow();

            if (disableShortcuts)
            {
                UIManager.Instance.SetShortcutsAvailability(false);
            }
        }

        protected override void DoShow()
		{
			if (useOverlay)
			{
				ScreenOverlay.Instance.ShowBehind(this, hideOnOverlayClick, overlayAlphaValue);
			}

			base.DoShow();

			// showPosition is applied as an anchored position, while hiding restores the local
			// position recorded in Awake.
			if (overridePositionOnShow)
			{
				RectTfm.anchoredPosition = showPosition;
			}
		}

		protected override void PostShow()
		{
			base.PostShow();

			string scenePath = RectTfm.GetScenePath();

			// Analytics
			if (AnalyticsManager.Instance != null)
			{
				AnalyticsManager.Instance.CustomEvent("Panel",
					new Dictionary<string, object>()
					{
						{"ScenePath", scenePath}
					}
				);
			}

			// The stat key is built from the scene path: a path P gives P_PanelShow, so panels at
			// different paths are counted separately. This count runs even when analytics is
			// absent.
			PlayerStatManager.Instance.IncrementStat(string.Format("{0}_PanelShow", scenePath), 1);
		}

		protected override void DoHide()
		{
			if (useOverlay)
			{
				ScreenOverlay.Instance.Hide();
			}

			base.DoHide();

			if (overridePositionOnShow)
			{
				RectTfm.localPosition = initLocalPosition;
			}
		}

        protected override void PostHide()
        {
            base.PostHide();

            // Shortcuts are turned back on only after the hide has completed, which pairs with
            // PreShow.
            if (disableShortcuts)
            {
                UIManager.Instance.SetShortcutsAvailability(true);
            }
        }
	}
}
