/*
 * Full-screen views, one per concrete type, which register with UIScreenManager in Awake. In
 * Start, the default screen is shown through the manager and every other screen hides itself. The
 * show overrides hide the current screen, move this one to its parent's origin, enable linked
 * objects and components, and then record it as current and start its BGM. They also send an
 * analytics event and bump a per-screen show counter. The hide overrides restore the authored
 * local position and disable the linked items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GARVINOR.Plugins.Transform;
using GARVINOR.Plugins.VFX;
using GARVINOR.Plugins.Audio;
using GARVINOR.Plugins.Persistence;
using GARVINOR.Plugins.Analytics;

namespace GARVINOR.Plugins.UI
{
	public class UIScreen : AdvancedUIMonoBehaviour
	{
		[SerializeField]
		private bool defaultScreen;
        [SerializeField]
        private string bgmName;
        [SerializeField]
        private GameObject[] linkedGameObjects;
        [SerializeField]
        private MonoBehaviour[] linkedComponents;

		private Vector3 initLocalPosition;

		protected override void Awake() 
		{
			base.Awake();

			initLocalPosition = RectTfm.localPosition;
			// Screens are keyed by concrete type, so a second instance of the same type makes
			// Dictionary.Add throw. Instance is set in the manager's constructor, so a manager in
			// the scene is reachable here.
			UIScreenManager.Instance.RegisterScreen(this);
		}

		protected override void Start() 
		{
			base.Start();

			if (defaultScreen) { UIScreenManager.Instance.DisplayScreen(GetType()); }
			else { Hide(); }
		}

        /// <summary>
        /// Subclasses may override this to choose the BGM. A null or empty name leaves the music
        /// unchanged.
        /// </summary>
        protected virtual string GetBGMName()
        {
            return bgmName;
        }

		protected override void PreShow() 
		{
			base.PreShow();
			
			// This only warns; execution continues.
			if (UIScreenManager.Instance.CurrentScreen == this)
			{
				Debug.LogWarning(name + " > UIScreen.ShowCoroutine: already current screen!");
				
			}
			if (UIScreenManager.Instance.CurrentScreen != null)
			{
				UIScreenManager.Instance.CurrentScreen.Hide();
			}
		}

		protected override void DoShow()
		{
			base.DoShow();

			// While shown, a screen sits at its parent's origin. While hidden, it returns to the
			// position captured in Awake.
			RectTfm.localPosition = Vector3.zero;
            if (linkedGameObjects != null
            && linkedGameObjects.Length > 0)
            {
                for (int i = 0; i < linkedGameObjects.Length; i++)
                {
                    linkedGameObjects[i].SetActive(true);
                }
            }
            if (linkedComponents != null
            && linkedComponents.Length > 0)
            {
                for (int i = 0; i < linkedComponents.Length; i++)
                {
                    linkedComponents[i].enabled = true;
                }
            }
		}

		protected override void PostShow() 
		{
			base.PostShow();

			UIScreenManager.Instance.SetCurrentScreen(this);

			string bgmName = GetBGMName();

			if (!string.IsNullOrEmpty(bgmName))
			{
				AudioManager.Instance.PlayBGM(bgmName);
			}

			// The path is used as the analytics parameter and in the stat key. Example: the path
			// Canvas/Menu gives the stat Canvas/Menu_ScreenShow.
			string screenPath = RectTfm.GetScenePath();

			// Analytics is optional here. PlayerStatManager must exist, and AudioManager must too
			// whenever a BGM name is set.
			if (AnalyticsManager.Instance != null)
			{
				AnalyticsManager.Instance.CustomEvent(
					"Screen",
					new Dictionary<string, object>
					{
						{ "ScenePath", screenPath }
					}
				);
			}

			PlayerStatManager.Instance.IncrementStat(string.Format("{0}_ScreenShow", screenPath), 1);
		}

		protected override void DoHide() 
		{
			base.DoHide();
			
			// Restores the local position captured in Awake.
			RectTfm.localPosition = initLocalPosition;
            if (linkedGameObjects != null
            && linkedGameObjects.Length > 0)
            {
                for (int i = 0; i < linkedGameObjects.Length; i++)
                {
                    linkedGameObjects[i].SetActive(false);
                }
            }
            if (linkedComponents != null
            && linkedComponents.Length > 0)
            {
                for (int i = 0; i < linkedComponents.Length; i++)
                {
                    linkedComponents[i].enabled = false;
                }
            }
		}
	}
}
