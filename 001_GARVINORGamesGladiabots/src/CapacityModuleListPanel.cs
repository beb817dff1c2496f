/*
 * Module list panel for capacity modules, reachable through a static Instance that each
 * constructed panel overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class CapacityModuleListPanel : ModuleListPanel<CapacityModule> {
		public static CapacityModuleListPanel Instance { get; private set; }
		public CapacityModuleListPanel() { Instance = this; }

	}
}
