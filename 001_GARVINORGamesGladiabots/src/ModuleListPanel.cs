/*
 * Generic panel holding a toggle list of modules, found among its children in Awake; ShowFor fills
 * the list from an array and element prefab, selects the current index and shows the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Enum;

namespace GARVINOR.Games.Gladiabots {
	public class ModuleListPanel<T_MODULE> : UIPanel {

		// Members
		private ModuleUIList<T_MODULE> moduleList;

		protected override void Awake() {
			base.Awake();

			// Get references
			moduleList = GetComponentInChildren<ModuleUIList<T_MODULE>>();
		}

		public void ShowFor(T_MODULE[] modules, GameObject elementPfb, int currentModuleIndex) {
			moduleList.SetData(modules, elementPfb);
			moduleList.SelectElementByIndex(currentModuleIndex);
			Show();
		}
	}
}
