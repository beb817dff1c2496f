/*
 * Module list panel for AI choices, reachable through a static Instance that each constructed
 * panel overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class AIModuleListPanel : ModuleListPanel<AI> {
		public static AIModuleListPanel Instance { get; private set; }
		public AIModuleListPanel() { Instance = this; }

	}
}
