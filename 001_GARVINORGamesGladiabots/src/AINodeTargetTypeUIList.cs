/*
 * Toggle list of target types with no members beyond ToggleList.
 */
using GARVINOR.Plugins.Collection;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots {
	public class AINodeTargetTypeUIList : ToggleList<AINodeTargetType> {

	}
	
}
