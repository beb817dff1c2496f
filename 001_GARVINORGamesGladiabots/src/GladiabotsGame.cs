using UnityEngine;
using System.Collections.Generic;
using GARVINOR.Plugins.DeterministGame;
using GARVINOR.Plugins.Vector;
using GARVINOR.Plugins.UI;
using System;
using GARVINOR.Plugins.Camera;
using UnityEngine.Serialization;
using GARVINOR.Plugins.Math;
using GARVINOR.Plugins.Collection;
using GARVINOR.Plugins.String;
using UnityEngine.UI;
using GARVINOR.Plugins.DataStorage;

namespace GARVINOR.Games.Gladiabots
{
    public class GladiabotsGame : DeterministGame
    {
        public const string Version = "Alpha 3.2";

        public enum VictoryCondition : int
        {
            GetTheBall, ScoreOnce, BestScore, KillThemAll, NoMoreBalls
        }

        public static GladiabotsGame Instance { get; private set; }

        private List<AI> ais = new List<AI>();
        private List<Blueprint> blueprints = new List<Blueprint>();

        public GameConfig Config { get { return config; } }
        public Match Match { get; private set; }
        public Mission Mission { get; private set; }
        public BotViewer SelectedBotViewer { get; private set; }
        public Dictionary<int, Dictionary<Type, List<Entity>>> DetectedEntitiesByPlayer = new Dictionary<int, Dictionary<Type, List<Entity>>>();

        [SerializeField]
        private GameConfig config;
        [SerializeField]
        private BotConfig[] botConfigs;

        [SerializeField]
        [FormerlySerializedAs("aiViewer")]
        private AIViewer aiDebugger;
        [SerializeField]
        private RectTransform aiDebuggerContainer;
        [SerializeField]
        private Animator aiDebuggerAnim;
        [SerializeField]
        private RectTransform aiDebuggerCorners;
        [SerializeField]
        private GUIController aiDebuggerGUIController;

        [SerializeField]
        private GameScreenAIListPanel aiListPanel;

        [SerializeField]
        private Button restartButton;
        [SerializeField]
        private Button resumeButton;
        [SerializeField]
        private Button pauseButton;
        [SerializeField]
        private Button slowMotionButton;
        [SerializeField]
        private Button fastForwardButton;

        [SerializeField]
        private Camera gameCamera;
        [SerializeField]
        private Transform gameCameraSupportTfm;
        [SerializeField]
        private Vector3 initCameraSupportPosition;

        [SerializeField]
        private bool selectedBotViewerRangesVisibility = true;
        [SerializeField]
        private bool forceDebugModeInEditor;

        private Dictionary<int, int> scoreByPlayer = new Dictionary<int, int>();
        private Dictionary<int, Sprite> indexedActionSprites;
        private Dictionary<int, Sprite> indexedConditionSprites;
        private Dictionary<int, Sprite> indexedTargetTypeSprites;
        private Dictionary<int, Sprite> indexedTargetFilterSprites;
        private Dictionary<int, Sprite> indexedTargetSelectorSprites;
        private bool victory;
        private List<Entity> enemyBots;
        private int initBallCount;

        public bool IsReset { get; private set; }
        public bool IsGameOver { get; private set; }
        public bool DebugMode { get; private set; }

        public GladiabotsGame()
            : base()
        {
            Instance = this;
        }

        public List<AI> GetAIs()
        {
            ais.Clear();
            ais.AddRange(PlayerAIStorageManager.Instance.GetObjects());
            return ais;
        }

        public AI GetAI(string aiName)
        {
            return PlayerAIStorageManager.Instance.GetObject(aiName);
        }

        public void SaveAIs()
        {
            PlayerAIStorageManager.Instance.SaveObjects();
        }

        public List<Blueprint> GetBlueprints()
        {
            blueprints.Clear();
            blueprints.AddRange(PlayerBlueprintStorageManager.Instance.GetObjects());
            return blueprints;
        }

        public Blueprint GetBlueprint(string blueprintName)
        {
            return PlayerBlueprintStorageManager.Instance.GetObject(blueprintName);
        }

        public void SaveBlueprints()
        {
            PlayerBlueprintStorageManager.Instance.SaveObjects();
        }

        protected override void Start()
        {
            base.Start();
#if UNITY_EDITOR
			if (forceDebugModeInEditor)
			{
				SetDebugMode(true);
			}
#endif
        }

        public void LoadMatch(Match match, Mission mission = null)
        {
            Match = match;
            Mission = mission;

            AssertNoBotViewerIsSelected();
            ClearAllEntities();

            scoreByPlayer.Clear();

            GC.Collect();

            // Map loading
            MapManager.Instance.Load(match.Map);

            // Entities instantiation
            List<Entity> bots = GetEntities<Bot>();
            for (int i = 0; i < bots.Count; i++)
            {
                Bot bot = bots[i] as Bot;
                bot.SetConfig(bot.PlayerID == Constants.PLAYER_ID ? Match.Player1BotConfig : Match.Player2BotConfig);
                AI botAI = (bot.PlayerID == Constants.PLAYER_ID ? Match.Player1AI : Match.Player2AI);
                if (bot.PlayerID == Constants.PLAYER_ID && Mission != null)
                {
                    TryGetBotAIFromPlayerPref(bot, ref botAI);
                }
                bot.SetAI(botAI);
            }
            initBallCount = GetEntities<Ball>().Count;

            // UI init
            IsGameOver = false;
            restartButton.interactable = false;
            resumeButton.interactable = true;
            pauseButton.interactable = false;
            slowMotionButton.interactable = false;
            fastForwardButton.interactable = false;

            // Camera reset
            gameCameraSupportTfm.localPosition = initCameraSupportPosition;

            // Rendering
            UpdateView();
            IsReset = true;

            if (Mission != null && Mission.IsTutorialMission())
            {
                TutorialManager.Instance.StartMissionTutorial(mission.ID);
            }

            if (Mission != null)
            {
                Mission.OnLaunch();
            }

            aiListPanel.Hide();
        }

        public void Restart()
        {
            StopGame();
            LoadMatch(Match, Mission);
        }

        public override void Resume()
        {
            base.Resume();

            restartButton.interactable = true;
            resumeButton.interactable = false;
            pauseButton.interactable = true;
            slowMotionButton.interactable = true;
            fastForwardButton.interactable = true;
        }

        public override void Pause()
        {
            base.Pause();

            restartButton.interactable = true;
            resumeButton.interactable = true;
            pauseButton.interactable = false;
            slowMotionButton.interactable = true;
            fastForwardButton.interactable = true;
        }

        public override void SlowMotion()
        {
            base.SlowMotion();
            restartButton.interactable = true;
            resumeButton.interactable = true;
            pauseButton.interactable = true;
            slowMotionButton.interactable = false;
            fastForwardButton.interactable = true;
        }

        public override void FastForward()
        {
            base.FastForward();
            restartButton.interactable = true;
            resumeButton.interactable = true;
            pauseButton.interactable = true;
            slowMotionButton.interactable = true;
            fastForwardButton.interactable = false;
        }

        public override void StartGame()
        {
            base.StartGame();

            IsReset = false;

            aiDebuggerAnim.enabled = false;
            aiDebuggerGUIController.enabled = true;
            aiDebuggerCorners.Show(false, RectTransformHidingMethod.GameObject);
            aiListPanel.Hide();
        }

        public override void StopGame()
        {
            base.StopGame();

            MapManager.Instance.ClearScene();
            aiDebugger.UnloadAI();

            aiDebuggerContainer.Hide(false, RectTransformHidingMethod.GameObject);
        }

        public int GetPlayerScore(int playerID)
        {
            int score = 0;
            scoreByPlayer.TryGetValue(playerID, out score);
            return score;
        }

        public void IncPlayerScore(int playerID)
        {
            if (!scoreByPlayer.ContainsKey(playerID))
            {
                scoreByPlayer.Add(playerID, 0);
            }
            scoreByPlayer[playerID]++;
        }

        protected override void UpdateView()
        {
            base.UpdateView();

            if (SelectedBotViewer != null && SelectedBotViewer.Bot.Health > 0)
            {
                aiDebugger.UpdateNodesAppearanceFromStatuses(SelectedBotViewer.Bot.NodeStatusesByID);
            }
            else if (aiDebugger.AI != null)
            {
                aiDebugger.UnloadAI();
                aiDebuggerContainer.Hide(false, RectTransformHidingMethod.GameObject);
            }
        }

        protected override void PostTurn()
        {
            List<Entity> bots = GetEntities<Bot>();

            // Repulsion
            int collisionCount = 1;
            for (int i = 1; collisionCount > 0 && i <= config.BotsRepulsionMaxIterations; i++)
            {
                collisionCount = 0;

                for (int j = 0; j < bots.Count; j++)
                {
                    Bot bot1 = bots[j] as Bot;

                    for (int k = j + 1; k < bots.Count; k++)
                    {
                        Bot bot2 = bots[k] as Bot;

                        Vector3L p1 = bot1.IsChangingPosition ? bot1.TurnEndPosition : bot1.Position;
                        Vector3L p2 = bot2.IsChangingPosition ? bot2.TurnEndPosition : bot2.Position;

                        Vector3L distVector = p2 - p1;
                        long distSquareMag = distVector.SqrMagnitude();
                        long minDist = bot1.GetCollisionRadius() + bot2.GetCollisionRadius();

                        long minDistSquare = minDist * minDist;
                        if (distSquareMag < minDistSquare)
                        {
                            ++collisionCount;

                            // Required shift mag
                            long distMag = distSquareMag.Sqrt();
                            if (distMag == 0)
                            {
                                distMag = 1;
                            }

                            long shiftMag = minDist - distMag;

                            shiftMag *= config.BotsRepulsionForceMultiplier;

                            // Collision vector direction
                            Vector3L shiftVector = shiftMag * distVector / distMag;

                            Vector2L shiftVectorXZ = shiftVector.ToXZVector2L();
                            Vector2L bot1MoveVectorXZ = (p1 - bot1.Position).ToXZVector2L();
                            Vector2L bot2MoveVectorXZ = (p2 - bot2.Position).ToXZVector2L();
                            if (
                                Vector2L.HaveSameDirection(shiftVectorXZ, bot1MoveVectorXZ) ||
                                Vector2L.HaveSameDirection(shiftVectorXZ, bot2MoveVectorXZ)
                               )
                            {
                                // Deadlock situation prevention, which could happen in this exact scenario:
                                //  * vector ship ->
                                //  * vector shift ->
                                // 1 -> 2 ->
                                // -> <- 1 -> 2
                                // <- 1 <- 2
                                // <- <- 1 <- 2
                                if (RollDice(1, 2))
                                {
                                    shiftVector = new Vector3L(-shiftVector.z, shiftVector.y, shiftVector.x);
                                }
                                else
                                {
                                    shiftVector = new Vector3L(shiftVector.z, shiftVector.y, -shiftVector.x);
                                }
                            }

                            Vector3L bot1ShiftVector = -shiftVector;
                            Vector3L bot2ShiftVector = shiftVector;

                            // Shifting
                            Vector3L destBot1 = p1 + bot1ShiftVector;
                            destBot1 += (destBot1 - bot1.Position) * 1000;
                            bot1.UpdateMovePositionTo(destBot1);

                            Vector3L destBot2 = p2 + bot2ShiftVector;
                            destBot2 += (destBot2 - bot2.Position) * 1000;
                            bot2.UpdateMovePositionTo(destBot2);
                        }
                    }
                }
            }

            base.PostTurn();

            if (!IsGameOver)
            {
                CheckGameOver();
            }
        }

        void CheckGameOver()
        {
            if (Match.Timeout > 0 && GetCurrentTurnTime() >= Match.Timeout)
            {
                GameOver();
                return;
            }

            // Kill bots game over condition check
            if (GetPlayerEntities<Bot>(Constants.PLAYER_ID).Count < 1)
            {
                GameOver();
                return;
            }


            int winnerPlayerID = -1;

            switch (Match.VictoryCondition)
            {
                case VictoryCondition.GetTheBall:
                    if (playerCount > 0)
                    {
                        // Take ball check
                        for (int p = Constants.PLAYER_ID; p <= playerCount; p++)
                        {
                            List<Entity> playerBots = GetPlayerEntities<Bot>(p);
                            for (int i = 0; i < playerBots.Count; i++)
                            {
                                Bot bot = playerBots[i] as Bot;
                                if (bot.HasBall())
                                {
                                    winnerPlayerID = p;
                                    break;
                                }
                            }

                            if (winnerPlayerID > 0)
                                break;
                        }
                    }
                    break;
                case VictoryCondition.ScoreOnce:
                    {
                        foreach (KeyValuePair<int, int> score in scoreByPlayer)
                        {
                            int playerID = score.Key;
                            int playerScore = score.Value;
                            if (playerScore >= 1)
                            {
                                winnerPlayerID = playerID;
                                break;
                            }
                        }
                    }
                    break;
                case VictoryCondition.BestScore:
                    {
                        // If player 1 has an unreachable score -> Game over
                        int p1MinScore = Mathf.FloorToInt(initBallCount / 2f) + 1;
                        if (GetRemainingBallCount() < 1 && GetPlayerScore(Constants.PLAYER_ID) >= p1MinScore)
                        {
                            winnerPlayerID = Constants.PLAYER_ID;
                        }
                        else
                        {
                            // Verify player 2 score
                            int p2MinScore = Mathf.CeilToInt(initBallCount / 2f);
                            foreach (KeyValuePair<int, int> score in scoreByPlayer)
                            {
                                int playerID = score.Key;
                                if (playerID == Constants.PLAYER_ID)
                                    continue;

                                int playerScore = score.Value;
                                if (playerScore >= p2MinScore)
                                {
                                    winnerPlayerID = playerID;
                                }
                            }
                        }
                    }
                    break;
                case VictoryCondition.KillThemAll:
                    GetEnemyEntities<Bot>(Constants.PLAYER_ID, ref enemyBots);
                    if (enemyBots.Count < 1)
                    {
                        winnerPlayerID = Constants.PLAYER_ID;
                    }
                    break;
                case VictoryCondition.NoMoreBalls:
                    if (GetRemainingBallCount() < 1)
                    {
                        winnerPlayerID = Constants.PLAYER_ID;
                    }
                    break;
                default:
                    break;
            }

            if (winnerPlayerID > 0)
            {
                GameOver(winnerPlayerID);
                return;
            }
        }

        private int GetRemainingBallCount()
        {
            int count = GetEntities<Ball>().Count;
            List<Entity> bots = GetEntities<Bot>();
            for (int i = 0; i < bots.Count; i++)
            {
                Bot bot = bots[i] as Bot;
                if (bot.HasBall())
                {
                    count++;
                }
            }
            return count;
        }

        void GameOver(int winnerPlayerID = -1)
        {
            Debug.LogWarningFormat("Player #{0} won!", winnerPlayerID);
            Debug.LogFormat("Random={0}", GetRandomValue(0, long.MaxValue));
            Debug.LogFormat("turn={0}", CurrentTurn);

            IsGameOver = true;
            victory = winnerPlayerID == Constants.PLAYER_ID;

            StopGame();

            if (Mission != null)
            {
                Mission.OnGameOver(victory, GetCurrentTurnTime(), GetPlayerScore(Constants.PLAYER_ID), GetPlayerScore(2));
            }

            restartButton.interactable = false;
            resumeButton.interactable = false;
            pauseButton.interactable = false;
            slowMotionButton.interactable = false;
            fastForwardButton.interactable = false;

            Invoke("DisplayGameOverPanel", 1f);
        }

        void DisplayGameOverPanel()
        {
            GameOverPanel.Instance.ShowFor(victory, Mission);
        }

        public override void UnregisterEntity(Entity entity)
        {
            base.UnregisterEntity(entity);

            Type entityType = entity.GetType();

            // Handling detection registery
            for (int playerID = Constants.PLAYER_ID; playerID <= DetectedEntitiesByPlayer.Count; playerID++)
            {
                DetectedEntitiesByPlayer[playerID][entityType].Remove(entity);
            }
        }

        public void SelectBotViewer(BotViewer botViewer)
        {
            if (SelectedBotViewer == botViewer)
                return;

            AssertNoBotViewerIsSelected();

            SelectedBotViewer = botViewer;
            Bot bot = SelectedBotViewer.Bot;

            aiDebugger.LoadAI(bot.AI);
            aiDebugger.UpdateNodesAppearanceFromStatuses(bot.NodeStatusesByID);
            aiDebuggerContainer.Show(false, RectTransformHidingMethod.GameObject);
            SelectedBotViewer.SetRangesVisibility(selectedBotViewerRangesVisibility);

            if (!IsRunning && (Mission == null || !Mission.HidePlayerBotAINames))
            {
                aiDebuggerAnim.enabled = true;
                aiDebuggerGUIController.enabled = false;
                aiDebuggerCorners.Hide(false, RectTransformHidingMethod.GameObject);
                aiListPanel.Init(bot.AI);
            }
        }

        public void UnselectBotViewer(BotViewer botViewer)
        {
            if (SelectedBotViewer == null)
                return;

            SelectedBotViewer = null;
            aiDebugger.UnloadAI();
            aiDebuggerContainer.Hide(false, RectTransformHidingMethod.GameObject);

            if (!IsRunning)
            {
                aiListPanel.Hide();
            }
        }

        public void AssertNoBotViewerIsSelected()
        {
            if (SelectedBotViewer != null)
            {
                SelectedBotViewer.Unselect();
            }
        }

        public void OnGroundMouseUp()
        {
            if (CameraController.Instance.WasDraggingOnPreviousFrame) return;
            if (UIManager.Instance.IsPointerOverUIElement() || UIManager.Instance.WasPointerDownOverUIElement) return;
            AssertNoBotViewerIsSelected();
        }

        public Sprite GetActionSprite(AINodeAction action)
        {
            Sprite actionSprite = null;
            if (indexedActionSprites == null)
            {
                indexedActionSprites = new Dictionary<int, Sprite>();
                for (int i = 0; i < config.ActionConfigs.Length; i++)
                {
                    AINodeActionConfig actionConfig = config.ActionConfigs[i];
                    indexedActionSprites.Add((int)actionConfig.Action, actionConfig.Sprite);
                }
            }
            indexedActionSprites.TryGetValue((int)action, out actionSprite);
            return actionSprite;
        }

        public Sprite GetConditionSprite(AINodeCondition condition)
        {
            Sprite conditionSprite = null;
            if (indexedConditionSprites == null)
            {
                indexedConditionSprites = new Dictionary<int, Sprite>();
                for (int i = 0; i < config.ConditionConfigs.Length; i++)
                {
                    AINodeConditionConfig conditionConfig = config.ConditionConfigs[i];
                    indexedConditionSprites.Add((int)conditionConfig.Condition, conditionConfig.Sprite);
                }
            }
            indexedConditionSprites.TryGetValue((int)condition, out conditionSprite);
            return conditionSprite;
        }

        public Sprite GetTargetTypeSprite(AINodeTargetType targetType)
        {
            Sprite targetTypeSprite = null;
            if (indexedTargetTypeSprites == null)
            {
                indexedTargetTypeSprites = new Dictionary<int, Sprite>();
                for (int i = 0; i < config.TargetTypeConfigs.Length; i++)
                {
                    AINodeTargetTypeConfig targetTypeConfig = config.TargetTypeConfigs[i];
                    indexedTargetTypeSprites.Add((int)targetTypeConfig.TargetType, targetTypeConfig.Sprite);
                }
            }
            indexedTargetTypeSprites.TryGetValue((int)targetType, out targetTypeSprite);
            return targetTypeSprite;
        }

        public Sprite GetTargetFilterSprite(AINodeTargetFilter targetFilter)
        {
            Sprite targetFilterSprite = null;
            if (indexedTargetFilterSprites == null)
            {
                indexedTargetFilterSprites = new Dictionary<int, Sprite>();
                for (int i = 0; i < config.TargetFilterConfigs.Length; i++)
                {
                    AINodeTargetFilterConfig targetFilterConfig = config.TargetFilterConfigs[i];
                    indexedTargetFilterSprites.Add((int)targetFilterConfig.TargetFilter, targetFilterConfig.Sprite);
                }
            }
            indexedTargetFilterSprites.TryGetValue((int)targetFilter, out targetFilterSprite);
            return targetFilterSprite;
        }

        public Sprite GetTargetSelectorSprite(AINodeTargetSelector targetSelector)
        {
            Sprite targetSelectorSprite = null;
            if (indexedTargetSelectorSprites == null)
            {
                indexedTargetSelectorSprites = new Dictionary<int, Sprite>();
                for (int i = 0; i < config.TargetSelectorConfigs.Length; i++)
                {
                    AINodeTargetSelectorConfig targetSelectorConfig = config.TargetSelectorConfigs[i];
                    indexedTargetSelectorSprites.Add((int)targetSelectorConfig.TargetSelector, targetSelectorConfig.Sprite);
                }
            }
            indexedTargetSelectorSprites.TryGetValue((int)targetSelector, out targetSelectorSprite);
            return targetSelectorSprite;
        }

        public AINodeTargetFilterCategoryConfig GetTargetFilterCategoryConfig(AINodeTargetFilter filter)
        {
            for (int i = 0; i < config.TargetFilterCategoryConfigs.Length; i++)
            {
                AINodeTargetFilterCategoryConfig categoryConfig = config.TargetFilterCategoryConfigs[i];
                if (categoryConfig.Disabled) continue;

                if (categoryConfig.Filters.Contains<AINodeTargetFilter>(filter))
                {
                    return categoryConfig;
                }
            }

            Debug.LogErrorFormat("Unable to find category for {0} filter!", filter.ToString());

            return default(AINodeTargetFilterCategoryConfig);
        }

        public BotConfig GetBotConfig(string configName)
        {
            for (int i = 0; i < botConfigs.Length; i++)
            {
                BotConfig botConfig = botConfigs[i];
                if (botConfig.name == configName)
                {
                    return botConfig;
                }
            }

            Debug.LogErrorFormat("Unable to find {0} bot config!", configName);
            return null;
        }

        #region Debug mode

        public void ToggleDebugMode()
        {
            SetDebugMode(!DebugMode);
        }

        public void SetDebugMode(bool debugMode)
        {
            DebugMode = debugMode;
            if (FPSCounter.Instance != null)
            {
                FPSCounter.Instance.ToggleVisibility();
            }
        }

        #endregion

        public void SetSelectedBotAI(AI selectedAI)
        {
            if (SelectedBotViewer == null) return;

            // AI change
            Bot bot = SelectedBotViewer.Bot;
            bot.SetAI(selectedAI);

            // Updating selected bot viewer
            SelectedBotViewer.UpdateAINameLabel();

            // Updating AI debugger
            aiDebugger.LoadAI(selectedAI);

            // Player AI choice memorization
            if (bot.PlayerID == Constants.PLAYER_ID && Mission != null)
            {
                SaveBotAIPlayerPref(bot);
            }
        }

        string GetBotAIPlayerPrefKey(Bot bot)
        {
            return string.Format("Mission{0}_Bot{1}_AIName", Mission.ID, bot.ID);
        }

        void SaveBotAIPlayerPref(Bot bot)
        {
            string key = GetBotAIPlayerPrefKey(bot);
            PlayerPrefs.SetString(key, bot.AI.Name);
        }

        bool TryGetBotAIFromPlayerPref(Bot bot, ref AI botAI)
        {
            string key = GetBotAIPlayerPrefKey(bot);
            string aiName = PlayerPrefs.GetString(key, null);
            if (!aiName.IsNullOrEmpty())
            {
                AI savedAI = PlayerAIStorageManager.Instance.GetObject(aiName);
                if (savedAI != null)
                {
                    botAI = savedAI;
                    return true;
                }
            }
            return false;
        }

    }
}
