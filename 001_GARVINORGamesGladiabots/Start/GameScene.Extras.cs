using GARVINOR.Plugins.Audio;
using GARVINOR.Plugins.Color;
using GARVINOR.Plugins.Culling;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.VFX;
using ProBuilder2.Examples;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// Plugin parts no screen places: debug widgets, shortcuts, click sounds, state colours of the
    /// message texts, quality and platform filters, decoration, the mesh-tool example, and widgets
    /// added to other builders' screens and prefabs (localised labels, hover, resize, movie, VFX).
    /// </summary>
    public static partial class GameScene
    {
        static partial void BuildExtras()
        {
            // Debug widgets on the canvas: the FPS counter toggled by debug mode, the log console by Space.
            Text fps = SceneKit.Label(Canvas, "FPSCounter");
            SceneKit.Add<FPSCounter>(fps.gameObject, "hideOnStart", true);
            Text console = SceneKit.Label(Canvas, "ConsoleUI");
            SceneKit.Add<ConsoleUI>(console.gameObject, "hideOnStart", true);
            SceneKit.Add<UIHideTest>(Canvas.gameObject, "rectTfm", console.rectTransform);
            Canvas.Find("ScreenOverlay").gameObject.AddComponent<FillScreen>();

            UnityEngine.Transform title = Canvas.Find("TitleScreen");
            SceneKit.Label(title, "GameVersion").gameObject.AddComponent<GameVersionLabel>();
            SceneKit.Set(title.Find("PlayButton").GetComponent<AdvancedButton>(), "shortcut", KeyCode.Return);
            foreach (string missionsScreen in new[] { "OfflineMissionsScreen", "TutorialMissionsScreen" })
            {
                SceneKit.Set(Canvas.Find(missionsScreen + "/BackButton").GetComponent<AdvancedButton>(), "shortcut", KeyCode.Escape);
            }

            // Click sounds (clip names of the audio manager) on every button and toggle, prefabs included.
            foreach (UnityEngine.Transform root in new[] { Canvas, Prefabs.transform })
            {
                foreach (AdvancedButton button in root.GetComponentsInChildren<AdvancedButton>(true))
                {
                    SceneKit.Set(button, "sfxName", "Click");
                }
                foreach (AdvancedToggle toggle in root.GetComponentsInChildren<AdvancedToggle>(true))
                {
                    SceneKit.Set(toggle, "sfxName", "Toggle");
                }
            }

            // Messages written with [State] tags get the colours of the "Text" category.
            foreach (string label in new[] { "MessagePanel/Message", "ABQuestionPanel/Message" })
            {
                Graphic graphic = Canvas.Find(label).GetComponent<Text>();
                SceneKit.Add<UIColorSetter>(graphic.gameObject, "graphicsColors",
                    new[] { new UIColorSetter.GraphicsColor { Category = "Text", Graphics = new[] { graphic } } });
            }

            // No quit button on platforms whose stores forbid it (filters apply when the menu shows).
            GameObject mainMenu = Canvas.Find("MainMenuScreen").gameObject;
            SceneKit.Add<GameObjectFilter>(mainMenu, "go", mainMenu.transform.Find("QuitButton").gameObject,
                "filterProvider", SceneKit.Add<PlatformFilterProvider>(mainMenu,
                    "validPlatforms", new[] { RuntimePlatform.WindowsPlayer, RuntimePlatform.OSXPlayer, RuntimePlatform.LinuxPlayer, RuntimePlatform.Android,
                        RuntimePlatform.WindowsEditor, RuntimePlatform.OSXEditor, RuntimePlatform.LinuxEditor, RuntimePlatform.WebGLPlayer },
                    "invalidPlatforms", new[] { RuntimePlatform.IPhonePlayer }));

            // World decoration by quality level (filters apply each time the game screen shows the world).
            UnityEngine.Transform world = MapManager.Instance.MapTfm.parent;
            GameObject decor = SceneKit.Node("Decor", world, false);
            GameObject props = SceneKit.Node("Props", decor.transform, false);
            props.AddComponent<MeshRenderer>();
            SceneKit.Add<AnimParamRandomizer>(props, "animator", props.AddComponent<Animator>(), "animParams", AnimParams());
            SceneKit.Add<GameObjectFilter>(decor, "go", props,
                "filterProvider", SceneKit.Add<QualityLevelFilterProvider>(decor, "minLevelName", "Good", "maxLevelName", ""));
            GameObject sun = SceneKit.Node("Sun", world, false);
            Light light = sun.AddComponent<Light>();
            light.shadows = LightShadows.Soft;
            SceneKit.Add<LightShadowFilter>(sun, "light", light,
                "filterProvider", SceneKit.Add<QualityLevelFilterProvider>(sun, "minLevelName", "Beautiful", "maxLevelName", ""));

            SceneKit.Node("HueCube", null, false).AddComponent<HueCube>();
            BuildWidgets();
        }

        // Widgets on the screens and prefabs the other builders make.
        private static void BuildWidgets()
        {
            // Menu labels are localisation keys shown in capitals; the screen title localises each new title.
            SceneKit.Add<AdvancedText>(Canvas.Find("ScreenTitle/Label").gameObject, "localizationCategory", "UI", "forceUpperCase", true);
            foreach (string menu in new[] { "TitleScreen", "MainMenuScreen" })
            {
                foreach (Button button in Canvas.Find(menu).GetComponentsInChildren<Button>(true))
                {
                    SceneKit.Add<AdvancedText>(button.transform.Find("Label").gameObject, "localizationCategory", "UI", "forceUpperCase", true);
                }
            }

            // A mission's victory condition shows while the pointer is over it.
            UnityEngine.Transform mission = Prefabs.transform.Find("MissionUIListElement");
            SceneKit.Add<HoverToggle>(mission.gameObject, "toggleRT", mission.Find("GameType"));

            // The AI debugger's corners (shown while the game runs) resize it.
            UnityEngine.Transform corners = Canvas.Find("GameScreen/AIDebugger/Corners");
            Vector2 size = ((RectTransform)corners.parent).sizeDelta;
            string[] cornerNames = { "TopLeft", "TopRight", "BottomLeft", "BottomRight" };
            for (int i = 0; i < cornerNames.Length; i++)
            {
                float x = i % 2 == 0 ? -1f : 1f, y = i < 2 ? 1f : -1f;
                GameObject corner = SceneKit.Node(cornerNames[i], corners);
                corner.transform.localPosition = new Vector3(x * size.x / 2f, y * size.y / 2f, 0f);
                corner.AddComponent<Image>();
                SceneKit.Add<UIResizeHandle>(corner, "resizable", corners.parent, "xPositionMultiplier", 0.5f, "yPositionMultiplier", 0.5f,
                    "xSizeDeltaMutiplier", x, "ySizeDeltaMutiplier", y);
            }

            // The title screen's movie (placeholder), hidden when it ends.
            GameObject movie = SceneKit.Node("Movie", Canvas.Find("TitleScreen"));
            movie.AddComponent<RawImage>();
            movie.AddComponent<AudioSource>();
            SceneKit.Add<VideoPlayer>(movie, "movie", new MovieTexture { name = "Intro", duration = 3f, audioClip = new AudioClip { name = "Intro" } },
                "playOnStart", true, "hideOnEnd", true);

            // Node tooltips: the background takes the size of its label; a long press on a node fills the shared icon.
            GameObject node = Prefabs.transform.Find("AINodeViewer").gameObject;
            UnityEngine.Transform tooltip = node.transform.Find("Tooltip");
            SceneKit.Add<SizePropagator>(tooltip.Find("Label").gameObject, "propagationRectTfm", tooltip, "margin", new Vector2(20f, 10f));
            node.AddComponent<LongTouch>();
            node.AddComponent<NodeTriggers>();
            GameObject icon = SceneKit.Node("LongTouchIcon", Canvas);
            icon.AddComponent<Image>().fillAmount = 0f;
            icon.AddComponent<LongTouchIcon>();

            // Bot impacts and explosions play their particles.
            foreach (string vfx in new[] { "ImpactVFX", "ExplosionVFX" })
            {
                GameObject go = Prefabs.transform.Find(vfx).gameObject;
                SceneKit.Add<VFXController>(go, "vfxs", new[] { go.AddComponent<ParticleSystem>() });
            }
        }

        // Stands for the node prefab's pointer triggers: the tooltip shows while the pointer is over the node, a long press
        // opens the node's options (events are not copied with a prefab: each copy joins its own).
        private class NodeTriggers : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
        {
            private void Awake()
            {
                GetComponent<LongTouch>().OnLongTouch += GetComponent<AINodeViewer>().ShowOptionsPanel;
            }

            public void OnPointerEnter(PointerEventData eventData)
            {
                GetComponent<AINodeViewer>().SetTooltipVisibilityFromMouseOver(true);
            }

            public void OnPointerExit(PointerEventData eventData)
            {
                GetComponent<AINodeViewer>().SetTooltipVisibilityFromMouseOver(false);
            }
        }

        // The decoration's animator float parameters, randomised each time it is enabled.
        private static object AnimParams()
        {
            System.Type type = typeof(AnimParamRandomizer).GetNestedType("ParamConfig", System.Reflection.BindingFlags.NonPublic);
            System.Array configs = System.Array.CreateInstance(type, 1);
            object config = System.Activator.CreateInstance(type);
            SceneKit.Set(config, "Name", "Speed", "Min", 0.8f, "Max", 1.2f);
            configs.SetValue(config, 0);
            return configs;
        }
    }
}
