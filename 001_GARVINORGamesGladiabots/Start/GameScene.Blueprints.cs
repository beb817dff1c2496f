using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// The blueprints part of the Game scene: BlueprintsScreen (module groups, stat bars), its
    /// BlueprintListPanel, the module list panels with their element prefabs, and BotEditorScreen.
    /// </summary>
    public static partial class GameScene
    {
        private static readonly string[] StatNames = { "Mobility", "Armor", "Damages", "RateOfFire", "Precision" };
        // A stat bar cell's colours, and what each one means (the text view names them).
        private static readonly UnityEngine.Color[] CellColors = { UnityEngine.Color.white, UnityEngine.Color.gray, UnityEngine.Color.green, UnityEngine.Color.red };
        private static readonly string[] CellNames = { "on", "off", "bonus", "malus" };

        static partial void BuildBlueprints()
        {
            MainMenuScreen mainMenu = Canvas.Find("MainMenuScreen").GetComponent<MainMenuScreen>();
            Screen<BotEditorScreen>("BOT EDITOR");

            // The screen's panels are made before it and placed under it at the end, to hide with it. Made first, their Start
            // (hideOnStart) hides them at load, after their Awake. Made after it, their Start would wait for its first show (its
            // own Start hides it first) and then hide the list just shown, or the overlay behind it. Built inactive, the list's
            // Awake would empty it after the screen had filled it.
            GameObject listPanel = SceneKit.Node("BlueprintListPanel", Canvas);
            SceneKit.Add<BlueprintListPanel>(listPanel, "hideOnStart", true,
                "blueprintList", GroupedList<BlueprintUIList>(listPanel.transform, "BlueprintList", BlueprintElement()));
            GameObject[] panels = { listPanel, ModuleListPanel<LocomotionModuleListPanel, LocomotionModuleUIList>("Locomotion"),
                ModuleListPanel<ArmorModuleListPanel, ArmorModuleUIList>("Armor"), ModuleListPanel<WeaponModuleListPanel, WeaponModuleUIList>("Weapon"),
                ModuleListPanel<CapacityModuleListPanel, CapacityModuleUIList>("Capacity") };

            BlueprintsScreen screen = Screen<BlueprintsScreen>("BLUEPRINTS");
            UnityEngine.Transform t = screen.transform;
            SceneKit.Set(Canvas.Find("MainMenuScreen/BlueprintsButton").GetComponent<AdvancedButton>(), "screen", screen);
            SceneKit.Button(listPanel.transform, "AddButton", "ADD", screen.OnAddBlueprintButtonClick);

            SceneKit.Set(screen, "nameLabel", SceneKit.Label(t, "BlueprintName"),
                "locomotionModuleGroupCpnt", ModuleGroup<LocomotionModule, LocomotionModuleUIListElement>(t, "Locomotion"),
                "armorModuleGroupCpnt", ModuleGroup<ArmorModule, ArmorModuleUIListElement>(t, "Armor"),
                "weaponModuleGroupCpnt", ModuleGroup<WeaponModule, WeaponModuleUIListElement>(t, "Weapon"),
                "capacityModuleGroupCpnt", ModuleGroup<CapacityModule, CapacityModuleUIListElement>(t, "Capacity"),
                "botContainerTfm", SceneKit.Node("BotContainer", t, false).transform);
            StatBars(screen, t);
            SceneKit.Button(t, "PreviousBlueprintButton", "<", screen.OnPreviousBlueprintButtonClick);
            SceneKit.Button(t, "NextBlueprintButton", ">", screen.OnNextBlueprintButtonClick);
            ScreenButton(t, "BlueprintListButton", "BLUEPRINTS", null, listPanel.GetComponent<BlueprintListPanel>());
            ScreenButton(t, "BackButton", "BACK", mainMenu);
            foreach (GameObject panel in panels)
            {
                panel.transform.SetParent(t, false);
            }
        }

        private static GameObject BlueprintElement()
        {
            BlueprintUIListElement element = NamedElement<BlueprintUIListElement>("BlueprintUIListElement");
            StatBars(element, element.transform);
            SceneKit.Button(element.transform, "RenameButton", "RENAME", element.OnRenameButtonClick);
            SceneKit.Button(element.transform, "DuplicateButton", "DUPLICATE", element.OnDuplicateButtonClick);
            SceneKit.Button(element.transform, "DeleteButton", "DELETE", element.OnDeleteButtonClick);
            return element.gameObject;
        }

        /// <summary>The five stat bars (fields mobilityStatBar ...), each a table of 8 cells: -4..-1, 1..4.</summary>
        private static void StatBars(Component owner, UnityEngine.Transform parent)
        {
            foreach (string stat in StatNames)
            {
                GameObject bar = SceneKit.Node(stat + "StatBar", parent);
                GameObject table = SceneKit.Node("Bar", bar.transform);
                for (int i = 0; i < 8; i++)
                {
                    SceneKit.Node("Cell" + i, table.transform).AddComponent<Image>();
                }
                SceneKit.Set(owner, LowerFirst(stat) + "StatBar", SceneKit.Add<StatBar>(bar,
                    "barTable", table.GetComponent<RectTransform>(), "onColor", CellColors[0], "offColor", CellColors[1],
                    "bonusColor", CellColors[2], "malusColor", CellColors[3]));
            }
        }

        // The field name of a stat: "RateOfFire" -> "rateOfFire".
        private static string LowerFirst(string stat)
        {
            return char.ToLowerInvariant(stat[0]) + stat.Substring(1);
        }

        /// <summary>A module list panel (hidden on start) with its list.</summary>
        private static GameObject ModuleListPanel<TPanel, TList>(string kind) where TPanel : UIPanel where TList : Component
        {
            GameObject panel = SceneKit.Node(kind + "ModuleListPanel", Canvas);
            SceneKit.Add<TPanel>(panel, "hideOnStart", true);
            GroupedList<TList>(panel.transform, "ModuleList", null);
            return panel;
        }

        /// <summary>A module group (previous / module list / next) with its element prefab, for the list panel made before it.</summary>
        private static BlueprintModuleGroupComponent ModuleGroup<TModule, TElement>(UnityEngine.Transform parent, string kind)
            where TElement : ModuleUIListElement<TModule>
        {
            TElement element = NamedElement<TElement>(typeof(TElement).Name);
            UnityEngine.Transform e = element.transform;
            if (element is StatsModifyingModuleUIListElement<TModule>)
            {
                foreach (string stat in StatNames)
                {
                    SceneKit.Set(element, LowerFirst(stat) + "ModLabel", SceneKit.Label(e, stat + "Mod"));
                }
                SceneKit.Set(element, "bonusColor", UnityEngine.Color.green, "malusColor", UnityEngine.Color.red, "neutralColor", UnityEngine.Color.white);
            }
            element.GetComponent<Toggle>().onValueChanged.AddPersistentListener(element.OnValueChanged);

            GameObject group = SceneKit.Node(kind + "ModuleGroup", parent);
            BlueprintModuleGroupComponent cpnt = group.AddComponent<BlueprintModuleGroupComponent>();
            return SceneKit.Set(cpnt, "listElementPfb", element.gameObject, "moduleListPanelGO", Canvas.Find(kind + "ModuleListPanel").gameObject,
                "previousButton", SceneKit.Button(group.transform, "PreviousButton", "<", cpnt.OnPreviousModuleButtonClick),
                "nameLabel", SceneKit.Button(group.transform, "ModuleButton", "", cpnt.OnModuleButtonClick).GetComponentInChildren<Text>(),
                "nextButton", SceneKit.Button(group.transform, "NextButton", ">", cpnt.OnNextModuleButtonClick));
        }
    }
}
