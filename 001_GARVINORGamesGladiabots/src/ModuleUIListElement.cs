/*
 * Base list entry for module choices: SetData labels the entry and names its GameObject after the
 * subclass's module name, and a click closes the subclass's list panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Enum;

namespace GARVINOR.Games.Gladiabots {
	public abstract class ModuleUIListElement<T_DATA> : ToggleListElement<T_DATA> {

		// Inspector fields
		[SerializeField] private Text nameLabel;

		public override void SetData(T_DATA module) {
			base.SetData(module);

			string name = GetModuleName();
			nameLabel.text = name;
			gameObject.name = name;
		}

		protected override void OnToggleClicked() {
			base.OnToggleClicked();
			GetModuleListPanel().Hide();
		}

		public void OnValueChanged(bool state) {
			// Switching off is ignored; only switching on applies the module.
			if(!state)
				return;

			SelectModule();
		}

		protected abstract void SelectModule();
		protected abstract string GetModuleName();
		protected abstract ModuleListPanel<T_DATA> GetModuleListPanel();
	}
}
