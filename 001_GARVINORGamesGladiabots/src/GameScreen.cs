/*
 * Runs a match screen. PlayMission may show an ad based on launch counters, then Init loads the
 * match into the game, sets up the objective, timer and score widgets, chooses between deployment
 * and playback controls, and shows the screen. Replay, next and restart all re-enter PlayMission
 * with different flags. Every frame, Update reads the running match to refresh the countdown and
 * both team scores, writing text only when a value changes. Hiding the screen stops the game, and
 * the edit buttons open the AI editor with the current mission so that its test button comes back
 * here.
 */
using System;
using GARVINOR.Plugins.Advertisement;
using GARVINOR.Plugins.Analytics;
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Application;
using GARVINOR.Plugins.Camera;
using GARVINOR.Plugins.String;

namespace GARVINOR.Games.Gladiabots
{
    public class GameScreen : GladiabotsUIScreen
    {
        [SerializeField] private string tutorialBGMName;
        [SerializeField] private Text objectiveLabel;
        [SerializeField] private RectTransform objectiveIntro;
        [SerializeField] private Text objectiveIntroLabel;
        [SerializeField] private RectTransform timerRectTfm;
        [SerializeField] private Text timerLabel;
        [SerializeField] private Animator timerAnimator;
        [SerializeField] private RectTransform scoreRectTfm;
        [SerializeField] private Text team1Score;
        [SerializeField] private Text team2Score;
        [SerializeField] private RectTransform tipsGroup;
        [SerializeField] private Text tipsLabel;
        [SerializeField] private RectTransform aiListPanel;
        [SerializeField] private RectTransform deploymentPhaseGroup;
        [SerializeField] private RectTransform playbackGroup;
        /// <summary>
        /// Number of total mission launches that must pass since the last ad before another ad can
        /// be shown.
        /// </summary>
        [SerializeField] private int adsMissionLaunchPeriod = 0;
        /// <summary>
        /// Missions with a lower ID never trigger an ad.
        /// </summary>
        [SerializeField] private int adsMinCompleteMissionID = 0;

        private Mission mission = null;
        private Match match = null;

        /// <summary>
        /// These start at -1 so the first Update always writes the labels.
        /// </summary>
        private int previousTimerMinutes = -1;
        private int previousTimerSeconds = -1;

        private int previousP1Score = -1;
        private int previousP2Score = -1;



        /*
        * Public methods
        */
        public void PlayMission(Mission mission, bool canChangeAI = true, bool displayIntro = true, bool keepSameAI = false)
        {
            int missionLaunchCount = mission.GetLaunchCount();
            int gameTotalMissionLaunchCount = GladiabotsPlayerStatManager.Instance.GetStatInt(GladiabotsPlayerStatManager.TotalMissionLaunchCount);
            int gamePreviousAdsDisplayTotalMissionLaunchCount = GladiabotsPlayerStatManager.Instance.GetStatInt(GladiabotsPlayerStatManager.PreviousAdsDisplayTotalMissionLaunchCount);

            // For example, with a period of 3 and an ad last shown at 10 total launches, ads
            // become eligible again from 13.
            bool hasGameEnoughLaunch = gameTotalMissionLaunchCount >= gamePreviousAdsDisplayTotalMissionLaunchCount + adsMissionLaunchPeriod;
            // The mission's own launch count must be at least 1.
            bool hasMissionEnoughLaunch = missionLaunchCount >= 1;
            if (mission.ID >= adsMinCompleteMissionID && hasMissionEnoughLaunch && hasGameEnoughLaunch)
            {
                if (AdvertisementManager.Instance.DisplayAds())
                {
                    // The total at display time is recorded so the period restarts from there; the
                    // ad count and an analytics event are logged only when DisplayAds returns
                    // true.
                    GladiabotsPlayerStatManager.Instance.SetStat(GladiabotsPlayerStatManager.PreviousAdsDisplayTotalMissionLaunchCount, gameTotalMissionLaunchCount);
                    GladiabotsPlayerStatManager.Instance.IncrementStat(GladiabotsPlayerStatManager.AdsDisplayCount, 1);
                    AnalyticsManager.Instance.CustomEvent("AdsDisplay", null);
                }
            }

            // The ad check runs before Init, and the match is built from the mission with these
            // flags.
            Init(new Match(mission, canChangeAI, keepSameAI), mission, displayIntro);
        }
        public void ReplayMission()
        {
            // Replays the current mission with AI changes allowed, no intro and the same AI kept.
            PlayMission(mission, true, false, true);
        }
        public void PlayNextMission()
        {
            // Nothing happens when there is no mission or it has no next mission.
            Mission nextMission = mission != null ? mission.GetNextMission() : null;
            if (nextMission != null)
            {
                PlayMission(nextMission, true, true);
            }
        }
        public void Init(Match match, Mission mission = null, bool displayIntro = true)
        {
            this.mission = mission;
            this.match = match;
            GladiabotsGame.Instance.LoadMatch(this.match, this.mission);

            // A mission's non-empty introduction text takes the place of the match's
            // victory-condition text.
            string objective = this.mission != null && !this.mission.IntroductionOverride.IsNullOrEmpty() ? this.mission.IntroductionOverride : this.match.VictoryCondition.ToString();

            // Objectives display.
            objectiveLabel.text = objective;
            // The intro is hidden first without animation, then shown again only when it is
            // requested.
            objectiveIntro.Hide(false);
            objectiveIntro.SetVisibility(displayIntro);
            if (displayIntro)
            {
                objectiveIntroLabel.text = objective;
            }

            // Scores and timers display.
            timerRectTfm.SetVisibility(this.match.Timeout > 0);
            // The timer shows only for matches with a timeout, and the score panel only for
            // best-score matches.
            scoreRectTfm.SetVisibility(this.match.VictoryCondition == GladiabotsGame.VictoryCondition.BestScore);
            GameOverPanel.Instance.Hide();

            // Tutorial missions skip the deployment phase and start on the playback controls.
            if (this.mission != null && this.mission.IsTutorialMission())
            {
                deploymentPhaseGroup.Hide(false);
                playbackGroup.Show(false);
            }
            else
            {
                deploymentPhaseGroup.Show(false);
                playbackGroup.Hide(false);
            }

            Show();
            ScreenTitle.Instance.SetTitle(this.match.Name);

            // The deployment hint appears only outside tutorials, on maps with more than one
            // player bot, and when AssertStatAlreadySet returns false for the watch-count stat.
            if ((this.mission == null || !this.mission.IsTutorialMission()) && this.match.Map.GetPlayerBotCount() > 1 && !GladiabotsPlayerStatManager.Instance.AssertStatAlreadySet(GladiabotsPlayerStatManager.DeployPhaseMessageWatchCount, 1))
            {
                MessagePanel.Instance.ShowFor("DEPLOYMENT PHASE", "You can affect [Highlighted]a specific AI[/Highlighted] to [Highlighted]each one of your bots[/Highlighted] before the game starts.\n" + 
                                              "Select one of your bots and choose the AI you want it to run.\n" +
                                              "Click on the READY button once you're set.", 3f);
            }
        }

        protected override string GetBGMName()
        {
            // Tutorial music here depends on IsTutorialMission, not on the UseTutorialBGM flag
            // that the AI editor checks.
            if (mission != null && mission.IsTutorialMission())
            {
                return tutorialBGMName;
            }
            else
            {
                return base.GetBGMName();
            }
        }



        protected override void PostHide()
        {
            base.PostHide();

            // Leaving the screen stops the running game.
            GladiabotsGame.Instance.StopGame();
        }



        /*
        * Button callbacks
        */
        public void OnReadyButtonClick()
        {
            // Ends deployment by swapping to the playback controls and resuming the game.
            deploymentPhaseGroup.Hide(false);
            playbackGroup.Show(false);
            OnPlayButtonClick();
        }

        public void OnRestartButtonClick()
        {
            RestartGame();
        }
        public void RestartGame()
        {
            // The current game is stopped before the same mission is relaunched with AI changes
            // off, no intro and no kept AI.
            GladiabotsGame.Instance.StopGame();
            PlayMission(mission, false, false, false);
        }

        public void OnPlayButtonClick()
        {
            GladiabotsGame.Instance.Resume();
        }
        public void OnPauseButtonClick()
        {
            GladiabotsGame.Instance.Pause();
        }
        public void OnSlowMotionButtonClick()
        {
            GladiabotsGame.Instance.SlowMotion();
        }
        public void OnFastForwardButtonClick()
        {
            GladiabotsGame.Instance.FastForward();
        }

        public void OnEditAIButtonClick()
        {
            EditSelectedBotAI();
        }
        private void EditSelectedBotAI()
        {
            AIEditorScreen aiEditorScreen = UIScreenManager.Instance.GetScreen<AIEditorScreen>();
            // A selected bot opens its own AI; with none selected, a tutorial opens the first
            // tutorial AI, and otherwise the AI list opens. Each case passes the mission so the
            // editor can test it.
            if(GladiabotsGame.Instance.SelectedBotViewer != null)
            {
                aiEditorScreen.ShowForAIEditionFromGame(GladiabotsGame.Instance.SelectedBotViewer.Bot.AI, mission);
            }
            else if (mission != null && mission.IsTutorialMission())
            {
                aiEditorScreen.ShowForAIEditionFromGame(TutorialPlayerAIStorageManager.Instance.GetObjects()[0], mission);
            }
            else
            {
                aiEditorScreen.ShowForAIListFromGame(mission);
            }
        }

        public void OnAIDebuggerClick()
        {
            // A click that ends a camera drag is ignored, and the editor opens only while the game
            // is not running.
            if (CameraController.Instance.WasDraggingOnPreviousFrame)
            {
                return;
            }

            if (!GladiabotsGame.Instance.IsRunning)
            {
                EditSelectedBotAI();
            }
        }

        public void OnBackButtonClick()
        {
            // A finished game goes straight back; otherwise quitting asks for confirmation first.
            if (GladiabotsGame.Instance.IsGameOver)
            {
                GoBackToMissionsScreen();
            }
            else
            {
                ABQuestionPanel.Instance.Show("QUIT MISSION", "Are you sure you want to quit current mission?", "QUIT", "CANCEL",
                () =>
                {
                    GoBackToMissionsScreen();
                });
            }
        }
        private void GoBackToMissionsScreen()
        {
            UIScreenManager.Instance.GetScreen<OfflineMissionsScreen>().Show();
        }



        /*
        * MonoBehaviour methods
        */
        private void Update()
        {
            // This reads the game's current match rather than the match field; a timeout of zero
            // or less means there is no timer.
            if (GladiabotsGame.Instance.Match.Timeout > 0)
            {
                // The timeout and the turn time are in milliseconds; while the game is reset, the
                // full timeout is shown.
                long remainingTime = GladiabotsGame.Instance.Match.Timeout;

                if(!GladiabotsGame.Instance.IsReset)
                {
                    remainingTime -= GladiabotsGame.Instance.GetCurrentTurnTime();
                }

                double remainingTimeD = remainingTime / 1000.0;
                // Adding 0.999 rounds up to whole seconds: 1500 ms becomes 2.499 s and shows
                // 00:02, 1000 ms becomes 1.999 s and shows 00:01, and 0 ms shows 00:00.
                remainingTimeD += 0.999;
                TimeSpan remainingTimeTS = TimeSpan.FromSeconds(remainingTimeD);

                if(remainingTimeTS.Minutes != previousTimerMinutes
                    || remainingTimeTS.Seconds != previousTimerSeconds)
                {
                    // Only the minutes and seconds parts of the TimeSpan are shown.
                    timerLabel.text = string.Format("{0:D2}:{1:D2}", remainingTimeTS.Minutes, remainingTimeTS.Seconds);
                    previousTimerMinutes = remainingTimeTS.Minutes;
                    previousTimerSeconds = remainingTimeTS.Seconds;
                }

                // The animator gets the raw millisecond count.
                timerAnimator.SetInteger("remainingTime", (int)remainingTime);
            }

            if (GladiabotsGame.Instance.Match.VictoryCondition == GladiabotsGame.VictoryCondition.BestScore)
            {
                // Player 1's score uses Constants.PLAYER_ID, while the opponent's score is read
                // with ID 2.
                int p1Score = GladiabotsGame.Instance.GetPlayerScore(Constants.PLAYER_ID);
                if (p1Score != previousP1Score)
                {
                    team1Score.text = p1Score.ToString();
                    previousP1Score = p1Score;
                }

                int p2Score = GladiabotsGame.Instance.GetPlayerScore(2);
                if (p2Score != previousP2Score)
                {
                    team2Score.text = p2Score.ToString();
                    previousP2Score = p2Score;
                }
            }
        }
    }
}
