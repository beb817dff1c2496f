/*
 * Main menu screen: each time it is shown, it enables the AI editor, offline missions and
 * blueprints buttons only for features the lock manager reports as unlocked, and the quit button
 * asks for confirmation before closing the application.
 */
using GARVINOR.Plugins.Analytics;
using GARVINOR.Plugins.Application;
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots
{
    public class MainMenuScreen : GladiabotsUIScreen
    {
        [SerializeField]
        private Button aiEditorButton;
        [SerializeField]
        private Button offlineMissionsButton;
        [SerializeField]
        private Button blueprintsButton;

        private int titleClickCount = 0;

        /*
        * Button callbacks
        */
        

        public void OnQuitButtonClick()
        {
            QuitGame();
        }
        private void QuitGame()
        {
            // The application quits only from the confirm callback.
            ABQuestionPanel.Instance.Show("QUIT GAME", "Are you sure you want to quit?", "QUIT", "CANCEL",
                () =>
                {
                    ApplicationTools.Quit();
                });
        }



        protected override void PreShow()
        {
            base.PreShow();

            // Unlocks are rechecked on every show, so a feature unlocked elsewhere takes effect
            // the next time the menu opens.
            aiEditorButton.interactable = FeatureLockManager.Instance.IsFeatureUnlocked(FeatureLockManager.Feature.AIEditor);
            offlineMissionsButton.interactable = FeatureLockManager.Instance.IsFeatureUnlocked(FeatureLockManager.Feature.OfflineMissions);
            blueprintsButton.interactable = FeatureLockManager.Instance.IsFeatureUnlocked(FeatureLockManager.Feature.Blueprints);
        }
    }
}
