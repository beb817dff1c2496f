/*
 * Builds the Game scene's object tree in one pass: an initializer assertor, an inactive prefab
 * holder, the managers, the game with its configs, then a canvas with UI managers, background and
 * title, and last each screen builder in a fixed order. Build sets the static Game, Canvas,
 * Prefabs and Managers, and the builders read them, so they must be set before the builders run.
 * Builders also find each other's objects by path under Canvas or Prefabs, which ties their call
 * order together. The helpers Screen, ScreenButton, NamedElement, List and GroupedList make the
 * hidden-on-start screens, buttons and list prefabs that all builders share.
 */
using System.IO;
using GARVINOR.Plugins.Color;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// The Game scene: the game and its managers, the camera, and the canvas with every screen and
    /// panel. Each screen's own part is built in the GameScene file named after it.
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>
        /// Read by Show for its entity viewers.
        /// </summary>
        public static GladiabotsGame Game;
        /// <summary>
        /// Root of every screen and panel; builders look objects up through it by path, such as
        /// "MainMenuScreen/BlueprintsButton".
        /// </summary>
        public static UnityEngine.Transform Canvas;
        /// <summary>
        /// Extras walks this holder as well as the canvas, so prefab buttons and toggles get click
        /// sounds too.
        /// </summary>
        public static GameObject Prefabs;
        public static UnityEngine.Transform Managers;

        public static void Build()
        {
            SceneKit.Add<GameInitializerAssertor>(SceneKit.Node("GameInitializerAssertor", null, false));

            // Prefabs live under an inactive holder: they are copied, never run.
            Prefabs = SceneKit.Node("Prefabs", null, false);
            Prefabs.SetActive(false);

            Managers = SceneKit.Node("Managers", null, false).transform;
            SceneKit.Add<FeatureLockManager>(SceneKit.Node("FeatureLockManager", Managers, false));
            SceneKit.Add<ColorManager>(SceneKit.Node("ColorManager", Managers, false),
                "config", SceneKit.Asset<ColorsConfig>("Colors", "Colors.json"));
            BuildAudio();

            // The game gets its config and the bot configs, in the sorted file order BotConfigs
            // returns.
            Game = SceneKit.Add<GladiabotsGame>(SceneKit.Node("GladiabotsGame", null, false),
                "config", SceneKit.Asset<GameConfig>("GameConfig", "GameConfig.json"),
                "botConfigs", BotConfigs());

            GameObject canvas = SceneKit.Node("Canvas");
            Canvas = canvas.transform;
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<EventSystem>();
            SceneKit.Add<UIManager>(canvas);
            SceneKit.Add<UIScreenManager>(canvas);

            SceneKit.Add<ScreenBackground>(SceneKit.Node("ScreenBackground", Canvas)).gameObject.AddComponent<Image>();
            // The ScreenTitle node is an earlier argument, so it exists when Canvas.Find looks it
            // up for the label.
            SceneKit.Add<ScreenTitle>(SceneKit.Node("ScreenTitle", Canvas), "label", SceneKit.Label(Canvas.Find("ScreenTitle"), "Label"));

            // Menus come before Blueprints, which finds MainMenuScreen and its BlueprintsButton.
            // Panels come before Extras, which finds ScreenOverlay and the MessagePanel and
            // ABQuestionPanel messages. Extras comes last because it walks every button and toggle
            // for click sounds.
            BuildTitleAndMenus();
            BuildPlay();
            BuildAIEditor();
            BuildBlueprints();
            BuildPanels();
            BuildTutorials();
            BuildExtras();
        }

        static partial void BuildAudio();
        static partial void BuildPlay();
        static partial void BuildAIEditor();
        static partial void BuildBlueprints();
        static partial void BuildTutorials();
        static partial void BuildExtras();

        private static BotConfig[] BotConfigs()
        {
            // The listing is sorted so the index of each config does not depend on file system
            // order. For example, "b.json" and "a.json" give "a.json" at index 0. An empty folder
            // gives an empty array.
            string[] files = Directory.GetFiles(Path.Combine(SceneKit.DataFolder, "BotConfigs"), "*.json");
            System.Array.Sort(files);
            BotConfig[] botConfigs = new BotConfig[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                // The asset takes the file name without extension as its name and is loaded by its
                // path under the data folder. For example, "Bot1.json" gives "Bot1" and
                // BotConfigs/Bot1.json.
                botConfigs[i] = SceneKit.Asset<BotConfig>(Path.GetFileNameWithoutExtension(files[i]), Path.Combine("BotConfigs", Path.GetFileName(files[i])));
            }
            return botConfigs;
        }

        /// <summary>A screen under the canvas, with its title and the fields of its own class.</summary>
        public static T Screen<T>(string title, params object[] fields) where T : UIScreen
        {
            // The node is named after the screen type, so "BlueprintsScreen" is what paths such as
            // "BlueprintsScreen/BotContainer" find.
            GameObject go = SceneKit.Node(typeof(T).Name, Canvas);
            T screen = SceneKit.Add<T>(go, fields);
            // This is set after the caller's fields, so every screen is hidden on start, even if
            // the fields say otherwise.
            SceneKit.Set(screen, "hideOnStart", true);
            // Only these screens take a title; the title screen passes null.
            if (screen is GladiabotsUIScreen)
            {
                SceneKit.Set(screen, "title", title);
            }
            return screen;
        }

        /// <summary>A button that shows a screen or a panel (the scene's AdvancedButton).</summary>
        public static Button ScreenButton(UnityEngine.Transform parent, string name, string label, UIScreen screen, UIPanel panel = null)
        {
            Button button = SceneKit.Button(parent, name, label);
            // Either target may be null. BlueprintListButton passes only a panel, and menu buttons
            // made with no screen get one later from their builder.
            SceneKit.Add<AdvancedButton>(button.gameObject, "screen", screen, "panel", panel);
            button.gameObject.AddComponent<Animator>();
            return button;
        }

        private static void BuildTitleAndMenus()
        {
            // The title screen is the default screen and has no title of its own.
            TitleScreen title = Screen<TitleScreen>(null, "defaultScreen", true, "bgmName", "Menu");
            MainMenuScreen mainMenu = Screen<MainMenuScreen>("MAIN MENU", "bgmName", "Menu");
            OfflineMissionsScreen offlineMissions = Screen<OfflineMissionsScreen>("MISSIONS", "bgmName", "Menu");
            TutorialMissionsScreen tutorialMissions = Screen<TutorialMissionsScreen>("TUTORIALS", "bgmName", "Menu");
            ScreenButton(title.transform, "PlayButton", "PLAY", mainMenu);

            UnityEngine.Transform menu = mainMenu.transform;
            // The Blueprints builder later sets the screen of BlueprintsButton; it is null here
            // because that screen is not built yet.
            SceneKit.Set(mainMenu,
                "offlineMissionsButton", ScreenButton(menu, "OfflineMissionsButton", "MISSIONS", offlineMissions),
                "aiEditorButton", ScreenButton(menu, "AIEditorButton", "AI EDITOR", null),
                "blueprintsButton", ScreenButton(menu, "BlueprintsButton", "BLUEPRINTS", null));
            ScreenButton(menu, "TutorialMissionsButton", "TUTORIALS", tutorialMissions);
            SceneKit.Button(menu, "QuitButton", "QUIT", mainMenu.OnQuitButtonClick);

            // Both mission lists copy this one prefab. Extras finds it at
            // Prefabs/MissionUIListElement and adds hover, which then reaches both lists.
            GameObject missionElement = MissionListElement();
            MissionList(offlineMissions, missionElement, mainMenu);
            MissionList(tutorialMissions, missionElement, mainMenu);
        }

        private static GameObject MissionListElement()
        {
            GameObject element = SceneKit.Node("MissionUIListElement", Prefabs.transform);
            MissionUIListElement listElement = element.AddComponent<MissionUIListElement>();
            // The component exists before the button, so the click goes to this element's OnClick.
            Button button = SceneKit.Button(element.transform, "Button", "", listElement.OnClick);
            SceneKit.Set(listElement,
                "missionNameLabel", SceneKit.Label(element.transform, "MissionName"),
                "gameTypeLabel", SceneKit.Label(element.transform, "GameType"),
                "button", button);
            return element;
        }

        private static void MissionList(MissionsScreen screen, GameObject elementPfb, UIScreen backScreen)
        {
            SceneKit.Set(screen, "missionList", List<MissionUIList>(screen.transform, "MissionList", elementPfb));
            ScreenButton(screen.transform, "BackButton", "BACK", backScreen);
        }

        /// <summary>A list element prefab: Toggle + AdvancedToggle + the element class.</summary>
        private static T ToggleElement<T>(string name) where T : Component
        {
            GameObject go = SceneKit.Node(name, Prefabs.transform);
            go.AddComponent<Toggle>();
            // The marker arrays start empty, not null.
            AdvancedToggle toggle = SceneKit.Add<AdvancedToggle>(go, "onMarkers", new RectTransform[0], "offMarkers", new RectTransform[0]);
            return SceneKit.Add<T>(go, "advancedToggle", toggle);
        }

        /// <summary>A toggle list element prefab whose "Name" label is its nameLabel.</summary>
        private static T NamedElement<T>(string name) where T : Component
        {
            T element = ToggleElement<T>(name);
            SceneKit.Set(element, "nameLabel", SceneKit.Label(element.transform, "Name"));
            return element;
        }

        /// <summary>A UI list (scroll rect) whose "Table" child holds the copies of elementPfb.</summary>
        private static T List<T>(UnityEngine.Transform parent, string name, GameObject elementPfb) where T : Component
        {
            GameObject go = SceneKit.Node(name, parent);
            // The list node's own RectTransform is the scroll rect, and its "Table" child is where
            // element copies go.
            return SceneKit.Add<T>(go, "elementTableRT", SceneKit.Node("Table", go.transform).GetComponent<RectTransform>(),
                "elementPfb", elementPfb, "scrollRectRT", go.GetComponent<RectTransform>());
        }

        /// <summary>A toggle list whose table groups its toggles (one selected).</summary>
        private static T GroupedList<T>(UnityEngine.Transform parent, string name, GameObject elementPfb) where T : Component
        {
            T list = List<T>(parent, name, elementPfb);
            // The group on Table lets one toggle be on at a time. Module list panels pass a null
            // prefab here; their group component carries the element prefab instead.
            list.transform.Find("Table").gameObject.AddComponent<ToggleGroup>();
            return list;
        }

        private static void BuildPanels()
        {
            // Extras adds FillScreen to this node by its name.
            GameObject overlay = SceneKit.Node("ScreenOverlay", Canvas);
            // Built hidden: a panel shown before the first frame must not have it hidden by its own Start.
            SceneKit.Add<ScreenOverlay>(overlay, "image", overlay.AddComponent<Image>());
            overlay.SetActive(false);

            GameObject question = SceneKit.Node("ABQuestionPanel", Canvas);
            ABQuestionPanel questionPanel = SceneKit.Add<ABQuestionPanel>(question, "hideOnStart", true,
                "titleLabel", SceneKit.Label(question.transform, "Title"),
                "messageLabel", SceneKit.Label(question.transform, "Message"));
            // The A and B answer labels are the texts inside the buttons. They are set after Add
            // because the click handlers need the panel to exist.
            SceneKit.Set(questionPanel,
                "aAnswerLabel", SceneKit.Button(question.transform, "AButton", "", questionPanel.OnAAnswerButtonClick).GetComponentInChildren<Text>(),
                "bAnswerLabel", SceneKit.Button(question.transform, "BButton", "", questionPanel.OnBAnswerButtonClick).GetComponentInChildren<Text>());

            GameObject message = SceneKit.Node("MessagePanel", Canvas);
            MessagePanel messagePanel = SceneKit.Add<MessagePanel>(message, "hideOnStart", true,
                "titleLabel", SceneKit.Label(message.transform, "Title"),
                "messageLabel", SceneKit.Label(message.transform, "Message"));
            // The confirm button is kept only as its RectTransform.
            SceneKit.Set(messagePanel, "confirmButton", SceneKit.Button(message.transform, "ConfirmButton", "OK", messagePanel.OnConfirmButtonClick).GetComponent<RectTransform>());

            GameObject textInput = SceneKit.Node("TextInputPanel", Canvas);
            TextInputPanel textInputPanel = SceneKit.Add<TextInputPanel>(textInput, "hideOnStart", true,
                "titleLabel", SceneKit.Label(textInput.transform, "Title"),
                "invalidInputLabel", SceneKit.Label(textInput.transform, "InvalidInput"),
                "invalidColor", UnityEngine.Color.red,
                "validColor", UnityEngine.Color.white);
            GameObject input = SceneKit.Node("InputField", textInput.transform);
            InputField inputField = input.AddComponent<InputField>();
            // The string each event passes is dropped, since the panel's handlers take no
            // arguments.
            inputField.onValueChanged.AddPersistentListener(value => textInputPanel.OnInputChanged());
            inputField.onEndEdit.AddPersistentListener(value => textInputPanel.OnEndEdit());
            SceneKit.Set(textInputPanel, "inputField", inputField,
                "placeholderLabel", SceneKit.Label(input.transform, "Placeholder"),
                "inputLabel", SceneKit.Label(input.transform, "Text"),
                "okButton", SceneKit.Button(textInput.transform, "OKButton", "OK", textInputPanel.OnOKButtonClick));
            // Unlike the OK button, the cancel button is not stored on the panel; it only wires
            // its click.
            SceneKit.Button(textInput.transform, "CancelButton", "CANCEL", textInputPanel.OnCancelButtonClick);
        }
    }
}
