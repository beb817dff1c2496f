/*
 * End-of-match dialog. ShowFor fills the victory or defeat text, decides which of the next, retry
 * and replay buttons are usable, and records the missions plus the screen that Back returns to.
 * Each button hands its action to the GameScreen and then hides the panel. The static Instance is
 * set in the constructor, so it points at the most recently constructed panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots
{
    public class GameOverPanel : UIPanel
    {
		public static GameOverPanel Instance { get; private set; }

		[SerializeField] private Text       titleLabel;
        [SerializeField] private string     victoryTitle;
        [SerializeField] private string     defeatTitle;
        [Space]
        [SerializeField] private Text       messageLabel;
        [SerializeField] private string     victoryMessage;
        [SerializeField] private string     defeatMessage;
        [Space]
        [SerializeField] private Button     nextLevelButton;
        [SerializeField] private RectTransform retryButton;
        [SerializeField] private RectTransform replayButton;

        private Mission     currentMission;
        private Mission     nextMission;
        private GladiabotsUIScreen backScreen;

        public GameOverPanel()
        {
            Instance = this;
        }

        /// <summary>
        /// Must run before any button click, because Back uses the screen stored here. A null
        /// mission leaves nextMission null.
        /// </summary>
        public void ShowFor(bool victory, Mission mission)
        {
            this.currentMission = mission;
            this.nextMission    = (mission != null ? mission.GetNextMission() : null);
            backScreen          = UIScreenManager.Instance.GetScreen<OfflineMissionsScreen>();

            titleLabel.text     = (victory ? victoryTitle : defeatTitle);
            messageLabel.text   = (victory ? victoryMessage : defeatMessage);

            // Interactability
            nextLevelButton.interactable = (victory && ((currentMission != null && currentMission.IsTutorialMission()) || (nextMission != null && nextMission.IsUnlocked())));

            // Visibility
            retryButton.SetVisibility(!victory);
            // Retry appears only on defeat. Replay appears only on a victory in a known,
            // non-tutorial mission.
            replayButton.SetVisibility(victory && currentMission != null && !currentMission.IsTutorialMission());

            Show();
        }

        public void OnRetryButtonClick()
        {
            GameScreen gameScreen = UIScreenManager.Instance.GetScreen<GameScreen>();
            gameScreen.RestartGame();
            Hide();
        }

        public void OnReplayButtonClick()
        {
            GameScreen gameScreen = UIScreenManager.Instance.GetScreen<GameScreen>();
            gameScreen.ReplayMission();
            Hide();
        }

        public void OnNextLevelButtonClick()
        {
            GameScreen gameScreen = UIScreenManager.Instance.GetScreen<GameScreen>();
            gameScreen.PlayNextMission();
            Hide();
        }

        /// <summary>
        /// Returns to the OfflineMissionsScreen captured in ShowFor.
        /// </summary>
        public void OnBackButtonClick()
        {
            backScreen.Show();
            Hide();
        }
    }
}
