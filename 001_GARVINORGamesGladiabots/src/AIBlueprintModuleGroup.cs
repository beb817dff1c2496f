/*
 * Offers the game's AI objects as a blueprint module group's choices, labelled by Name, and turns
 * a name back into an AI through the game's lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class AIBlueprintModuleGroup : BlueprintModuleGroup<AI> {

		public AIBlueprintModuleGroup(BlueprintModuleGroupComponent component, OnModuleChangedCallBack onModuleChangedCB) : base(component, onModuleChangedCB) { }

		protected override void GatherAvailableModules() {
			List<AI> ais = GladiabotsGame.Instance.GetAIs();
			// Both arrays take the AI count and are filled in one pass, so index i names module i.
			availableModules = new AI[ais.Count];
			availableModuleNames = new string[ais.Count];

			for(int i = 0; i < ais.Count; i++) {
				availableModules[i] = ais[i];
				availableModuleNames[i] = ais[i].Name;
			}
		}

		protected override AI GetModuleFromName(string aiName) {
			return GladiabotsGame.Instance.GetAI(aiName);
		}

		protected override string GetModuleName(AI ai) {
			return ai.Name;
		}
	}
}
