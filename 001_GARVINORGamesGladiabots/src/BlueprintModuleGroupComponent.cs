/*
 * Holds the inspector references for one module slot and turns its three button clicks into
 * events. Each public click method raises its event only when a handler is attached, otherwise
 * doing nothing; BlueprintModuleGroup subscribes to all three events and reads the references
 * through the getters.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class BlueprintModuleGroupComponent : MonoBehaviour {

		public delegate void ModuleButtonClickDlg();
		public delegate void PreviousModuleButtonClickDlg();
		public delegate void NextModuleButtonClickDlg();

		[SerializeField] private Text nameLabel;
		[SerializeField] private GameObject listElementPfb;
		[SerializeField] private GameObject moduleListPanelGO;
		[SerializeField] private Button previousButton;
		[SerializeField] private Button nextButton;

		

		public event ModuleButtonClickDlg OnModuleButtonClickEvt;
		public event PreviousModuleButtonClickDlg OnPreviousModuleButtonClickEvt;
		public event NextModuleButtonClickDlg OnNextModuleButtonClickEvt;

		public Text NameLabel { get { return nameLabel; } }
		public GameObject ListElementPfb { get { return listElementPfb; } }
		/// <summary>
		/// BlueprintModuleGroup looks up a ModuleListPanel of its module type on this object, so
		/// that component must be present there.
		/// </summary>
		public GameObject ModuleListPanelGO { get { return moduleListPanelGO; } }
		public Button PreviousButton { get { return previousButton; } }
		public Button NextButton { get { return nextButton; } }

		public void OnModuleButtonClick() {
			if(OnModuleButtonClickEvt != null)
				OnModuleButtonClickEvt();
		}

		public void OnPreviousModuleButtonClick() {
			if(OnPreviousModuleButtonClickEvt != null)
				OnPreviousModuleButtonClickEvt();
		}

		public void OnNextModuleButtonClick() {
			if(OnNextModuleButtonClickEvt != null)
				OnNextModuleButtonClickEvt();
		}
	}
}
