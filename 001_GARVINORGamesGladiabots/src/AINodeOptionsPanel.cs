/*
 * Remembers the node viewer it was opened for and sends its edit, duplicate and delete buttons to
 * that viewer, hiding itself afterward. The edit button is visible only for action and condition
 * nodes. Delete first asks for confirmation in a question panel, and the deletion and hide run in
 * the delegate handed to that panel.
 */
using GARVINOR.Plugins.UI;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots {

	public class AINodeOptionsPanel : UIPanel {

		[SerializeField] RectTransform editButton;

		AINodeViewer nodeViewer;

		public static AINodeOptionsPanel Instance { get; private set; }

		public AINodeOptionsPanel() {
			Instance = this;
		}

		public void OpenForNodeViewer(AINodeViewer nodeViewer) {
			this.nodeViewer = nodeViewer;
			editButton.SetVisibility(this.nodeViewer.Node.Type == AINodeType.Action || this.nodeViewer.Node.Type == AINodeType.Condition);
			Show();
		}

		public void OnEditButtonClick() {
			nodeViewer.Edit(null);
			Hide();
		}

		public void OnDuplicateButtonClick() {
			nodeViewer.Duplicate();
			Hide();
		}

		public void OnDeleteButtonClick() {
			ABQuestionPanel.Instance.Show("DELETE NODE",
				"Are you sure you want to delete this node?",
				"DELETE",
				"CANCEL",
				delegate() {
					nodeViewer.Delete();
					Hide();
				});
		}


	}
	
}
