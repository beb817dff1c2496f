/*
 * Builds, in code, the AI editing UI of the Game scene: the node-graph viewer with its shared node
 * prefab, the AI editor and AIs screens with their lists and buttons, and the panels for editing a
 * node, choosing a new node's type and node options. Components are wired by setting their fields
 * by name through SceneKit, and button clicks are bound to the screens' and panels' handler
 * methods. The node prefab is built once into Prefabs and reused by every viewer, the in-game one
 * included. BuildAIEditor looks up MainMenuScreen and its AIEditorButton on the Canvas, so those
 * must exist before it runs.
 */
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// The AI editor part of the Game scene: AIEditorScreen (AI list, node graph), AIsScreen, the node
    /// editor panels, and the AIViewer with its node prefabs (also used by the in-game AI debugger).
    /// </summary>
    public static partial class GameScene
    {
        /// <summary>
        /// Built on the first AIViewer call and reused by every later one, so all viewers, in the
        /// editor and in game, share one node prefab.
        /// </summary>
        private static GameObject nodeViewerPfb;

        /// <summary>An AIViewer (node graph) with its nodes container and node prefab, under parent.</summary>
        public static AIViewer AIViewer(UnityEngine.Transform parent, string name, bool inGameViewer = true)
        {
            // The viewer is 1200 by 800; the Image gives it a Graphic, which Unity UI raycasting
            // needs to register pointer hits on it.
            GameObject go = SceneKit.Node(name, parent);
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(1200, 800);
            go.AddComponent<Image>();
            // Node viewers go into this container, and the editor's GUI controller drags it rather
            // than the viewer itself.
            RectTransform nodes = SceneKit.Node("Nodes", go.transform).GetComponent<RectTransform>();
            if (nodeViewerPfb == null)
            {
                nodeViewerPfb = NodeViewerPrefab();
            }
            // Only the editor viewer gets pointer control: dragging moves the Nodes container, and
            // the wheel zooms by 0.1 per step between scales 0.2 and 3.
            if (!inGameViewer)
            {
                SceneKit.Add<AIViewerGUIController>(go, "raycastCollider", go.GetComponent<RectTransform>(), "dragTargetRectTfm", nodes,
                    "mouseWheelZoomSpeed", 0.1f, "zoomMinLocalScale", 0.2f, "zoomMaxLocalScale", 3f);
            }
            // inGameViewer also feeds maintainFitToViewport, so the in-game graph keeps fitting
            // its viewport while the editor graph does not.
            return SceneKit.Add<AIViewer>(go, "zoomSpeed", 1.25f, "nodeViewerPfb", nodeViewerPfb, "nodesContainer", nodes,
                "inGameViewer", inGameViewer, "aiSizeOffset", new Vector2(200, 200), "aiViewerMargin", new Vector2(100, 100),
                "maxZoomFactor", 1.5f, "maintainFitToViewport", inGameViewer, "emptyAIPositionOffset", new Vector3(0, 200, 0));
        }

        /// <summary>
        /// Makes two prefabs under Prefabs: the output first, because the node viewer stores it as
        /// outputPfb, then the node viewer, which is the only one returned.
        /// </summary>
        private static GameObject NodeViewerPrefab()
        {
            // Output: link line with its delete button, the free output icon, the drag zone.
            GameObject output = SceneKit.Node("AINodeOutput", Prefabs.transform);
            AINodeOutput nodeOutput = output.AddComponent<AINodeOutput>();
            UnityEngine.Transform link = SceneKit.Node("Link", output.transform).transform;
            link.gameObject.AddComponent<Image>();
            // The delete button is a child of Link, so it is placed along with the link line; its
            // click goes to this same output's OnDeleteButtonClick.
            SceneKit.Set(nodeOutput, "linkRT", link,
                "linkDeleteIconRT", SceneKit.Button(link, "DeleteLinkButton", "X", nodeOutput.OnDeleteButtonClick).GetComponent<RectTransform>(),
                "iconRT", SceneKit.Node("Icon", output.transform).GetComponent<RectTransform>(),
                "dragZone", SceneKit.Node("DragZone", output.transform));

            GameObject go = SceneKit.Node("AINodeViewer", Prefabs.transform);
            // An Animator is added with no controller set here; the viewer component is added
            // after it on the same object.
            go.AddComponent<Animator>();
            AINodeViewer viewer = go.AddComponent<AINodeViewer>();
            UnityEngine.Transform t = go.transform;
            // One background per node type with its size: Root 200x60, Condition 120x80, Action
            // 100x100, Neutral 40x40. Being made first, they are the earliest children, and Unity
            // UI draws them behind the input, icons and title.
            AINodeTypeViewerConfig[] typeConfigs =
            {
                TypeConfig(t, AINodeType.Root, 200, 60), TypeConfig(t, AINodeType.Condition, 120, 80),
                TypeConfig(t, AINodeType.Action, 100, 100), TypeConfig(t, AINodeType.Neutral, 40, 40),
            };
            GameObject input = SceneKit.Node("Input", t);
            input.AddComponent<Image>();
            // The input slot points back to its node viewer and takes yellow as its highlight
            // colour.
            SceneKit.Add<AINodeInput>(input, "parentNodeViewer", viewer, "highlightColor", UnityEngine.Color.yellow);
            GameObject dragZone = SceneKit.Node("DragZone", t);
            // The drag zone drags only its own RectTransform, with zoom turned off, so a drag on a
            // node never zooms the graph.
            GUIController drag = SceneKit.Add<GUIController>(dragZone, "canZoom", false,
                "raycastCollider", dragZone.GetComponent<RectTransform>(), "dragTargetRectTfm", dragZone.GetComponent<RectTransform>());
            UnityEngine.Transform icons = SceneKit.Node("Icons", t).transform;
            // Made before the Set call so that NegativeIcon can be created as its child and follow
            // its position.
            Image conditionIcon = Icon(icons, "ConditionIcon");
            UnityEngine.Transform selector = SceneKit.Node("TargetSelector", icons).transform;
            UnityEngine.Transform filters = SceneKit.Node("TargetFilters", icons).transform;
            UnityEngine.Transform tooltip = SceneKit.Node("Tooltip", t).transform;
            SceneKit.Set(viewer, "outputsContainerRT", SceneKit.Node("Outputs", t).GetComponent<RectTransform>(),
                "outputPfb", output,
                "titleLabel", SceneKit.Label(t, "Title"),
                "tooltipContainer", tooltip,
                "tooltipLabel", SceneKit.Label(tooltip, "Label"),
                "iconsRectTfm", icons,
                "actionIcon", Icon(icons, "ActionIcon"),
                "conditionIcon", conditionIcon,
                "negativeConditionIcon", Icon(conditionIcon.transform, "NegativeIcon"),
                "targetTypeIcon", Icon(icons, "TargetTypeIcon"),
                "targetSelectorIconContainer", selector,
                "targetSelectorIcon", Icon(selector, "Icon"),
                "targetParamsIcons", new[] { Icon(filters, "Filter1"), Icon(filters, "Filter2"), Icon(filters, "Filter3") },
                "targetParamsIconsRectTfm", filters,
                "typeConfigs", typeConfigs,
                "duplicatePositionOffset", new Vector2(60, -60),
                "inputSlotRT", input.transform,
                "inputIconRT", SceneKit.Node("Icon", input.transform).GetComponent<RectTransform>(),
                "dragController", drag,
                "doubleClickTimeout", 0.3f);
            // The output prefab is not returned; it stays under Prefabs and is reached only
            // through the viewer's outputPfb field.
            return go;
        }

        /// <summary>
        /// The background is named from the enum value, e.g. "ConditionBackground", and its
        /// RectTransform and size go into the config the viewer receives.
        /// </summary>
        private static AINodeTypeViewerConfig TypeConfig(UnityEngine.Transform node, AINodeType type, float width, float height)
        {
            GameObject background = SceneKit.Node(type + "Background", node);
            background.AddComponent<Image>();
            return new AINodeTypeViewerConfig { Type = type, BackgroundRectTfm = background.GetComponent<RectTransform>(), Size = new Vector2(width, height) };
        }

        private static Image Icon(UnityEngine.Transform parent, string name)
        {
            // Every icon is a bare node holding only an Image, returned so that callers can nest
            // further icons under it.
            return SceneKit.Node(name, parent).AddComponent<Image>();
        }

        static partial void BuildAIEditor()
        {
            // The main menu must already be on the Canvas; if Find returns null, GetComponent
            // throws here.
            MainMenuScreen mainMenu = Canvas.Find("MainMenuScreen").GetComponent<MainMenuScreen>();
            // Besides its title, the editor screen gets background music names: "AIEditor"
            // normally and "Tutorial" during the tutorial.
            AIEditorScreen screen = Screen<AIEditorScreen>("AI EDITOR", "bgmName", "AIEditor", "tutorialBGMName", "Tutorial");
            UnityEngine.Transform s = screen.transform;

            // false selects the editor variant: pointer drag and wheel zoom, and no forced fit to
            // the viewport.
            AIViewer viewer = AIViewer(s, "AIViewer", false);
            // One element prefab serves both AI lists, the editor's list panel and the AIs screen.
            GameObject aiElement = NamedElement<AIUIListElement>("AIUIListElement").gameObject;
            GameObject panelGO = SceneKit.Node("AIListPanel", s);
            // The list panel keeps its own position on show and shows no overlay.
            AIListPanel listPanel = SceneKit.Add<AIListPanel>(panelGO, "aiList", List<AIUIList>(panelGO.transform, "AIList", aiElement),
                "useOverlay", false, "overridePositionOnShow", false);
            // The list panel's buttons call the screen's handlers, not the panel's, so all AI
            // actions are handled by the editor screen.
            SceneKit.Button(panelGO.transform, "AddAIButton", "NEW", screen.OnAddAIButtonClick);
            SceneKit.Button(panelGO.transform, "RenameAIButton", "RENAME", screen.OnRenameAIButtonClick);
            SceneKit.Button(panelGO.transform, "DuplicateAIButton", "DUPLICATE", screen.OnDuplicateAIButtonClick);
            SceneKit.Button(panelGO.transform, "DeleteAIButton", "DELETE", screen.OnDeleteAIButtonClick);
            SceneKit.Button(panelGO.transform, "EditButton", "EDIT", screen.OnEditButtonClick);

            SceneKit.Button(s, "AIListButton", "AI LIST", screen.OnAIListButtonClick);
            SceneKit.Button(s, "ResetAIButton", "RESET", screen.OnResetAIButtonClick);
            SceneKit.Button(s, "FitToScreenButton", "FIT", screen.OnFitToScreenButtonClick);
            // The zoom buttons call the viewer directly, while Fit calls the screen.
            SceneKit.Button(s, "ZoomInButton", "+", viewer.OnZoomInButtonClick);
            SceneKit.Button(s, "ZoomOutButton", "-", viewer.OnZoomOutButtonClick);
            SceneKit.Button(s, "TestAIButton", "TEST", screen.OnTestAIButtonClick);
            GameObject selection = SceneKit.Node("SelectionMenu", s);
            // The screen gets a new Animator as layoutAnim, plus the viewer, the list panel and
            // the three selection-menu buttons that act on the selected node.
            SceneKit.Set(screen, "layoutAnim", screen.gameObject.AddComponent<Animator>(), "aiViewer", viewer, "aiListPanel", listPanel,
                "selectionMenuRectTfm", selection.GetComponent<RectTransform>(),
                "editNodeButton", SceneKit.Button(selection.transform, "EditNodeButton", "EDIT", screen.EditSelectedNodeButton),
                "duplicateNodeButton", SceneKit.Button(selection.transform, "DuplicateNodeButton", "DUPLICATE", screen.DuplicateSelectedNodeButton),
                "deleteNodeButton", SceneKit.Button(selection.transform, "DeleteNodeButton", "DELETE", screen.DeleteSelectedNodeButton));
            // The menu is built active, so its buttons are made normally, then switched off.
            selection.SetActive(false);

            Button aiEditorButton = Canvas.Find("MainMenuScreen/AIEditorButton").GetComponent<Button>();
            // The main menu's AIEditorButton opens this screen through ShowForAIList; that button
            // must already exist under MainMenuScreen.
            aiEditorButton.onClick.AddPersistentListener(screen.ShowForAIList);

            // A second screen lists AIs with the shared element prefab, and its back button
            // returns to the main menu.
            AIsScreen aisScreen = Screen<AIsScreen>("AIS");
            SceneKit.Set(aisScreen, "aiList", List<AIUIList>(aisScreen.transform, "AIList", aiElement));
            ScreenButton(aisScreen.transform, "BackButton", "BACK", mainMenu);

            NodeEditorPanels();
        }

        private static GameObject LabelIconElement<T>(string name) where T : Component
        {
            // A toggle element with a Label and an Icon child, both stored in the element's fields
            // of those names.
            T element = ToggleElement<T>(name);
            SceneKit.Set(element, "label", SceneKit.Label(element.transform, "Label"), "icon", Icon(element.transform, "Icon"));
            return element.gameObject;
        }

        private static void NodeEditorPanels()
        {
            // The node editor panel hangs on the Canvas, not under the editor screen; it is hidden
            // on start and shows no overlay.
            GameObject go = SceneKit.Node("AINodeEditorPanel", Canvas);
            UnityEngine.Transform p = go.transform;
            AINodeEditorPanel panel = SceneKit.Add<AINodeEditorPanel>(go, "hideOnStart", true, "useOverlay", false);

            UnityEngine.Transform actionGroup = SceneKit.Node("ActionGroup", p).transform;
            Button actionButton = SceneKit.Button(actionGroup, "ActionButton", "SELECT ACTION", panel.OnActionButtonClick);
            // Each list panel sits inside its group, next to the button that picks its value.
            UnityEngine.Transform actionListPanel = SceneKit.Add<AINodeActionListPanel>(SceneKit.Node("ActionListPanel", actionGroup),
                "useOverlay", false, "overridePositionOnShow", false).transform;

            UnityEngine.Transform conditionGroup = SceneKit.Node("ConditionGroup", p).transform;
            Button conditionButton = SceneKit.Button(conditionGroup, "ConditionButton", "SELECT CONDITION", panel.OnConditionButtonClick);
            Toggle negative = SceneKit.Node("NegativeConditionToggle", conditionGroup).AddComponent<Toggle>();
            SceneKit.Label(negative.transform, "Label", "NOT");
            UnityEngine.Transform conditionListPanel = SceneKit.Add<AINodeConditionListPanel>(SceneKit.Node("ConditionListPanel", conditionGroup),
                "useOverlay", false, "overridePositionOnShow", false).transform;

            // Unlike action and condition, the target list panel is the parent: the target type
            // and target selector groups both live inside it.
            UnityEngine.Transform targetGroup = SceneKit.Add<AINodeTargetListPanel>(SceneKit.Node("TargetListPanel", p),
                "useOverlay", false, "overridePositionOnShow", false).transform;
            UnityEngine.Transform targetTypeGroup = SceneKit.Node("TargetTypeGroup", targetGroup).transform;
            Button targetTypeButton = SceneKit.Button(targetTypeGroup, "TargetTypeButton", "SELECT TARGET", panel.OnTargetTypeButtonClick);
            UnityEngine.Transform targetSelectorGroup = SceneKit.Node("TargetSelectorGroup", targetGroup).transform;
            Button targetSelectorButton = SceneKit.Button(targetSelectorGroup, "TargetSelectorButton", "SELECT WHICH", panel.OnTargetSelectorButtonClick);

            // Filter category element: label, collapse button, its own filter list (one group per category).
            GameObject filterElement = ToggleElement<AINodeTargetFilterUIListElement>("AINodeTargetFilterUIListElement").gameObject;
            SceneKit.Set(filterElement.GetComponent<AINodeTargetFilterUIListElement>(), "label", SceneKit.Label(filterElement.transform, "Label"),
                "icon", Icon(filterElement.transform, "Icon"), "checkbox", SceneKit.Node("Checkbox", filterElement.transform).transform,
                "radioButton", SceneKit.Node("RadioButton", filterElement.transform).transform);
            // The category prefab holds its own filter list.
            GameObject category = SceneKit.Node("AINodeTargetFilterCategoryUIListElement", Prefabs.transform);
            category.AddComponent<LayoutElement>();
            AINodeTargetFilterCategoryUIListElement categoryElement = category.AddComponent<AINodeTargetFilterCategoryUIListElement>();
            AINodeTargetFilterUIList filterList = List<AINodeTargetFilterUIList>(category.transform, "FilterList", filterElement);
            SceneKit.Set(categoryElement, "label", SceneKit.Label(category.transform, "Label"), "filterList", filterList,
                "heightOverhead", 60f, "heightByFilter", 50f,
                "toggleGroup", SceneKit.Set(filterList.transform.Find("Table").gameObject.AddComponent<ToggleGroup>(), "m_AllowSwitchOff", true),
                "openIcon", SceneKit.Button(category.transform, "OpenButton", "+", categoryElement.OnToggleCollapseButtonClick).transform,
                "closeIcon", SceneKit.Button(category.transform, "CloseButton", "-", categoryElement.OnToggleCollapseButtonClick).transform);

            SceneKit.Set(panel,
                "actionGroupRectTfm", actionGroup, "conditionGroupRectTfm", conditionGroup,
                "targetTypeGroupRectTfm", targetTypeGroup, "targetSelectorGroupRectTfm", targetSelectorGroup,
                "actionButtonAnim", actionButton.gameObject.AddComponent<Animator>(),
                "conditionButtonAnim", conditionButton.gameObject.AddComponent<Animator>(),
                "targetTypeButtonAnim", targetTypeButton.gameObject.AddComponent<Animator>(),
                "targetSelectorButtonAnim", targetSelectorButton.gameObject.AddComponent<Animator>(),
                "actionList", List<AINodeActionUIList>(actionListPanel, "ActionList", LabelIconElement<AINodeActionUIListElement>("AINodeActionUIListElement")),
                "conditionList", List<AINodeConditionUIList>(conditionListPanel, "ConditionList", LabelIconElement<AINodeConditionUIListElement>("AINodeConditionUIListElement")),
                "targetTypeList", List<AINodeTargetTypeUIList>(targetTypeGroup, "TargetTypeList", LabelIconElement<AINodeTargetTypeUIListElement>("AINodeTargetTypeUIListElement")),
                "targetSelectorList", List<AINodeTargetSelectorUIList>(targetSelectorGroup, "TargetSelectorList", LabelIconElement<AINodeTargetSelectorUIListElement>("AINodeTargetSelectorUIListElement")),
                "filterCategoryList", List<AINodeTargetFilterCategoryUIList>(p, "FilterCategoryList", category),
                "noFilterMessage", SceneKit.Label(p, "NoFilterMessage", "NO FILTER").rectTransform,
                "negativeConditionToggle", negative,
                "applyButton", SceneKit.Button(p, "ApplyButton", "APPLY", panel.OnApplyButtonClick));
            // The Value label and Icon are added to each button after the panel's own fields are
            // set; each call stores three more fields (see ValueLabels).
            ValueLabels(panel, actionButton, "action", "Action");
            ValueLabels(panel, conditionButton, "condition", "Condition");
            ValueLabels(panel, targetTypeButton, "targetType", "TargetType");
            ValueLabels(panel, targetSelectorButton, "targetSelector", "TargetSelector");
            SceneKit.Button(p, "CancelButton", "CANCEL", panel.OnCancelButtonClick);

            // Node type choice for a new node.
            GameObject typeGO = SceneKit.Node("AINodeTypeListPanel", Canvas);
            // The type-choice panel is also on the Canvas and hidden on start; each toggle runs
            // its handler only when switched on.
            AINodeTypeListPanel typePanel = SceneKit.Add<AINodeTypeListPanel>(typeGO, "hideOnStart", true, "useOverlay", false);
            SceneKit.Set(typePanel, "actionToggle", TypeToggle(typeGO.transform, "ActionToggle", "ACTION", typePanel.OnActionSelected),
                "conditionToggle", TypeToggle(typeGO.transform, "ConditionToggle", "CONDITION", typePanel.OnConditionSelected),
                "neutralToggle", TypeToggle(typeGO.transform, "NeutralToggle", "NEUTRAL", typePanel.OnNeutralSelected));
            SceneKit.Button(typeGO.transform, "CancelButton", "CANCEL", typePanel.OnCancelButtonClick);

            GameObject optionsGO = SceneKit.Node("AINodeOptionsPanel", Canvas);
            AINodeOptionsPanel options = SceneKit.Add<AINodeOptionsPanel>(optionsGO, "hideOnStart", true, "useOverlay", false);
            // Of the options buttons, only Edit is stored in a field; Duplicate and Delete are
            // just bound to handlers.
            SceneKit.Set(options, "editButton", SceneKit.Button(optionsGO.transform, "EditButton", "EDIT", options.OnEditButtonClick).transform);
            SceneKit.Button(optionsGO.transform, "DuplicateButton", "DUPLICATE", options.OnDuplicateButtonClick);
            SceneKit.Button(optionsGO.transform, "DeleteButton", "DELETE", options.OnDeleteButtonClick);
        }

        /// <summary>The button's "Label" is the "select ..." prompt; Value and Icon show the chosen value.</summary>
        private static void ValueLabels(AINodeEditorPanel panel, Button button, string field, string title)
        {
            // For field "action" and title "Action" this sets actionIcon, actionLabel and
            // selectActionLabel, the last being the button's existing "Label" child, which carries
            // the prompt text.
            SceneKit.Set(panel, field + "Icon", Icon(button.transform, "Icon"), field + "Label", SceneKit.Label(button.transform, "Value"),
                "select" + title + "Label", button.transform.Find("Label"));
        }

        private static Toggle TypeToggle(UnityEngine.Transform parent, string name, string label, UnityEngine.Events.UnityAction onSelected)
        {
            Toggle toggle = SceneKit.Node(name, parent).AddComponent<Toggle>();
            SceneKit.Label(toggle.transform, "Label", label);
            // The listener drops the off transition: turning a toggle off calls nothing, and
            // turning it on calls its handler once.
            toggle.onValueChanged.AddPersistentListener(on => { if (on) onSelected(); });
            return toggle;
        }
    }
}
