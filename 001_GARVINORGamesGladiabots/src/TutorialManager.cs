/*
 * Runs scripted per-mission tutorials. A mission ID picks a MissionTutorial from the serialized
 * array, and currentStepIndex walks through its steps. DisplayCurrentStep applies a step's
 * settings: callbacks, shown and hidden elements, enabled components, colliders and selectables,
 * and highlights. It then arms the ways the step can end: trigger buttons and toggles, visibility
 * waits, a timeout, or an immediate advance. Public helper methods start coroutines that poll each
 * frame until viewers exist under the AI viewers or the game viewer, then change those viewers.
 * DoNextStep clears the trigger lists and highlighters before moving to the next step.
 */
using System.Collections;
using System.Collections.Generic;
using GARVINOR.Plugins.Analytics;
using GARVINOR.Plugins.DataStorage;
using GARVINOR.Plugins.Transform;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Vector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
	public class TutorialManager : MonoBehaviour
	{
		/// <summary>
		/// Points at the most recently constructed TutorialManager, because the constructor assigns
		/// it rather than Awake.
		/// </summary>
		public static TutorialManager Instance { get; private set; }

		public TutorialManager()
		{
			Instance = this;
		}

		#region AI programming

		#region AI viewer

		[SerializeField] private AIViewer		aiDebugger;
		private AINodeViewer[]					aiDebuggerNodeViewers;

		/// <summary>
		/// Clears the cache and then waits at least one frame before every search. It keeps looping
		/// until aiDebugger has one or more AINodeViewer children, so it waits indefinitely if none
		/// ever appear.
		/// </summary>
		private IEnumerator GetAIDebuggerNodeViewersCoroutine()
		{
			aiDebuggerNodeViewers = null;
			while (aiDebuggerNodeViewers == null || aiDebuggerNodeViewers.Length < 1)
			{
				yield return null;
				aiDebuggerNodeViewers = aiDebugger.GetComponentsInChildren<AINodeViewer>();
			}
		}

		public void SetAIDebuggerNodesTooltipVisibility(bool visibility)
		{
			StartCoroutine(SetAIDebuggerNodesTooltipVisibilityCoroutine(visibility));
		}

		private IEnumerator SetAIDebuggerNodesTooltipVisibilityCoroutine(bool visibility)
		{
			// Yielding the nested enumerator makes Unity run it to completion first, so
			// aiDebuggerNodeViewers is non-empty when the loop starts.
			yield return GetAIDebuggerNodeViewersCoroutine();

			for (int i = 0; i < aiDebuggerNodeViewers.Length; i++)
			{
				AINodeViewer nodeViewer = aiDebuggerNodeViewers[i];
				nodeViewer.SetTooltipVisibility(visibility);
			}
		}

		#endregion

		#region AI editor

		[SerializeField] private AIViewer			aiEditor;
		private AINodeViewer[]						aiEditorNodeViewers;

		private IEnumerator GetAIEditorNodeViewersCoroutine()
		{			
			aiEditorNodeViewers = null;
			while (aiEditorNodeViewers == null || aiEditorNodeViewers.Length < 1)
			{
				yield return null;
				aiEditorNodeViewers = aiEditor.GetComponentsInChildren<AINodeViewer>();
			}
		}

		public void SetAIEditorNodesDraggability(bool draggability)
		{
			StartCoroutine(SetAIEditorNodesDraggabilityCoroutine(draggability));
		}

		private IEnumerator SetAIEditorNodesDraggabilityCoroutine(bool draggability)
		{
			yield return GetAIEditorNodeViewersCoroutine();

			for (int i = 0; i < aiEditorNodeViewers.Length; i++)
			{
				AINodeViewer nodeViewer = aiEditorNodeViewers[i];
				nodeViewer.SetDraggability(draggability);
			}
		}

		public void SetAIEditorNodesDraggability2(bool draggability)
		{
			StartCoroutine(SetAIEditorNodesDraggabilityCoroutine2(draggability));
		}

		/// <summary>
		/// Turns off the GUIController found on or under each editor node viewer.
		/// </summary>
		private IEnumerator SetAIEditorNodesDraggabilityCoroutine2(bool draggability)
		{
			yield return GetAIEditorNodeViewersCoroutine();

			for (int i = 0; i < aiEditorNodeViewers.Length; i++)
			{
				AINodeViewer nodeViewer = aiEditorNodeViewers[i];
				GUIController nodeGUIController = nodeViewer.GetComponentInChildren<GUIController>();
				nodeGUIController.enabled = false;
			}
		}

		/// <summary>
		/// Drag-animation helper. SetAIEditorNodeDragAnimNodeIDCoroutine gives it a node's last
		/// output icon as its model, and SetAIEditorNodeDragAnimRotation sets its rotation.
		/// </summary>
		[SerializeField] private UIRectTransformSync			nodeDrag;

		public void SetAIEditorNodeDragAnimNodeID(int nodeID)
		{
			StartCoroutine(SetAIEditorNodeDragAnimNodeIDCoroutine(nodeID));
		}

		private IEnumerator SetAIEditorNodeDragAnimNodeIDCoroutine(int nodeID)
		{
			yield return GetAIEditorNodeViewersCoroutine();

			for (int i = 0; i < aiEditorNodeViewers.Length; i++)
			{
				AINodeViewer nodeViewer = aiEditorNodeViewers[i];
				if (nodeViewer.Node.ID != nodeID) continue;
				// Takes the last output's icon as the model, then stops at the first node whose ID
				// matches. If no ID matches, the model is left unchanged.
				nodeDrag.SetModel(nodeViewer.Outputs[nodeViewer.Outputs.Count - 1].IconRT);
				yield break;
			}
		}

		public void SetAIEditorNodeDragAnimRotation(float zRotation)
		{
			// Rotates only about the z axis; for example, 45 gives euler angles (0, 0, 45).
			nodeDrag.RectTfm.eulerAngles = zRotation * Vector3.forward;
		}

		public void SetAIEditorLastNodeXPosition(float xPosition)
		{
			StartCoroutine(SetAIEditorLastNodeXPositionCoroutine(xPosition));
		}

		private IEnumerator SetAIEditorLastNodeXPositionCoroutine(float xPosition)
		{
			yield return GetAIEditorNodeViewersCoroutine();

			// The last viewer in GetComponentsInChildren order, which follows the hierarchy. The
			// new position is written to the node model, and UpdateFromAI then refreshes the
			// editor from that model.
			AINodeViewer nodeViewer = aiEditorNodeViewers[aiEditorNodeViewers.Length - 1];
			nodeViewer.Node.Position = nodeViewer.Node.Position.SetX(xPosition);
			aiEditor.UpdateFromAI();
		}

		public void SetAIEditorLastNodeYPosition(float yPosition)
		{
			StartCoroutine(SetAIEditorLastNodeYPositionCoroutine(yPosition));
		}

		private IEnumerator SetAIEditorLastNodeYPositionCoroutine(float yPosition)
		{
			yield return GetAIEditorNodeViewersCoroutine();

			AINodeViewer nodeViewer = aiEditorNodeViewers[aiEditorNodeViewers.Length - 1];
			nodeViewer.Node.Position = nodeViewer.Node.Position.SetY(yPosition);
			aiEditor.UpdateFromAI();
		}

		public void DisableAIEditorNodesEdition(int allowedLinkNodeID)
		{
			StartCoroutine(DisableAIEditorNodesEditionCoroutine(allowedLinkNodeID));
		}

		/// <summary>
		/// Locks the editor for a guided link. Every node becomes unselectable and every output's
		/// delete button is hidden. Only the outputs of the node whose ID equals allowedLinkNodeID
		/// stay draggable, so an ID matching no node locks every output.
		/// </summary>
		private IEnumerator DisableAIEditorNodesEditionCoroutine(int allowedLinkNodeID)
		{
			yield return GetAIEditorNodeViewersCoroutine();

			for (int nodeIndex = 0; nodeIndex < aiEditorNodeViewers.Length; nodeIndex++)
			{
				AINodeViewer nodeViewer = aiEditorNodeViewers[nodeIndex];
				nodeViewer.SetSelectability(false);
				for (int outputIndex = 0; outputIndex < nodeViewer.Outputs.Count; outputIndex++)
				{
					AINodeOutput nodeOutput = nodeViewer.Outputs[outputIndex];
					nodeOutput.SetDeleteButtonVisibility(false);
					nodeOutput.SetDraggability(nodeViewer.Node.ID == allowedLinkNodeID);
				}
			}
		}

		public void SetAIEditorNodesTooltipVisibility(bool visibility)
		{
			StartCoroutine(SetAIEditorNodesTooltipVisibilityCoroutine(visibility));
		}

		private IEnumerator SetAIEditorNodesTooltipVisibilityCoroutine(bool visibility)
		{
			yield return GetAIEditorNodeViewersCoroutine();

			for (int i = 0; i < aiEditorNodeViewers.Length; i++)
			{
				AINodeViewer nodeViewer = aiEditorNodeViewers[i];
				nodeViewer.SetTooltipVisibility(visibility);
			}
		}

		public void HightlightAIEditorNode(int nodeID)
		{
			StartCoroutine(HightlightAIEditorNodeCoroutine(nodeID));
		}

		private IEnumerator HightlightAIEditorNodeCoroutine(int nodeID)
		{
			// Clears the current UI highlight before the wait, so the old highlight disappears at
			// once. Each viewer whose node ID matches is then passed to HighlightUIElement, not
			// just the first.
			ResetUIHighlighters();

			yield return GetAIEditorNodeViewersCoroutine();

			for (int i = 0; i < aiEditorNodeViewers.Length; i++)
			{
				AINodeViewer nodeViewer = aiEditorNodeViewers[i];
				if (nodeViewer.Node.ID != nodeID) continue;
				HighlightUIElement(nodeViewer.RectTfm);
			}
		}

		#endregion

		#region Node editor

		/// <summary>
		/// Entries in these lists are looked up by child path with Transform.Find in
		/// HighlightUIElementCoroutine.
		/// </summary>
		[SerializeField] private RectTransform			nodeEditorActionList;
		[SerializeField] private RectTransform			nodeEditorConditionList;
		[SerializeField] private RectTransform			nodeEditorTargetTypeList;
		[SerializeField] private RectTransform			nodeEditorTargetSelectorList;
		[SerializeField] private RectTransform			nodeEditorTargetFilterCategoryList;

		public void HighlightNodeEditorAction(string action)
		{
			HighlightUIElement(nodeEditorActionList, action);
		}

		public void HighlightNodeEditorCondition(string condition)
		{
			HighlightUIElement(nodeEditorConditionList, condition);
		}

		public void HighlightNodeEditorTargetType(string targetType)
		{
			HighlightUIElement(nodeEditorTargetTypeList, targetType);
		}

		public void HighlightNodeEditorTargetSelector(string targetSelector)
		{
			HighlightUIElement(nodeEditorTargetSelectorList, targetSelector);
		}

		public void HighlightNodeEditorTargetFilterCategory(string targetFilterCategory)
		{
			// Passing false leaves other entries' interactability unchanged, so only the trigger
			// registration and the highlight apply.
			HighlightUIElement(nodeEditorTargetFilterCategoryList, targetFilterCategory, false);
		}

		public void HighlightNodeEditorTargetFilter(string targetFilter)
		{
			// Resolves the filter path under the same category list.
			HighlightUIElement(nodeEditorTargetFilterCategoryList, targetFilter, false);
		}
		
		#endregion

		#region Bot viewer

		[SerializeField] private Transform			gameViewer;
		/// <summary>
		/// FormerlySerializedAs keeps values that were saved under the old field name.
		/// </summary>
		[FormerlySerializedAs("hightlighters")] [SerializeField] private UITutorialHighlighter uiHightlighter;
		[SerializeField] private WorldTutorialHighlighter worldHightlighter;
		[SerializeField] private RectTransform		interactionBlocker;
		private BallViewer[]					ballViewers;
		private BaseViewer[]						baseViewers;
		private BotViewer[]							botViewers; 

		private IEnumerator GetBallViewersCoroutine()
		{			
			ballViewers = null;
			while (ballViewers == null || ballViewers.Length < 1)
			{
				yield return null;
				ballViewers = gameViewer.GetComponentsInChildren<BallViewer>();
			}
		}

		public void HightlightBallViewers()
		{
			StartCoroutine(HightlightBallViewersCoroutine());
		}

		private IEnumerator HightlightBallViewersCoroutine()
		{
			ResetUIHighlighters();

			yield return GetBallViewersCoroutine();

			for (int i = 0; i < ballViewers.Length; i++)
			{
				BallViewer ballViewer = ballViewers[i];
				HighlightWorldElement(ballViewer.Tfm);
			}
		}

		public void SetBallViewersTutorialUIVisibility(bool visibility)
		{
			StartCoroutine(SetBallViewersTutorialUIVisibilityCoroutine(visibility));
		}

		private IEnumerator SetBallViewersTutorialUIVisibilityCoroutine(bool visibility)
		{
			yield return GetBallViewersCoroutine();

			for (int i = 0; i < ballViewers.Length; i++)
			{
				BallViewer ballViewer = ballViewers[i];
				ballViewer.SetTutorialUIVisibility(visibility);
			}
		}

		private IEnumerator GetBaseViewersCoroutine()
		{			
			baseViewers = null;
			while (baseViewers == null || baseViewers.Length < 1)
			{
				yield return null;
				baseViewers = gameViewer.GetComponentsInChildren<BaseViewer>();
			}
		}

		public void SetBaseViewersTutorialUIVisibility(bool visibility)
		{
			StartCoroutine(SetBaseViewersTutorialUIVisibilityCoroutine(visibility));
		}

		private IEnumerator SetBaseViewersTutorialUIVisibilityCoroutine(bool visibility)
		{
			yield return GetBaseViewersCoroutine();

			for (int i = 0; i < baseViewers.Length; i++)
			{
				BaseViewer baseViewer = baseViewers[i];
				baseViewer.SetTutorialUIVisibility(visibility);
			}
		}
		
		/// <summary>
		/// Unlike the other lookups, this one searches before yielding and does not clear the cache
		/// first. When bots already exist, it finishes in the same frame.
		/// </summary>
		private IEnumerator GetBotViewersCoroutine()
		{
			while (true)
			{
				botViewers = gameViewer.GetComponentsInChildren<BotViewer>();
				if (botViewers != null && botViewers.Length > 0) break;
				yield return null;
			}
		}

		public void SetBotViewersSelectability(bool selectable)
		{
			StartCoroutine(SetBotViewersSelectabilityCoroutine(selectable));
		}

		private IEnumerator SetBotViewersSelectabilityCoroutine(bool selectable)
		{
			yield return GetBotViewersCoroutine();

			for (int i = 0; i < botViewers.Length; i++)
			{
				BotViewer botViewer = botViewers[i];
				botViewer.SetSelectability(selectable);
			}
		}

		public void SetBotViewersSelection(bool selected)
		{
			StartCoroutine(SetBotViewersSelectionCoroutine(selected));
		}

		private IEnumerator SetBotViewersSelectionCoroutine(bool selected)
		{
			yield return GetBotViewersCoroutine();

			// Only the first bot viewer in hierarchy order is selected or unselected.
			BotViewer botViewer = botViewers[0];
			if (selected)
			{
				botViewer.Select();
			}
			else
			{
				botViewer.Unselect();
			}
		}

		public void HightlightBotViewers()
		{
			StartCoroutine(HightlightBotViewersCoroutine());
		}

		private IEnumerator HightlightBotViewersCoroutine()
		{
			ResetUIHighlighters();

			yield return GetBotViewersCoroutine();

			for (int i = 0; i < botViewers.Length; i++)
			{
				BotViewer botViewer = botViewers[i];
				// Skips bots that do not belong to Constants.PLAYER_ID, so only the player's own
				// bots are highlighted.
				if (botViewer.Bot.PlayerID != Constants.PLAYER_ID) continue;
				HighlightWorldElement(botViewer.Tfm);
			}
		}

		public void SetBotViewersRangesVisibility(bool visibility)
		{
			StartCoroutine(SetBotViewersRangesVisibilityCoroutine(visibility));
		}

		private IEnumerator SetBotViewersRangesVisibilityCoroutine(bool visibility)
		{
			yield return GetBotViewersCoroutine();

			for (int i = 0; i < botViewers.Length; i++)
			{
				BotViewer botViewer = botViewers[i];
				botViewer.SetRangesVisibility(visibility);
			}
		}

		#endregion

		#region Tutorial events
		
		public void WaitForBotViewerHasBall(bool hasBall)
		{
			StartCoroutine(WaitForBotViewerHasBallCoroutine(hasBall));
		}

		/// <summary>
		/// Checks the first bot viewer once per frame until HasBall equals hasBall. If the bot
		/// already matches once viewers are found, it advances without waiting further.
		/// </summary>
		private IEnumerator WaitForBotViewerHasBallCoroutine(bool hasBall)
		{
			yield return GetBotViewersCoroutine();

			BotViewer botViewer = botViewers[0];
			while (botViewer.Bot.HasBall() != hasBall)
			{
				yield return null;
			}

			NextStep();
		}

		public void WaitForBotSelection()
		{
			StartCoroutine(WaitForBotSelectionCoroutine());
		}

		private IEnumerator WaitForBotSelectionCoroutine()
		{
			while (GladiabotsGame.Instance.SelectedBotViewer == null)
			{
				yield return null;
			}

			NextStep();
		}

		public void WaitForGameOver()
		{
			StartCoroutine(WaitForGameOverCoroutine());
		}

		private IEnumerator WaitForGameOverCoroutine()
		{
			// Both conditions are needed: the game must be flagged over and the game-over panel
			// must be shown.
			while (!GladiabotsGame.Instance.IsGameOver || !GameOverPanel.Instance.IsShown())
			{
				yield return null;
			}

			NextStep();
		}

		public void WaitForVisibility(RectTransform rectTfm, bool visibility)
		{
			StartCoroutine(WaitForVisibilityCoroutine(rectTfm, visibility));
		}

		private IEnumerator WaitForVisibilityCoroutine(RectTransform rectTfm, bool visibility)
		{
			// Captures the step so this wait can end quietly if something else advances the
			// tutorial. Without that check, a stale wait could skip a later step. Because of the
			// first yield, a state that already holds is noticed one frame later.
			TutorialStep step = GetCurrentStep();
			yield return null;
			while (GetCurrentStep() == step && rectTfm.IsShownInHierarchy() != visibility)
			{
				yield return null;
			}

			if (GetCurrentStep() == step)
			{
				NextStep();
			}
		}

		#endregion

		#region Tutorial messaging

		private void HighlightUIElement(RectTransform parentRectTfm, string childPath, bool changeInteractibility = true)
		{
			StartCoroutine(HighlightUIElementCoroutine(parentRectTfm, childPath, changeInteractibility));
		}

		/// <summary>
		/// Waits until childPath resolves, then works on the siblings of the found child. With a
		/// nested path such as "A/B", that means the children of A, not of parentRectTfm. The
		/// matching sibling is highlighted, and its Button and AdvancedToggle become step triggers.
		/// </summary>
		private IEnumerator HighlightUIElementCoroutine(RectTransform parentRectTfm, string childPath, bool changeInteractibility)
		{
			while (parentRectTfm.childCount < 1 || parentRectTfm.Find(childPath) == null)
			{
				yield return null;
			}

			Transform child = parentRectTfm.Find(childPath);
			parentRectTfm = child.parent as RectTransform;
			for (int i = 0; i < parentRectTfm.childCount; i++)
			{
				// GetComponentInChildren also checks the sibling's own object, so a button on the
				// entry itself counts.
				RectTransform childRectTfm = parentRectTfm.GetChild(i) as RectTransform;
				if (childRectTfm == child)
				{
					HighlightUIElement(childRectTfm);
				}

				Button triggerButton = childRectTfm.GetComponentInChildren<Button>();
				if (triggerButton != null)
				{
					if (changeInteractibility)
					{
						// With changeInteractibility set, only the matching entry stays clickable
						// and every other sibling's button is disabled.
						triggerButton.interactable = childRectTfm == child;
					}
					if (childRectTfm == child)
					{
						AddTriggerButton(triggerButton);
					}
				}

				AdvancedToggle triggerToggle = childRectTfm.GetComponentInChildren<AdvancedToggle>();
				if (triggerToggle != null)
				{
					if (changeInteractibility)
					{
						triggerToggle.SetInteractable(childRectTfm == child);
					}
					if (childRectTfm == child)
					{
						AddTriggerToggle(triggerToggle);
					}
				}
			}
		}

		public void ShowMessage(string message)
		{
			// The message shows under the "TUTORIAL" title with a duration argument of 3.
			MessagePanel.Instance.ShowFor("TUTORIAL", message, 3f);
		}

		public void HideOnceShown(RectTransform rectTfm)
		{
			StartCoroutine(HideOnceShownCoroutine(rectTfm));
		}

		/// <summary>
		/// Polls until the element is shown, hides it once, and ends. Later showings are left
		/// alone.
		/// </summary>
		public IEnumerator HideOnceShownCoroutine(RectTransform rectTfm)
		{
			while (true)
			{
				if (rectTfm.IsShown())
				{
					rectTfm.Hide();
					break;
				}
				yield return null;
			}
		}

		#endregion

		#region Triggers

		public void TriggerMissionVictory(string missionName)
		{
			Mission mission = OfflineGameMissionStorageManager.Instance.GetObject(missionName);
			// Reports a victory for the named mission, with zero for the remaining OnGameOver
			// arguments.
			mission.OnGameOver(true, 0, 0, 0);
		}

		#endregion

		#endregion

		#region Tutorials

		[SerializeField] private MissionTutorial[]			missionTutorials;

		/// <summary>
		/// -1 marks that no tutorial is running; IsRunning needs both values to be 0 or more.
		/// </summary>
		private int							currentMissionID = -1;
		private int							currentStepIndex = -1;

		public void StartMissionTutorial(int missionID)
		{
			// A request is ignored while another tutorial is running.
			if (IsRunning()) return;

			currentMissionID = missionID;
			currentStepIndex = 0;
			// A mission with no tutorial entry, or one with an empty Steps array, gives null here.
			// The state is then reset to -1 instead of displaying anything.
			if (GetCurrentStep() != null)
			{
				DisplayCurrentStep();
			}
			else
			{
				currentMissionID = -1;
				currentStepIndex = -1;
			}
		}

		public bool IsRunning()
		{
			return currentMissionID >= 0 && currentStepIndex >= 0;
		}

		public TutorialStep GetCurrentStep()
		{
			// The first MissionTutorial with a matching ID wins. An index past its last step
			// returns null, and DoNextStep reads that null as completion.
			for (int i = 0; i < missionTutorials.Length; i++)
			{
				MissionTutorial missionTutorial = missionTutorials[i];
				if (missionTutorial.MissionID != currentMissionID) continue;
				if (currentStepIndex < missionTutorial.Steps.Length)
				{
					return missionTutorial.Steps[currentStepIndex];
				}
				break;
			}
			return null;
		}

		private void DisplayCurrentStep()
		{
			TutorialStep currentStep = GetCurrentStep();
			Debug.LogFormat("Tutorial step: {0} (#{1})", currentStep.Name, currentStepIndex + 1);
			AnalyticsManager.Instance.CustomEvent("TutorialStep", new Dictionary<string, object>()
			{
				{"MissionID", currentMissionID},
				{"StepIndex", currentStepIndex},
			});

			#region Triggers

			if (currentStep.StartCallback != null)
			{
				currentStep.StartCallback.Invoke();
			}

			#endregion

			#region Messaging

			// A step ended by a timeout or a trigger button gets ShowNextButton set to false. This
			// writes onto the step object itself.
			if (currentStep.Timeout > 0 || currentStep.TriggerButton != null)
			{
				currentStep.ShowNextButton = false;
			}

			#endregion

			#region Triggers

			// Null entries are logged with their index and skipped, so one broken reference does
			// not stop the rest. Hiding runs before showing and disabling before enabling, so an
			// object listed in both ends shown or enabled.
			for (int i = 0; i < currentStep.HiddenRectTfm.Length; i++)
			{
				RectTransform rectTfm = currentStep.HiddenRectTfm[i];
				if (rectTfm == null)
				{
					Debug.LogWarningFormat("HiddenRectTfm #{0} is null!", i);
				}
				else
				{
					rectTfm.Hide();
				}
			}
			for (int i = 0; i < currentStep.ShownRectTfm.Length; i++)
			{
				RectTransform rectTfm = currentStep.ShownRectTfm[i];
				if (rectTfm == null)
				{
					Debug.LogWarningFormat("ShownRectTfm #{0} is null!", i);
				}
				else
				{
					rectTfm.Show();
				}
			}
			for (int i = 0; i < currentStep.DisabledComponents.Length; i++)
			{
				Behaviour component = currentStep.DisabledComponents[i];
				if (component == null)
				{
					Debug.LogWarningFormat("DisabledComponents #{0} is null!", i);
				}
				else
				{
					component.enabled = false;
				}
			}
			for (int i = 0; i < currentStep.EnabledComponents.Length; i++)
			{
				Behaviour component = currentStep.EnabledComponents[i];
				if (component == null)
				{
					Debug.LogWarningFormat("EnabledComponents #{0} is null!", i);
				}
				else
				{
					component.enabled = true;
				}
			}
			for (int i = 0; i < currentStep.DisabledColliders.Length; i++)
			{
				Collider component = currentStep.DisabledColliders[i];
				if (component == null)
				{
					Debug.LogWarningFormat("DisabledColliders #{0} is null!", i);
				}
				else
				{
					component.enabled = false;
				}
			}
			for (int i = 0; i < currentStep.EnabledColliders.Length; i++)
			{
				Collider component = currentStep.EnabledColliders[i];
				if (component == null)
				{
					Debug.LogWarningFormat("EnabledColliders #{0} is null!", i);
				}
				else
				{
					component.enabled = true;
				}
			}
			for (int i = 0; i < currentStep.DisabledButtons.Length; i++)
			{
				Selectable button = currentStep.DisabledButtons[i];
				if (button == null)
				{
					Debug.LogWarningFormat("DisabledButtons #{0} is null!", i);
				}
				else
				{
					button.interactable = false;
				}
			}
			for (int i = 0; i < currentStep.EnabledButtons.Length; i++)
			{
				Selectable button = currentStep.EnabledButtons[i];
				if (button == null)
				{
					Debug.LogWarningFormat("EnabledButtons #{0} is null!", i);
				}
				else
				{
					button.interactable = true;
				}
			}

			#endregion

			#region Highlighters

			for (int i = 0; i < currentStep.UIHighlights.Length; i++)
			{
				RectTransform highlight = currentStep.UIHighlights[i];
				if (highlight == null)
				{
					Debug.LogWarningFormat("UIHighlights #{0} is null!", i);
				}
				else
				{
					// HighlightUIElement reads its offsets and sizes from the step that is current
					// now.
					HighlightUIElement(highlight);
				}
			}
			for (int i = 0; i < currentStep.WorldHighlights.Length; i++)
			{
				Transform highlight = currentStep.WorldHighlights[i];
				if (highlight == null)
				{
					Debug.LogWarningFormat("WorldHighlights #{0} is null!", i);
				}
				else
				{
					HighlightWorldElement(highlight);
				}
			}

			#endregion

			#region Triggers

			if (currentStep.TriggerButton != null)
			{
				AddTriggerButton(currentStep.TriggerButton);
			}
			if (currentStep.TriggerToggle != null)
			{
				AddTriggerToggle(currentStep.TriggerToggle);
			}

			#endregion

			#region Messaging
			
			// Each of these waits advances once its element reaches the wanted visibility, as long
			// as this step is still current.
			if (currentStep.TriggerDisplay != null)
			{
				WaitForVisibility(currentStep.TriggerDisplay, true);
			}
			if (currentStep.TriggerHide != null)
			{
				WaitForVisibility(currentStep.TriggerHide, false);
			}
			if (currentStep.Timeout > 0)
			{
				StartCoroutine(WaitForStepTimeoutCoroutine(currentStep.Timeout));
			}

			#endregion

			#region Triggers

			if (currentStep.LateStartCallback != null)
			{
				currentStep.LateStartCallback.Invoke();
			}

			// AutoNextStep advances right after LateStartCallback, which displays the next step
			// inside this same call.
			if (currentStep.AutoNextStep)
			{
				NextStep();
			}

			#endregion
		}

		/// <summary>
		/// One flag shared by all timeout coroutines. DoNextStep sets it so a running timeout stops
		/// at its next per-frame check, and each new timeout clears it one frame after starting.
		/// </summary>
		private bool		cancelNextStepWait = false;
		private IEnumerator WaitForStepTimeoutCoroutine(float timeout)
		{
			yield return null;
			cancelNextStepWait = false;
			// Uses realtimeSinceStartup, so Time.timeScale does not affect the wait. For example,
			// a timeout of 5 advances once real time reaches startTime + 5.
			float startTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < startTime + timeout)
			{
				if (cancelNextStepWait)
				{
					yield break;
				}
				yield return null;
			}
			NextStep();
		}

		public void OnNextButtonClick()
		{
			NextStep();
		}

		public void OnNextToggleClick()
		{
			NextStep();
		}

		/// <summary>
		/// Defers the advance to LateUpdate for steps that ask for it. Several requests in one
		/// frame collapse into a single advance.
		/// </summary>
		private bool	doNextStepAtLateUpdate = false;

		private void NextStep()
		{
			TutorialStep currentStep = GetCurrentStep();
			if (currentStep.NextStepAtLateUpdate)
			{
				doNextStepAtLateUpdate = true;
			}
			else 
			{
				DoNextStep();
			}
		}

		private void LateUpdate()
		{
			if (doNextStepAtLateUpdate)
			{
				doNextStepAtLateUpdate = false;
				DoNextStep();
			}
		}

		private void DoNextStep()
		{
			TutorialStep currentStep = GetCurrentStep();

			#region Triggers

			// Cleanup runs before ExitCallback and before the index changes. This removes the old
			// step's trigger listeners, stops its timeout, and clears its highlights before the
			// next step registers its own.
			cancelNextStepWait = true;
			ClearTriggerButtons();
			ClearTriggerToggles();
			ResetUIHighlighters();
			ResetWorldHighlighters();

			if (currentStep.ExitCallback != null)
			{
				currentStep.ExitCallback.Invoke();
			}

			#endregion

			// After the increment, a null step means the tutorial is finished; resetting to -1
			// makes IsRunning false again.
			currentStepIndex++;
			if (GetCurrentStep() != null)
			{
				DisplayCurrentStep();
			}
			else
			{
				Debug.Log("Tutorial complete!");
				AnalyticsManager.Instance.CustomEvent("TutorialComplete", new Dictionary<string, object>()
				{
					{"MissionID", currentMissionID}
				});
				currentMissionID = -1;
				currentStepIndex = -1;
			}
		}

		private void ResetUIHighlighters()
		{
			uiHightlighter.StopHighlight();
		}

		private void ResetWorldHighlighters()
		{
			worldHightlighter.StopHighlight();
		}

		private void HighlightUIElement(RectTransform targetRectTfm)
		{
			TutorialStep currentStep = GetCurrentStep();
			uiHightlighter.HighlightUI(targetRectTfm, currentStep.HighlightScreenOffset, currentStep.HighlightSizeDelta, currentStep.HighlightWait);
		}
		
		private void HighlightWorldElement(Transform targetTfm)
		{
			TutorialStep currentStep = GetCurrentStep();
			// Uses the current step's world offset, screen offset, size and wait for the world
			// highlight.
			worldHightlighter.HighlightWorld(targetTfm, currentStep.HighlightWorldOffset, currentStep.HighlightScreenOffset, currentStep.HighlightSizeDelta, currentStep.HighlightWait);
		}

		private List<Button>		triggerButtons = new List<Button>();
		/// <summary>
		/// Adds one listener per call. The list records each button so ClearTriggerButtons can
		/// remove exactly those listeners when the step ends.
		/// </summary>
		private void AddTriggerButton(Button triggerButton)
		{
			triggerButton.onClick.AddListener(OnNextButtonClick);
			triggerButtons.Add(triggerButton);
		}
		private void ClearTriggerButtons()
		{
			for (int i = 0; i < triggerButtons.Count; i++)
			{
				Button triggerButton = triggerButtons[i];
				triggerButton.onClick.RemoveListener(OnNextButtonClick);
			}
			triggerButtons.Clear();
		}

		private List<AdvancedToggle>		triggerToggles = new List<AdvancedToggle>();
		private void AddTriggerToggle(AdvancedToggle triggerToggle)
		{
			Debug.LogFormat("AddTriggerToggle {0}", triggerToggle.RectTfm.GetScenePath());
			// Subscribes to the toggle's click event; ClearTriggerToggles unsubscribes every
			// registered toggle the same way.
			triggerToggle.OnToggleClick += OnNextToggleClick;
			triggerToggles.Add(triggerToggle);
		}
		private void ClearTriggerToggles()
		{
			for (int i = 0; i < triggerToggles.Count; i++)
			{
				AdvancedToggle triggerToggle = triggerToggles[i];
				Debug.LogFormat("ClearTriggerToggles {0}", triggerToggle.RectTfm.GetScenePath());
				triggerToggle.OnToggleClick -= OnNextToggleClick;
			}
			triggerToggles.Clear();
		}

		#endregion
	}
}
