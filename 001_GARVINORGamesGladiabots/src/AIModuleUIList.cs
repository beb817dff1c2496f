/*
 * Toggle list of AI module entries, adding nothing to the generic module list.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class AIModuleUIList : ModuleUIList<AI> { }
}
