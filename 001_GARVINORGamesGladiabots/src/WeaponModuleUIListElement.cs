/*
 * List entry for a weapon module: its stat modifiers come from the module manager's weapon config,
 * choosing it sets the weapon module on the blueprints screen, and the base click closes the
 * weapon list panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class WeaponModuleUIListElement : StatsModifyingModuleUIListElement<WeaponModule> {
		protected override BlueprintStats GetModuleStats() {
			return ModuleManager.Instance.GetWeaponModuleConfig(ElementData).Stats;
		}

		protected override void SelectModule() {
			BlueprintsScreen blueprintsScreen = UIScreenManager.Instance.GetScreen<BlueprintsScreen>();
			blueprintsScreen.SetWeaponModule(ElementData);
		}

		protected override ModuleListPanel<WeaponModule> GetModuleListPanel() {
			return WeaponModuleListPanel.Instance;
		}
	}
}
