/*
 * List entry for a capacity module: unlike the armor, locomotion and weapon entries it shows no
 * stat modifiers, only the enum name, and selecting it sets the blueprints screen's capacity
 * module.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Enum;

namespace GARVINOR.Games.Gladiabots {
	public class CapacityModuleUIListElement : ModuleUIListElement<CapacityModule> {
		protected override void SelectModule() {
			BlueprintsScreen blueprintsScreen = UIScreenManager.Instance.GetScreen<BlueprintsScreen>();
			blueprintsScreen.SetCapacityModule(ElementData);
		}

		protected override string GetModuleName() {
			return ElementData.ToString();
		}

		protected override ModuleListPanel<CapacityModule> GetModuleListPanel() {
			return CapacityModuleListPanel.Instance;
		}
	}
}
