/*
 * Drives the AI editing screen. Each public Show variant goes through ShowForAI, which stores the
 * test mission, shows the screen, toggles the AI list through the layout animator, then loads an
 * AI into the viewer and highlights it in the list panel. Button callbacks create, rename,
 * duplicate, delete or reset AIs, and edit the node selected in the viewer. Most of them go
 * through confirmation or text-input panels whose callbacks end in SelectAI. The viewer's
 * selection event drives the node action menu, and the stored test mission decides both the
 * background music and where the test button leads.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    public class AIEditorScreen : GladiabotsUIScreen
    {
        [SerializeField] private string tutorialBGMName;
        [SerializeField] private Animator layoutAnim;
        [SerializeField] private AIViewer aiViewer;
        [SerializeField] private AIListPanel aiListPanel;
        [SerializeField] private RectTransform tipsGroup;
        [SerializeField] private Text tipsLabel;
        [SerializeField] private RectTransform selectionMenuRectTfm;
        [SerializeField] private Button editNodeButton;
        [SerializeField] private Button duplicateNodeButton;
        [SerializeField] private Button deleteNodeButton;

        /// <summary>
        /// Mission to launch from the test button; null means the screen was opened outside a game,
        /// so testing returns to the previous screen instead.
        /// </summary>
        private Mission testMission = null;
        /// <summary>
        /// AI last passed to SelectAI; the rename, duplicate and test buttons act on it.
        /// </summary>
        private AI selectedAI = null;



        /*
        * MonoBehaviour methods
        */
        protected override void Awake()
        {
            base.Awake();

            // Subscribed once here, so the node menu tracks the viewer's selection for the life of
            // the screen.
            aiViewer.OnSelectedNodeViewerChanged += OnSelectedNodeViewerChanged;
        }



        /*
        * Public methods
        */
        /// <summary>
        /// Shows the screen in the AI List mode
        /// </summary>
        public void ShowForAIList()
        {
            ShowForAI(null, null, true, true);
        }
        /// <summary>
        /// Shows the screen in the AI List mode and sets the mission for the test button
        /// </summary>
        /// <param name="testMission"></param>
        public void ShowForAIListFromGame(Mission testMission)
        {
            ShowForAI(null, testMission, true, true);
        }
        /// <summary>
        /// Shows the screen in the AI Editor mode
        /// </summary>
        /// <param name="ai"></param>
        public void ShowForAIEdition(AI ai)
        {
            ShowForAI(ai, null, true, false);
        }
        /// <summary>
        /// Shows the screen in the AI Editor mode and sets the mission for the test button
        /// </summary>
        /// <param name="ai"></param>
        /// <param name="testMission"></param>
        public void ShowForAIEditionFromGame(AI ai, Mission testMission)
        {
            ShowForAI(ai, testMission, true, false);
        }
        /// <summary>
        /// Shows the screen for a given AI and a given mode
        /// </summary>
        /// <param name="ai"></param>
        /// <param name="testMission"></param>
        /// <param name="setTestMission"></param>
        /// <param name="showAIList"></param>
        private void ShowForAI(AI ai, Mission testMission, bool setTestMission, bool showAIList)
        {
            // A null AI falls back to the first stored AI, so the stored list must hold at least
            // one; OnDeleteAIButtonClick refuses to delete the last one.
            if (ai == null)
            {
                ai = GladiabotsGame.Instance.GetAIs()[0];
            }

            // Every public entry passes true, so opening the screen from the menu with a null
            // mission clears a mission kept from an earlier visit made from a game.
            if (setTestMission)
            {
                this.testMission = testMission;
            }

            Show();

            if (showAIList)
            {
                ShowAIList();
            }
            else
            {
                HideAIList();
            }

            // Selection runs after Show and the list toggle, and by default it also rebuilds the
            // list panel.
            SelectAI(ai);
        }



        /// <summary>
        /// Changes the AI displayed
        /// </summary>
        /// <param name="ai"></param>
        public void SelectAI(AI ai, bool updateListBeforeSelect = true)
        {
            selectedAI = ai;

            aiViewer.LoadAI(ai);

            // Rebuilding first lets SelectElement find a freshly created or duplicated AI; pass
            // false only when the list already contains the AI.
            if (updateListBeforeSelect)
            {
                aiListPanel.UpdateList();
            }

            aiListPanel.AIList.SelectElement(ai);
        }

        protected override string GetBGMName()
        {
            // Tutorial music applies only when a test mission exists and its UseTutorialBGM flag
            // is set; otherwise the base screen's choice is used.
            if (testMission != null && testMission.UseTutorialBGM)
            {
                return tutorialBGMName;
            }
            else
            {
                return base.GetBGMName();
            }
        }



        /*
        * UIScreen methods
        */
        protected override void PreHide()
        {
            base.PreHide();

            // The viewer's AI is unloaded before the screen hides.
            aiViewer.UnloadAI();
        }



        /*
        * Button callbacks
        */
        public void OnAddAIButtonClick()
        {
            // Every existing name is excluded, so a new AI cannot reuse a name that is already
            // taken.
            List<AI> ais = GladiabotsGame.Instance.GetAIs();
            List<string> excludedAINames = new List<string>();
            for (int i = 0; i < ais.Count; i++)
            {
                excludedAINames.Add(ais[i].Name);
            }

            TextInputPanel.Instance.ShowFor("ENTER AI NAME", "<AI name>", string.Empty, 3, 30, excludedAINames, "Name already used!", (string aiName) =>
            {
                // A new AI gets a root node before it is stored, and selecting it rebuilds the
                // list so it appears there.
                AI ai = new AI(aiName);
                ai.AddRootNode();
                PlayerAIStorageManager.Instance.AddObject(ai);
                SelectAI(ai);
            });
        }

        public void OnTestAIButtonClick()
        {
            if (selectedAI == null)
            {
                return;
            }

            // Without a mission, the previous screen is shown again; with one, the game screen
            // plays it with AI changes off and no intro.
            if (testMission == null)
            {
                UIScreen previousScreen = UIScreenManager.Instance.PreviousScreen;
                previousScreen.Show();
            }
            else
            {
                GameScreen gameScreen = UIScreenManager.Instance.GetScreen<GameScreen>();
                gameScreen.PlayMission(testMission, false, false);
            }
        }



        private void OnSelectedNodeViewerChanged(AINodeViewer selectedNodeViewer)
        {
            // Node buttons are enabled per node; for example, a node that reports it is not
            // deletable leaves the menu open with its delete button disabled.
            if (selectedNodeViewer != null)
            {
                selectionMenuRectTfm.Show(false);

                editNodeButton.interactable = selectedNodeViewer.IsEditable();
                duplicateNodeButton.interactable = selectedNodeViewer.IsDuplicable();
                deleteNodeButton.interactable = selectedNodeViewer.IsDeletable();
            }
            else
            {
                selectionMenuRectTfm.Hide(false);
            }
        }


        public void EditSelectedNodeButton()
        {
            if (aiViewer.SelectedNodeViewer == null)
            {
                return;
            }

            aiViewer.SelectedNodeViewer.Edit();
        }



        public void DuplicateSelectedNodeButton()
        {
            if (aiViewer.SelectedNodeViewer == null)
            {
                return;
            }

            // Duplicate returns the new node's id, whose viewer is then looked up and selected,
            // moving the selection and the menu to the copy.
            int duplicatedNodeId = aiViewer.SelectedNodeViewer.Duplicate();
            AINodeViewer duplicatedNodeViewer = aiViewer.GetNodeViewer(duplicatedNodeId);
            duplicatedNodeViewer.Select();
        }



        public void DeleteSelectedNodeButton()
        {
            if (aiViewer.SelectedNodeViewer == null)
            {
                return;
            }

            // The tooltip is hidden while the question panel is open and restored only on cancel;
            // confirming deletes whichever node is selected when the answer comes.
            aiViewer.SelectedNodeViewer.SetTooltipVisibility(false);

            ABQuestionPanel.Instance.Show("DELETE NODE", "Are you sure you want to delete this node?", "DELETE", "CANCEL",
                () =>
            {
                aiViewer.SelectedNodeViewer.Delete();
            },
                () =>
            {
                aiViewer.SelectedNodeViewer.SetTooltipVisibility(true);
            });
        }



        public void OnResetAIButtonClick()
        {
            ABQuestionPanel.Instance.Show("RESET AI", "Are you sure you want to reset this AI?\nIt will remove all the created nodes!", "RESET", "CANCEL",
                () =>
                {
                    // Reset changes only the AI model, so the viewer is redrawn from it
                    // afterwards.
                    aiViewer.AI.Reset();
                    aiViewer.UpdateFromAI();
                }, null);
        }
        public void OnFitToScreenButtonClick()
        {
            aiViewer.FitToViewport();
        }



        public void OnRenameAIButtonClick()
        {
            // The selected AI is skipped so that keeping its current name is accepted, while names
            // of other AIs are still refused.
            List<AI> ais = selectedAI.StorageManager.GetObjects_Generic() as List<AI>;
            List<string> excludedAINames = new List<string>();
            for (int i = 0; i < ais.Count; i++)
            {
                if(ais[i] == selectedAI)
                {
                    continue;
                }
                excludedAINames.Add(ais[i].Name);
            }

            TextInputPanel.Instance.ShowFor("ENTER AI NAME", "<AI name>", selectedAI.Name, 3, 30, excludedAINames, "Name already used!", (string aiName) =>
            {
                selectedAI.Name = aiName;
                // The AI is saved after renaming, then reselected so the list shows the new name.
                selectedAI.Save();
                SelectAI(selectedAI);
            });
        }

        public void OnDuplicateAIButtonClick()
        {
            List<AI> ais = GladiabotsGame.Instance.GetAIs();
            List<string> excludedAINames = new List<string>();
            for (int i = 0; i < ais.Count; i++)
            {
                excludedAINames.Add(ais[i].Name);
            }

            // The suggested name is the current name plus " Copy"; all names, including the source
            // AI's, are excluded.
            TextInputPanel.Instance.ShowFor("ENTER AI NAME", "<AI name>", selectedAI.Name + " Copy", 3, 30, excludedAINames, "Name already used!", (string aiName) =>
            {
                AI duplicatedAI = selectedAI.Duplicate(aiName) as AI;
                SelectAI(duplicatedAI);
            });
        }

        public void OnDeleteAIButtonClick()
        {
            // At least one AI must remain, which ShowForAI and the delete callback rely on when
            // they take element 0.
            if (PlayerAIStorageManager.Instance.GetObjectsCount() <= 1)
            {
                MessagePanel.Instance.ShowFor("WARNING", "You must keep at least one AI available!");
            }
            else
            {
                ABQuestionPanel.Instance.Show("DELETE AI", "Are you sure you want to delete this AI?", "DELETE", "CANCEL",
                () =>
                {
                    selectedAI.Delete();
                    // After a deletion, the first stored AI becomes the selection.
                    SelectAI(GladiabotsGame.Instance.GetAIs()[0]);
                });
            }
        }

        public void OnEditButtonClick()
        {
            HideAIList();
        }
        public void OnAIListButtonClick()
        {
            ShowAIList();
        }



        /*
        * Private methods
        */
        private void ShowAIList()
        {
            // The layout animator's DisplayAIList flag switches between the list layout and the
            // editor layout.
            layoutAnim.SetBool("DisplayAIList", true);
        }
        private void HideAIList()
        {
            layoutAnim.SetBool("DisplayAIList", false);
        }
    }
}
