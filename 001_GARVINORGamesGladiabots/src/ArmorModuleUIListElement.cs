/*
 * List entry for an armor module: its stat modifiers come from the module manager's armor config,
 * choosing it sets the armor module on the blueprints screen, and the base click closes the armor
 * list panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class ArmorModuleUIListElement : StatsModifyingModuleUIListElement<ArmorModule> {
		protected override BlueprintStats GetModuleStats() {
			return ModuleManager.Instance.GetArmorModuleConfig(ElementData).Stats;
		}

		protected override void SelectModule() {
			BlueprintsScreen blueprintsScreen = UIScreenManager.Instance.GetScreen<BlueprintsScreen>();
			blueprintsScreen.SetArmorModule(ElementData);
		}

		protected override ModuleListPanel<ArmorModule> GetModuleListPanel() {
			return ArmorModuleListPanel.Instance;
		}
	}
}
