/*
 * Module list panel for armor modules, reachable through a static Instance that each constructed
 * panel overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class ArmorModuleListPanel : ModuleListPanel<ArmorModule> {
		public static ArmorModuleListPanel Instance { get; private set; }
		public ArmorModuleListPanel() { Instance = this; }

	}
}
