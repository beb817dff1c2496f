/*
 * Shows localized text by treating the label's current text as a localization key in the
 * configured category, optionally upper-casing the result. Start localizes once if localizeOnStart
 * is set. LateUpdate localizes again whenever the label text no longer equals the last result, so
 * code that writes a new key into the label sees it translated in the same frame's late update.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARVINOR.Plugins.UI;
using UnityEngine.UI;
using GARVINOR.Plugins.Localization;

namespace GARVINOR.Plugins.UI
{
    public class AdvancedText : AdvancedUIMonoBehaviour
    {
        [SerializeField]
        string localizationCategory;

        [SerializeField]
        bool localizeOnStart = true;

        [SerializeField]
        bool forceUpperCase;

        Text label;

        string previousLocalizedText;

        protected override void Awake()
        {
            base.Awake();
            // cache
            label = GetComponent<Text>();
        }

        protected override void Start()
        {
            base.Start();
            if (localizeOnStart)
            {
                SetLocalizationKey(label.text);
            }
            else
            {
                previousLocalizedText = label.text;
            }
        }

        public void SetLocalizationKey(string locKey)
        {
            SetLocalizationKey(localizationCategory, locKey);
        }

        public void SetLocalizationKey(string locCategory, string locKey)
        {
            string locText = LocalizationManager.Instance.Localize(locCategory, locKey);
            if (forceUpperCase)
            {
                // we check this in update so we need to make sure we know what string we localized
                locText = locText.ToUpper();
            }
            label.text = locText;
            // The result is stored after upper-casing so that LateUpdate compares like with like:
            // key MENU_PLAY localized to Play becomes PLAY both in the label and here, and without
            // this the label would be localized again every frame.
            previousLocalizedText = locText;
        }

        void LateUpdate()
        {
            // in case user changes text
            if(label.text != previousLocalizedText)
            {
                SetLocalizationKey(label.text);
            }
        }

    }

}
