/*
 * Generic toggle list of modules, adding nothing to ToggleList.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Enum;

namespace GARVINOR.Games.Gladiabots {
	public class ModuleUIList<T_MODULE> : ToggleList<T_MODULE> {
		
	}
}
