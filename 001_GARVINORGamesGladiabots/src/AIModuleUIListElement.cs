/*
 * List entry for an AI module: shows the AI's Name, points back to the AI list panel, and does
 * nothing when selected.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class AIModuleUIListElement : ModuleUIListElement<AI> {
		protected override void SelectModule() { }

		protected override string GetModuleName() {
			return ElementData.Name;
		}

		protected override ModuleListPanel<AI> GetModuleListPanel() {
			return AIModuleListPanel.Instance;
		}
	}
}
