/*
 * Screen title label published through a static Instance that the constructor sets.
 */
using GARVINOR.Plugins.String;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    public class ScreenTitle : AdvancedUIMonoBehaviour
    {
        // Members
        [SerializeField] private Text label;

        // Properties
        public static ScreenTitle Instance
        {
            get;
            private set;
        }

        // Init
        public ScreenTitle()
        {
            Instance = this;
        }

        // Interface
        public void SetTitle(string title = null)
        {
            // A null or empty title, including a call with no argument, hides the element and
            // leaves the old label text unchanged.
            RectTfm.SetVisibility(!title.IsNullOrEmpty());

            if (!title.IsNullOrEmpty())
            {
                label.text = title;
            }
        }
    }
}
