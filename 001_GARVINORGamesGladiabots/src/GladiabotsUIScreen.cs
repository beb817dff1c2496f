/*
 * Base class for the game's screens: before a screen shows, it applies that screen's serialized
 * background flag and title to the shared background and title objects.
 */
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Audio;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class GladiabotsUIScreen : UIScreen
    {
        [SerializeField] private RectTransform helpOverlay;
        [SerializeField] private string title;
        [SerializeField] private bool needBackground = true;



        /*
        * UIScreen methods
        */
        protected override void PreShow()
        {
            base.PreShow();

            ScreenBackground.Instance.SetVisibility(needBackground);
            ScreenTitle.Instance.SetTitle(title);
        }
    }
}
