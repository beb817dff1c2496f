/*
 * List entry for a locomotion module: its stat modifiers come from the module manager's locomotion
 * config, choosing it sets the locomotion module on the blueprints screen, and the base click
 * closes the locomotion list panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class LocomotionModuleUIListElement : StatsModifyingModuleUIListElement<LocomotionModule> {
		protected override BlueprintStats GetModuleStats() {
			return ModuleManager.Instance.GetLocomotionModuleConfig(ElementData).Stats;
		}

		protected override void SelectModule() {
			BlueprintsScreen blueprintsScreen = UIScreenManager.Instance.GetScreen<BlueprintsScreen>();
			blueprintsScreen.SetLocomotionModule(ElementData);
		}

		protected override ModuleListPanel<LocomotionModule> GetModuleListPanel() {
			return LocomotionModuleListPanel.Instance;
		}
	}
}
