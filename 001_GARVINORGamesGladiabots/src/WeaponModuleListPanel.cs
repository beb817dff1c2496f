/*
 * Module list panel for weapon modules, reachable through a static Instance that each constructed
 * panel overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class WeaponModuleListPanel : ModuleListPanel<WeaponModule> {
		public static WeaponModuleListPanel Instance { get; private set; }
		public WeaponModuleListPanel() { Instance = this; }

	}
}
