/*
 * Builds the Game scene's play side in code: audio sources and named clips, module model prefabs
 * set into the JSON-loaded ModuleManager, an orthographic camera rig over a clickable ground, the
 * map and entity viewer prefabs, the GameScreen with its playback, AI debugger and AI list, and
 * the GameOverPanel. BuildPlay creates nodes with SceneKit, then hands references to the screen
 * and to Game as name/value pairs. The node names form the paths that other parts of GameScene
 * look up later, such as "GameScreen/Playback/PlayButton", "UI/HealthBar" with its "Bar" and the
 * viewer's "Model", so renaming a node changes what those lookups find. Viewer prefabs rename
 * their copies after their entity on Start.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.Audio;
using GARVINOR.Plugins.Camera;
using GARVINOR.Plugins.DeterministGame;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// What the Game scene holds for playing a mission: audio, map, modules, camera, entity viewer
    /// prefabs, the GameScreen with its AI debugger and AI list, and the GameOverPanel.
    /// </summary>
    public static partial class GameScene
    {
        // Music per screen and sound effects by name (placeholder clips).
        private static readonly string[] BGMNames = { "Menu", "Game", "Tutorial", "AIEditor" };
        private static readonly string[] SFXNames = { "Click", "Toggle", "Player1Score", "Player2Score" };

        static partial void BuildAudio()
        {
            // The three AudioSources are separate children, so background music, unscaled SFX and
            // time-scaled SFX each play on their own source; only the time-scaled one also gets an
            // AudioSourceController.
            GameObject go = SceneKit.Node("AudioManager", Managers, false);
            AudioSource timeScaled = SceneKit.Node("TimeScaledSFX", go.transform, false).AddComponent<AudioSource>();
            timeScaled.gameObject.AddComponent<AudioSourceController>();
            // Each key list and its value list line up index by index, because Clips keeps the
            // order of the names, so "Game" in BGMNames pairs with the clip named "Game".
            // OnAfterDeserialize is called once all the fields are set.
            SceneKit.Add<GladiabotsAudioManager>(go,
                "bgmAudioSrc", SceneKit.Node("BGM", go.transform, false).AddComponent<AudioSource>(),
                "unscaledSFXAudioSrc", SceneKit.Node("SFX", go.transform, false).AddComponent<AudioSource>(),
                "timeScaledSFXAudioSrc", timeScaled,
                "bgmClipsByNameKeys", new List<string>(BGMNames), "bgmClipsByNameValues", Clips(BGMNames),
                "sfxClipsByNameKeys", new List<string>(SFXNames), "sfxClipsByNameValues", Clips(SFXNames)).OnAfterDeserialize();
        }

        private static List<AudioClip> Clips(string[] names)
        {
            // Makes one clip per name, in the same order, named after it; an empty array gives an
            // empty list.
            return new List<string>(names).ConvertAll(n => new AudioClip { name = n });
        }

        static partial void BuildPlay()
        {
            // Fills Game.Config with named materials and sprites before anything else in the play
            // side is built.
            PlaceholderArt(Game.Config);

            ModuleManager modules = SceneKit.Node("ModuleManager", Managers, false).AddComponent<ModuleManager>();
            // FromJsonOverwrite writes the JSON's fields over the component. It runs before
            // ModuleModels, which sets ModelPfb on the loaded configs; a later overwrite could
            // replace those configs and lose the models.
            JsonUtility.FromJsonOverwrite(SceneKit.ReadData("Modules.json"), modules);
            ModuleModels(modules);
            // Starts with no mission tutorials; BuildTutorials later sets missionTutorials on
            // TutorialManager.Instance.
            SceneKit.Add<TutorialManager>(SceneKit.Node("TutorialManager", Managers, false), "missionTutorials", new MissionTutorial[0]);

            // The world: camera rig, ground, map markers and entity viewers.
            GameObject world = SceneKit.Node("World", null, false);
            UnityEngine.Transform cameraSupport = SceneKit.Node("CameraSupport", world.transform, false).transform;
            // Pitches the rig 50° down and turns it 45°, so the camera at local (0, 0, -50) looks
            // at the rig's origin from a diagonal, above-the-map angle.
            cameraSupport.localRotation = Quaternion.Euler(50f, 45f, 0f);
            GameObject cameraGO = SceneKit.Node("Camera", cameraSupport, false);
            cameraGO.transform.localPosition = new Vector3(0f, 0f, -50f);
            Camera cam = cameraGO.AddComponent<Camera>();
            cam.orthographic = true;
            // The starting local z of -50 lies inside the zoom range of -80 to -20.
            SceneKit.Add<CameraZoom>(cameraGO, "zSpeed", 10f, "minZ", -80f, "maxZ", -20f);
            SceneKit.Add<ScreenShake>(cameraGO, "camTfm", cameraGO.transform);
            GameObject ground = SceneKit.Node("Ground", world.transform, false);
            // Unity calls GroundClick.OnMouseUp only for an object with a collider; the Collider
            // added in the next statement serves both that and the CameraController's raycasts.
            ground.AddComponent<GroundClick>();
            // Drag, zoom and rotation are on, and the orthographic size is kept between 3 and 30.
            SceneKit.Add<CameraController>(cameraSupport.gameObject, "cam", cam, "camSupportTfm", cameraSupport,
                "raycastCollider", ground.AddComponent<Collider>(), "canDrag", true, "canZoom", true, "canRotate", true,
                "minCamOrthoSize", 3f, "maxCamOrthoSize", 30f, "mouseWheelZoomSpeed", -5f, "rightClickRotateSpeed", 0.5f);
            // A single marker prefab, kept under Prefabs, that the MapManager is given to place
            // markers on the map.
            GameObject markerPfb = SceneKit.Node("EntityMarker", Prefabs.transform, false);
            markerPfb.AddComponent<EntityMarker>();
            SceneKit.Add<MapManager>(SceneKit.Node("MapManager", Managers, false),
                "mapTfm", SceneKit.Node("Map", world.transform, false).transform, "entityMarkerPfb", markerPfb, "gameCamera", cam);
            UnityEngine.Transform viewers = SceneKit.Node("EntityViewers", world.transform, false).transform;

            // The game screen.
            GameScreen screen = Screen<GameScreen>("MISSION", "bgmName", "Game", "tutorialBGMName", "Tutorial",
                "linkedGameObjects", new[] { world });
            UnityEngine.Transform s = screen.transform;
            GameObject intro = SceneKit.Node("ObjectiveIntro", s);
            GameObject timer = SceneKit.Node("Timer", s);
            GameObject score = SceneKit.Node("Score", s);
            GameObject deployment = SceneKit.Node("DeploymentPhase", s);
            GameObject playback = SceneKit.Node("Playback", s);
            // Each group node created under the screen is passed by its RectTransform, and its
            // labels are children of that group, so a group keeps its contents together.
            SceneKit.Set(screen,
                "objectiveLabel", SceneKit.Label(s, "Objective"),
                "objectiveIntro", intro.GetComponent<RectTransform>(), "objectiveIntroLabel", SceneKit.Label(intro.transform, "Label"),
                "timerRectTfm", timer.GetComponent<RectTransform>(), "timerLabel", SceneKit.Label(timer.transform, "Label"),
                "timerAnimator", timer.AddComponent<Animator>(),
                "scoreRectTfm", score.GetComponent<RectTransform>(),
                "team1Score", SceneKit.Label(score.transform, "Team1"), "team2Score", SceneKit.Label(score.transform, "Team2"),
                "deploymentPhaseGroup", deployment.GetComponent<RectTransform>(), "playbackGroup", playback.GetComponent<RectTransform>());
            // READY is a child of DeploymentPhase, so it goes inactive along with that group.
            SceneKit.Button(deployment.transform, "ReadyButton", "READY", screen.OnReadyButtonClick);
            SceneKit.Button(s, "EditAIButton", "EDIT AI", screen.OnEditAIButtonClick);
            SceneKit.Button(s, "BackButton", "BACK", screen.OnBackButtonClick);

            // The AI debugger (the selected bot's AI) and the AI list of the deployment phase.
            GameObject container = SceneKit.Node("AIDebugger", s);
            // The tutorials later find this viewer by the path "GameScreen/AIDebugger/AIViewer",
            // and the EDIT button next to it by "GameScreen/AIDebugger/EditButton".
            AIViewer debugger = AIViewer(container.transform, "AIViewer");
            SceneKit.Button(container.transform, "EditButton", "EDIT", screen.OnAIDebuggerClick);
            GameObject aiListPanel = SceneKit.Node("GameScreenAIListPanel", s);
            SceneKit.Set(screen, "aiListPanel", aiListPanel.GetComponent<RectTransform>());
            // The list is given one named element object to build its rows from.
            GameScreenAIUIList aiList = GroupedList<GameScreenAIUIList>(aiListPanel.transform, "List",
                NamedElement<GameScreenAIUIListElement>("GameScreenAIUIListElement").gameObject);

            // The playback buttons are built inside this call, so their Button results go straight
            // into Game's fields. Each EntityViewerPrefab pairs an entity type name with the
            // prefab used to show it; turnDuration is passed as a long (100).
            SceneKit.Set(Game,
                "aiDebugger", debugger,
                "aiDebuggerContainer", container.GetComponent<RectTransform>(),
                "aiDebuggerAnim", container.AddComponent<Animator>(),
                "aiDebuggerCorners", SceneKit.Node("Corners", container.transform).GetComponent<RectTransform>(),
                "aiDebuggerGUIController", SceneKit.Add<GUIController>(debugger.gameObject, "raycastCollider", debugger.RectTfm, "canZoom", false),
                "aiListPanel", SceneKit.Add<GameScreenAIListPanel>(aiListPanel, "useOverlay", false, "aiList", aiList),
                "resumeButton", SceneKit.Button(playback.transform, "PlayButton", "PLAY", screen.OnPlayButtonClick),
                "pauseButton", SceneKit.Button(playback.transform, "PauseButton", "PAUSE", screen.OnPauseButtonClick),
                "slowMotionButton", SceneKit.Button(playback.transform, "SlowMotionButton", "SLOW", screen.OnSlowMotionButtonClick),
                "fastForwardButton", SceneKit.Button(playback.transform, "FastForwardButton", "FAST", screen.OnFastForwardButtonClick),
                "restartButton", SceneKit.Button(playback.transform, "RestartButton", "RESTART", screen.OnRestartButtonClick),
                "gameCamera", cam, "gameCameraSupportTfm", cameraSupport,
                "turnDuration", 100L, "entityViewersParentTfm", viewers,
                "viewerPrefabs", new List<EntityViewerPrefab>
                {
                    ViewerPrefab("Bot", BotViewerPrefab()),
                    ViewerPrefab("Ball", TutorialMark(Viewer<BallViewer>("BallViewer"), "BALL")),
                    ViewerPrefab("Base", BaseViewerPrefab()),
                    ViewerPrefab("Hotspot", Viewer<HotspotViewer>("HotspotViewer").gameObject),
                    ViewerPrefab("Bullet", Viewer<BulletViewer>("BulletViewer").gameObject),
                });

            // Built last, under Canvas, not under the GameScreen.
            BuildGameOverPanel();
        }

        /// <summary>
        /// Gives the two players a material each and gives every action, condition, target type,
        /// target selector and target filter config a sprite named after its enum value. For
        /// example, an action config whose Action is MoveToward gets a sprite named "MoveToward".
        /// An empty config array leaves that loop doing nothing.
        /// </summary>
        private static void PlaceholderArt(GameConfig config)
        {
            config.PlayerMaterials = new[] { new Material { name = "Player1" }, new Material { name = "Player2" } };
            for (int i = 0; i < config.ActionConfigs.Length; i++)
                config.ActionConfigs[i].Sprite = new Sprite { name = config.ActionConfigs[i].Action.ToString() };
            for (int i = 0; i < config.ConditionConfigs.Length; i++)
                config.ConditionConfigs[i].Sprite = new Sprite { name = config.ConditionConfigs[i].Condition.ToString() };
            for (int i = 0; i < config.TargetTypeConfigs.Length; i++)
                config.TargetTypeConfigs[i].Sprite = new Sprite { name = config.TargetTypeConfigs[i].TargetType.ToString() };
            for (int i = 0; i < config.TargetSelectorConfigs.Length; i++)
                config.TargetSelectorConfigs[i].Sprite = new Sprite { name = config.TargetSelectorConfigs[i].TargetSelector.ToString() };
            for (int i = 0; i < config.TargetFilterConfigs.Length; i++)
                config.TargetFilterConfigs[i].Sprite = new Sprite { name = config.TargetFilterConfigs[i].TargetFilter.ToString() };
        }

        // Module model prefabs: a locomotion model holds the weapon and capacity slots and one armor element per armor module.
        private static void ModuleModels(ModuleManager modules)
        {
            // Every model is kept under one "Modules" node beneath Prefabs.
            UnityEngine.Transform holder = SceneKit.Node("Modules", Prefabs.transform, false).transform;
            // Loops over every locomotion value. If ArmorModule had three values, each locomotion
            // model would get five children: the two slots and three ArmorElements, each tagged
            // with its armor value.
            foreach (LocomotionModule module in System.Enum.GetValues(typeof(LocomotionModule)))
            {
                GameObject model = SceneKit.Node(module.ToString(), holder, false);
                SceneKit.Node("WeaponSlot", model.transform, false).AddComponent<WeaponSlot>();
                SceneKit.Node("CapacitySlot", model.transform, false).AddComponent<CapacitySlot>();
                foreach (ArmorModule armor in System.Enum.GetValues(typeof(ArmorModule)))
                {
                    SceneKit.Add<ArmorElement>(SceneKit.Node(armor.ToString(), model.transform, false), "armorModule", armor);
                }
                // Each enum value is looked up on the loaded manager, so the loaded module data
                // needs a config for every value of each enum.
                modules.GetLocomotionModuleConfig(module).ModelPfb = model;
            }
            foreach (WeaponModule module in System.Enum.GetValues(typeof(WeaponModule)))
            {
                // Weapon and capacity models are bare named nodes with no components.
                modules.GetWeaponModuleConfig(module).ModelPfb = SceneKit.Node(module.ToString(), holder, false);
            }
            foreach (CapacityModule module in System.Enum.GetValues(typeof(CapacityModule)))
            {
                modules.GetCapacityModuleConfig(module).ModelPfb = SceneKit.Node(module.ToString(), holder, false);
            }
        }

        private static EntityViewerPrefab ViewerPrefab(string entityTypeName, GameObject prefab)
        {
            return new EntityViewerPrefab { EntityTypeName = entityTypeName, ViewerPrefab = prefab };
        }

        // An entity viewer prefab: a 3D object with a coloured model; its copies are named after their entity.
        private static T Viewer<T>(string name) where T : GladiabotsEntityViewer
        {
            // The child "Model" holds the only colour renderer; BotViewerPrefab finds that child
            // again by this name. The colour text, image and line arrays start empty.
            GameObject go = SceneKit.Node(name, Prefabs.transform, false);
            GameObject model = SceneKit.Node("Model", go.transform, false);
            // Each copy of the prefab carries EntityName, which renames the copy once its entity
            // is known.
            go.AddComponent<EntityName>();
            return SceneKit.Add<T>(go, "modelTfm", model.transform, "colorRenderers", new Renderer[] { model.AddComponent<MeshRenderer>() },
                "colorUITexts", new Text[0], "colorUIImages", new Image[0], "colorLineRnds", new LineRenderer[0]);
        }

        private static GameObject BaseViewerPrefab()
        {
            BaseViewer viewer = Viewer<BaseViewer>("BaseViewer");
            GameObject vfx = SceneKit.Node("VFX", viewer.transform, false);
            // Sets the VFX renderer, its animator and two VFX materials named Base1VFX and
            // Base2VFX.
            SceneKit.Set(viewer, "vfxRenderer", vfx.AddComponent<MeshRenderer>(), "vfxAnimator", vfx.AddComponent<Animator>(),
                "vfxMaterials", new[] { new Material { name = "Base1VFX" }, new Material { name = "Base2VFX" } });
            // Bases get a "BASE" mark, just as balls get a "BALL" one.
            return TutorialMark(viewer, "BASE");
        }

        // The mark (tutorialUI) that tutorial steps show over the balls or the bases.
        private static GameObject TutorialMark(GladiabotsEntityViewer viewer, string label)
        {
            // The mark's node is a UI node under the viewer, so it can be read back as a
            // RectTransform for the tutorialUI field.
            GameObject mark = SceneKit.Node("TutorialUI", viewer.transform);
            SceneKit.Label(mark.transform, "Label", label);
            SceneKit.Set(viewer, "tutorialUI", mark.GetComponent<RectTransform>());
            // Returns the GameObject so the result can go straight into ViewerPrefab.
            return viewer.gameObject;
        }

        private static GameObject BotViewerPrefab()
        {
            BotViewer viewer = Viewer<BotViewer>("BotViewer");
            GameObject go = viewer.gameObject;
            // The bot root gets a Collider, which the ball and base viewers do not.
            go.AddComponent<Collider>();
            // Depends on Viewer<T> having named its child "Model".
            UnityEngine.Transform model = go.transform.Find("Model");
            UnityEngine.Transform body = SceneKit.Node("Body", model, false).transform;
            GameObject shield = SceneKit.Node("Shield", body, false);
            UnityEngine.Transform shieldImpact = SceneKit.Node("Impact", shield.transform, false).transform;
            GameObject line = SceneKit.Node("TargetLine", go.transform, false);
            // The target line starts inactive.
            line.SetActive(false);

            // Labels, bars and ranges, facing the camera.
            GameObject ui = SceneKit.Node("UI", go.transform);
            ui.AddComponent<Billboard>();
            GameObject ranges = SceneKit.Node("Ranges", ui.transform);
            // The three arrays share an index: 0 is short, 1 medium and 2 long range. The fields
            // below are set in that same order.
            RectTransform[] range = new RectTransform[3];
            Text[] hitChances = new Text[3];
            string[] rangeNames = { "ShortRange", "MediumRange", "LongRange" };
            for (int i = 0; i < 3; i++)
            {
                range[i] = SceneKit.Node(rangeNames[i], ranges.transform).GetComponent<RectTransform>();
                hitChances[i] = SceneKit.Label(range[i], "HitChances");
            }
            GameObject icons = SceneKit.Node("ActionIcons", ui.transform);
            // Show reads the fill of these bars from the x scale of their "Bar" child; a scale of
            // 0.5 prints as "health 50%".
            GameObject health = SceneKit.Node("HealthBar", ui.transform);
            GameObject shieldBar = SceneKit.Node("ShieldBar", ui.transform);

            // The impact and explosion VFX are separate nodes under Prefabs, not children of the
            // bot. Shield materials and light colours come in pairs of two, matching the two
            // player materials.
            SceneKit.Set(viewer,
                "modelAnimator", model.gameObject.AddComponent<Animator>(),
                "muzzleFlashAnimators", new[] { SceneKit.Node("MuzzleFlash", body, false).AddComponent<Animator>() },
                "impactVFXPfb", SceneKit.Node("ImpactVFX", Prefabs.transform, false),
                "explosionVFXPfb", SceneKit.Node("ExplosionVFX", Prefabs.transform, false),
                "ballRnd", SceneKit.Node("Ball", body, false).AddComponent<MeshRenderer>(),
                "rangesContainerRectTfm", ranges.GetComponent<RectTransform>(),
                "shortRangeRectTfm", range[0], "mediumRangeRectTfm", range[1], "longRangeRectTfm", range[2],
                "shortRangeHitChancesLabel", hitChances[0], "mediumRangeHitChancesLabel", hitChances[1], "longRangeHitChancesLabel", hitChances[2],
                "aiNameLabel", SceneKit.Label(ui.transform, "AIName"),
                "selectionMarkerRT", SceneKit.Node("SelectionMarker", ui.transform).GetComponent<RectTransform>(),
                "actionIconsContainer", icons.GetComponent<RectTransform>(),
                "actionIcon", SceneKit.Node("Action", icons.transform).AddComponent<Image>(),
                "actionTargetIcon", SceneKit.Node("Target", icons.transform).AddComponent<Image>(),
                "healthBarGroup", health.GetComponent<RectTransform>(),
                "healthBarRT", SceneKit.Node("Bar", health.transform).GetComponent<RectTransform>(),
                "shieldBarGroup", shieldBar.GetComponent<RectTransform>(),
                "shieldBarRT", SceneKit.Node("Bar", shieldBar.transform).GetComponent<RectTransform>(),
                "modelMoveSpeedFactor", 1f,
                "targetLine", line.AddComponent<LineRenderer>(), "targetLineOffset", new Vector3(0f, 0.5f, 0f),
                "shieldTfm", shield.transform, "shieldImpactTfm", shieldImpact,
                "shieldRenderer", shield.AddComponent<MeshRenderer>(), "shieldAnimator", shield.AddComponent<Animator>(),
                "shieldLight", shield.AddComponent<Light>(),
                "shieldImpactVFXs", new[] { SceneKit.Node("P1", shieldImpact, false).AddComponent<ParticleSystem>(), SceneKit.Node("P2", shieldImpact, false).AddComponent<ParticleSystem>() },
                "shieldMaterials", new[] { new Material { name = "Shield1" }, new Material { name = "Shield2" } },
                "shieldLightColors", new[] { new Color(0.2f, 0.6f, 1f), new Color(1f, 0.3f, 0.2f) },
                "bodyTfm", body,
                "hitBodyBackwardOffsetAmount", 0.1f, "hitBodyRightOffsetAmount", 0.05f, "hitBodyRecoverySpeed", 10f);
            return go;
        }

        private static void BuildGameOverPanel()
        {
            // The panel is built under Canvas. It hides on start and does not hide when the
            // overlay is clicked.
            GameObject go = SceneKit.Node("GameOverPanel", Canvas);
            GameOverPanel panel = SceneKit.Add<GameOverPanel>(go, "hideOnStart", true, "hideOnOverlayClick", false,
                "titleLabel", SceneKit.Label(go.transform, "Title"), "victoryTitle", "VICTORY", "defeatTitle", "DEFEAT",
                "messageLabel", SceneKit.Label(go.transform, "Message"),
                "victoryMessage", "Mission complete.", "defeatMessage", "Mission failed.");
            // NEXT is stored as the object Button returns, while RETRY and REPLAY are stored by
            // their RectTransforms.
            SceneKit.Set(panel,
                "nextLevelButton", SceneKit.Button(go.transform, "NextButton", "NEXT", panel.OnNextLevelButtonClick),
                "retryButton", SceneKit.Button(go.transform, "RetryButton", "RETRY", panel.OnRetryButtonClick).GetComponent<RectTransform>(),
                "replayButton", SceneKit.Button(go.transform, "ReplayButton", "REPLAY", panel.OnReplayButtonClick).GetComponent<RectTransform>());
            // The BACK button is only wired to the panel; it is not kept in a field.
            SceneKit.Button(go.transform, "BackButton", "BACK", panel.OnBackButtonClick);
        }

        // Stands for the ground's pointer trigger: a click on the ground (no drag) unselects the bot.
        private class GroundClick : MonoBehaviour
        {
            private void OnMouseUp()
            {
                // Forwards to the GladiabotsGame singleton, so it needs the game instance to exist
                // when the ground is clicked.
                GladiabotsGame.Instance.OnGroundMouseUp();
            }
        }

        // Names a viewer copy after its entity (e.g. P1Bot1), so typed input can click a given bot.
        private class EntityName : MonoBehaviour
        {
            private void Start()
            {
                // Start runs before the copy's first frame, so the viewer's Entity has to be set
                // by then. With PlayerID 2, an entity class named Bot and ID 3, the copy is named
                // "P2Bot3". That name becomes part of the scene path Show prints.
                Entity entity = GetComponent<EntityViewer>().Entity;
                name = "P" + entity.PlayerID + entity.GetType().Name + entity.ID;
            }
        }
    }
}
