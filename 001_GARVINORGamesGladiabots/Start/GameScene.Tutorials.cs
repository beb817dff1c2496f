/*
 * Sets up the tutorial missions on TutorialManager.Instance: a hidden interaction blocker, three
 * highlighters that label their target, the node editor's list tables, and three MissionTutorials
 * for missions 101, 102 and 103. Steps are built with small helpers. Step gives every step the
 * same default, with the AI list hidden and every playback and leaving button disabled. Read,
 * Press and Shown each add the trigger that moves the step on, and Tutorial adds a closing step
 * that gives back the leaving buttons and the AI list. Everything is found by path under Canvas,
 * so the GameScreen, AI editor, node editor and message panel must already exist, and the
 * tutorials field must be set before any step is built.
 */
using System.Linq;
using System.Reflection;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// The tutorials of the Game scene: the highlighters and the steps of each tutorial mission, set
    /// on the TutorialManager.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>
        /// Holds the manager for the step lambdas and method groups. Lambdas read it when they run;
        /// method groups such as tutorials.WaitForBotSelection are bound when the step is built.
        /// </summary>
        private static TutorialManager tutorials;

        // What would leave or skip a tutorial: each step disables these buttons and hides the AI list, but for the
        // button the step asks for; the last step gives back what the game does not set itself (the playback buttons
        // follow the game state).
        private static readonly string[] PlaybackButtons =
        {
            "GameScreen/Playback/PlayButton", "GameScreen/Playback/PauseButton", "GameScreen/Playback/SlowMotionButton",
            "GameScreen/Playback/FastForwardButton", "GameScreen/Playback/RestartButton",
        };
        /// <summary>
        /// Together with the five playback buttons, these twelve make the seventeen buttons that
        /// each step disables by default; the closing End step re-enables only these twelve.
        /// </summary>
        private static readonly string[] LeavingButtons =
        {
            "GameScreen/BackButton", "GameScreen/EditAIButton", "GameScreen/AIDebugger/EditButton",
            "AIEditorScreen/TestAIButton", "AIEditorScreen/ResetAIButton", "AIEditorScreen/AIListButton",
            "AINodeEditorPanel/ApplyButton", "AINodeEditorPanel/CancelButton", "AINodeEditorPanel/ActionGroup/ActionButton",
            "AINodeEditorPanel/ConditionGroup/ConditionButton", "AINodeEditorPanel/TargetListPanel/TargetTypeGroup/TargetTypeButton",
            "AINodeEditorPanel/TargetListPanel/TargetSelectorGroup/TargetSelectorButton",
        };

        static partial void BuildTutorials()
        {
            // Must be set before GrabTutorial, ScoreTutorial and FightTutorial run below, because
            // they create delegates from this instance.
            tutorials = TutorialManager.Instance;
            GameObject blocker = SceneKit.Node("TutorialInteractionBlocker", Canvas);
            blocker.AddComponent<Image>();
            // The blocker exists but starts inactive.
            blocker.SetActive(false);
            UnityEngine.Transform nodeEditor = Canvas.Find("AINodeEditorPanel");
            // Gives the manager the two AI viewers, the node editor's tables, the entity viewer
            // parent, the highlighters and the blocker, together with the three tutorials.
            SceneKit.Set(tutorials,
                "aiDebugger", Canvas.Find("GameScreen/AIDebugger/AIViewer").GetComponent<AIViewer>(),
                "aiEditor", Canvas.Find("AIEditorScreen/AIViewer").GetComponent<AIViewer>(),
                "nodeDrag", Highlighter<UIRectTransformSync>("TutorialNodeDrag"),
                "nodeEditorActionList", nodeEditor.Find("ActionGroup/ActionListPanel/ActionList/Table"),
                "nodeEditorConditionList", nodeEditor.Find("ConditionGroup/ConditionListPanel/ConditionList/Table"),
                "nodeEditorTargetTypeList", nodeEditor.Find("TargetListPanel/TargetTypeGroup/TargetTypeList/Table"),
                "nodeEditorTargetSelectorList", nodeEditor.Find("TargetListPanel/TargetSelectorGroup/TargetSelectorList/Table"),
                "nodeEditorTargetFilterCategoryList", nodeEditor.Find("FilterCategoryList/Table"),
                "gameViewer", Game.EntityViewersParentTfm,
                "uiHightlighter", Highlighter<UITutorialHighlighter>("TutorialUIHighlighter"),
                "worldHightlighter", Highlighter<WorldTutorialHighlighter>("TutorialWorldHighlighter"),
                "interactionBlocker", blocker.GetComponent<RectTransform>(),
                "missionTutorials", new[] { GrabTutorial(), ScoreTutorial(), FightTutorial() });
        }

        // A sync component whose highlight mark (a child, hidden when there is no target) names its target.
        private static T Highlighter<T>(string name) where T : RectTransformSync
        {
            // The mark is a child of the sync object, and the sync is told to move that mark.
            // GetComponent<T> returns the same component that was added inside the Add call.
            GameObject go = SceneKit.Node(name, Canvas);
            GameObject mark = SceneKit.Node("Highlight", go.transform);
            mark.AddComponent<Animator>();
            SceneKit.Add<HighlightName>(mark, "label", SceneKit.Label(mark.transform, "Label"), "sync", go.AddComponent<T>());
            SceneKit.Set(go.GetComponent<T>(), "synchedRectTfm", mark.GetComponent<RectTransform>());
            // While the mark is inactive, HighlightName's LateUpdate does not run, so the label
            // only updates while a highlight is shown.
            mark.SetActive(false);
            return go.GetComponent<T>();
        }

        private static RectTransform UI(string path)
        {
            // A path that resolves to a plain Transform fails the cast; a missing path gives null.
            return (RectTransform)Canvas.Find(path);
        }

        private static Button UIButton(string path)
        {
            // Throws if the path is not found, so every button path must exist under Canvas when a
            // step is built.
            return Canvas.Find(path).GetComponent<Button>();
        }

        private static Selectable[] UIButtons(params string[][] paths)
        {
            // Flattens the path lists in order: PlaybackButtons then LeavingButtons gives 5 + 12 =
            // 17 Selectables.
            return paths.SelectMany(p => p).Select(p => (Selectable)UIButton(p)).ToArray();
        }

        // A step: an optional message (its own start callback), then the callbacks given (Start, Late, Exit).
        private static TutorialStep Step(string name, string message = null, UnityAction start = null, UnityAction late = null, UnityAction exit = null)
        {
            // Arrays start empty rather than null; by default a step hides the AI editor's AI list
            // panel and disables all seventeen buttons.
            TutorialStep step = new TutorialStep
            {
                Name = name, StartCallback = new UnityEvent(), LateStartCallback = new UnityEvent(), ExitCallback = new UnityEvent(),
                ShownRectTfm = new RectTransform[0], HiddenRectTfm = new[] { UI("AIEditorScreen/AIListPanel") },
                EnabledComponents = new MonoBehaviour[0], DisabledComponents = new MonoBehaviour[0],
                EnabledColliders = new Collider[0], DisabledColliders = new Collider[0],
                EnabledButtons = new Selectable[0], DisabledButtons = UIButtons(PlaybackButtons, LeavingButtons),
                UIHighlights = new RectTransform[0], WorldHighlights = new UnityEngine.Transform[0],
            };
            // The message listener is added ahead of start, so the message comes before the step's
            // own start callback.
            if (message != null)
            {
                step.StartCallback.AddPersistentListener(() => tutorials.ShowMessage(message));
            }
            if (start != null)
            {
                step.StartCallback.AddPersistentListener(start);
            }
            if (late != null)
            {
                step.LateStartCallback.AddPersistentListener(late);
            }
            if (exit != null)
            {
                step.ExitCallback.AddPersistentListener(exit);
            }
            return step;
        }

        // Goes on when the player closes the message.
        private static TutorialStep Read(string name, string message, UnityAction start = null)
        {
            TutorialStep step = Step(name, message, start);
            // The step ends when MessagePanel is hidden, that is, when the player closes the
            // message.
            step.TriggerHide = UI("MessagePanel");
            return step;
        }

        // Goes on when the player presses the highlighted button.
        private static TutorialStep Press(string name, string message, string buttonPath, UnityAction start = null)
        {
            TutorialStep step = Step(name, message, start);
            step.TriggerButton = UIButton(buttonPath);
            step.EnabledButtons = new Selectable[] { step.TriggerButton };
            // Takes the trigger out of the disabled list, so it is not both enabled and disabled;
            // for PlayButton the list goes from 17 to 16.
            step.DisabledButtons = System.Array.FindAll(step.DisabledButtons, b => b != step.TriggerButton);
            // Highlights the same button by its RectTransform; a later Highlight call would
            // replace this.
            step.UIHighlights = new[] { UI(buttonPath) };
            return step;
        }

        private static TutorialStep Shown(string name, string path)
        {
            TutorialStep step = Step(name);
            // Ends once the RectTransform at that path is displayed.
            step.TriggerDisplay = UI(path);
            return step;
        }

        private static MissionTutorial Tutorial(string name, int missionID, params TutorialStep[] steps)
        {
            // The closing step swaps the AI list panel from hidden to shown, disables nothing,
            // re-enables the leaving buttons and moves on by itself.
            TutorialStep end = Step("End");
            end.ShownRectTfm = end.HiddenRectTfm;
            end.HiddenRectTfm = new RectTransform[0];
            end.DisabledButtons = new Selectable[0];
            end.EnabledButtons = UIButtons(LeavingButtons);
            end.AutoNextStep = true;
            // Append keeps the given steps in order, with End last.
            return new MissionTutorial { Name = name, MissionID = missionID, Steps = steps.Append(end).ToArray() };
        }

        private static MissionTutorial GrabTutorial()
        {
            TutorialStep ball = Step("The ball", "There is the ball.", () => { tutorials.HightlightBallViewers(); tutorials.SetBallViewersTutorialUIVisibility(true); });
            // The ball step has no trigger of its own and ends after its 2-second timeout.
            ball.Timeout = 2f;
            return Tutorial("Grab", 101, Shown("Mission shown", "GameScreen"),
                Read("Welcome", "Welcome! You do not steer your bots: each one runs an AI that you give it."),
                Step("Select your bot", "This is your bot. Click it to see its AI.",
                    () => { tutorials.SetBotViewersSelectability(true); tutorials.HightlightBotViewers(); }, tutorials.WaitForBotSelection),
                Read("Its AI", "Its AI has one action: GRAB the closest ball.", () => tutorials.SetAIDebuggerNodesTooltipVisibility(true)).Highlight("GameScreen/AIDebugger"),
                ball,
                Press("Play", "Press PLAY to run the AI.", "GameScreen/Playback/PlayButton"),
                Step("Ball held", null, null, () => tutorials.WaitForBotViewerHasBall(true), () => tutorials.SetBallViewersTutorialUIVisibility(false)),
                Step("Victory", null, null, tutorials.WaitForGameOver, () => tutorials.ShowMessage("Well done! Press NEXT for the next tutorial.")));
        }

        private static MissionTutorial ScoreTutorial()
        {
            return Tutorial("Score", 102, Shown("Mission shown", "GameScreen"),
                Press("Open the AI", "Now bring the ball to your base. Press EDIT AI to see how.", "GameScreen/EditAIButton"),
                Read("Condition", "A condition: does my bot hold the ball?",
                    () =>
                    {
                        tutorials.SetAIEditorNodesDraggability(false);
                        tutorials.DisableAIEditorNodesEdition(-1);
                        tutorials.SetAIEditorNodesTooltipVisibility(true);
                        tutorials.HightlightAIEditorNode(2);
                    }),
                Read("Score", "If it does, its AI goes on below: SCORE in your base.", () => tutorials.HightlightAIEditorNode(3)),
                Read("Grab", "If not, the next branch runs: GRAB the ball.", () => tutorials.HightlightAIEditorNode(4)),
                Press("Test", "Press TEST to try this AI.", "AIEditorScreen/TestAIButton"),
                Press("Play", "Press PLAY.", "GameScreen/Playback/PlayButton", () => tutorials.SetBaseViewersTutorialUIVisibility(true)),
                Step("Ball held", null, null, () => tutorials.WaitForBotViewerHasBall(true)),
                Step("Go home", "Your bot holds the ball: now it takes it to your base.", null, tutorials.WaitForGameOver,
                    () => { tutorials.SetBaseViewersTutorialUIVisibility(false); tutorials.ShowMessage("Well done! Press NEXT for the next tutorial."); }));
        }

        private static MissionTutorial FightTutorial()
        {
            TutorialStep edit = Step("Edit the node", "Click the MOVE node twice to edit it.", () => tutorials.HightlightAIEditorNode(4));
            // This step goes on when the node editor panel appears.
            edit.TriggerDisplay = UI("AINodeEditorPanel");
            return Tutorial("Fight", 103, Shown("Mission shown", "GameScreen"),
                Step("Select your bot", "Click your bot.",
                    () => { tutorials.SetBotViewersSelectability(true); tutorials.HightlightBotViewers(); }, tutorials.WaitForBotSelection),
                Read("Ranges", "The circles show its weapon ranges: short, medium and long.", () => tutorials.SetBotViewersRangesVisibility(true)),
                Read("Its AI", "Enemy in range? ATTACK it. If not, MOVE toward it.", () => tutorials.SetAIDebuggerNodesTooltipVisibility(true)).Highlight("GameScreen/AIDebugger"),
                Press("Open the AI", "Press EDIT to open this AI.", "GameScreen/AIDebugger/EditButton"),
                edit,
                Press("Action", "Press the action to see the list of actions.", "AINodeEditorPanel/ActionGroup/ActionButton"),
                Step("Pick the action", "Each action is one thing to do. Keep MOVE TOWARD: click it.", () => tutorials.HighlightNodeEditorAction("MoveToward")),
                Press("Apply", "Press APPLY.", "AINodeEditorPanel/ApplyButton"),
                Press("Test", "Press TEST to try this AI.", "AIEditorScreen/TestAIButton"),
                Press("Play", "Press PLAY.", "GameScreen/Playback/PlayButton"),
                Step("Fight", "Your bot moves toward the enemy, then shoots it.", null, tutorials.WaitForGameOver,
                    () => tutorials.ShowMessage("Well done! You finished the tutorials.")));
        }

        private static TutorialStep Highlight(this TutorialStep step, string path)
        {
            // Replaces any highlights the step already had with the one at this path.
            step.UIHighlights = new[] { UI(path) };
            return step;
        }

        // Names the target of the highlight, so the text view shows what is highlighted.
        private class HighlightName : MonoBehaviour
        {
            [SerializeField] private Text label;
            [SerializeField] private RectTransformSync sync;

            private void LateUpdate()
            {
                // Reads a private field by reflection: modelRectTfm on UIRectTransformSync,
                // otherwise modelTfm on WorldRectTransformSync. That field holds the highlighted
                // target.
                System.Type type = sync is UIRectTransformSync ? typeof(UIRectTransformSync) : typeof(WorldRectTransformSync);
                Object target = type.GetField(sync is UIRectTransformSync ? "modelRectTfm" : "modelTfm", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(sync) as Object;
                // Runs in LateUpdate, after the frame's Update calls. Unity's null check also
                // treats destroyed objects as null. A target named PlayButton shows "HIGHLIGHT
                // PlayButton"; no target gives an empty label.
                label.text = target == null ? "" : "HIGHLIGHT " + target.name;
            }
        }
    }
}
