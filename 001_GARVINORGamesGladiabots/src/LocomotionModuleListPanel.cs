/*
 * Module list panel for locomotion modules, reachable through a static Instance that each
 * constructed panel overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class LocomotionModuleListPanel : ModuleListPanel<LocomotionModule> {
		public static LocomotionModuleListPanel Instance { get; private set; }
		public LocomotionModuleListPanel() { Instance = this; }

	}
}
