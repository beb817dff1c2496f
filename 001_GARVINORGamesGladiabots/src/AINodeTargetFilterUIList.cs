/*
 * Toggle list of target filters; all its behaviour comes from ToggleList.
 */
using GARVINOR.Plugins.UI;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots {

	public class AINodeTargetFilterUIList : ToggleList<AINodeTargetFilter> {
		
	}
	
}
