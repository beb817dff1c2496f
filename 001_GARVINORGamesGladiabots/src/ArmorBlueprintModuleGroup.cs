/*
 * Module group whose choices are every value of the ArmorModule enum; all behaviour comes from the
 * enum-based base group.
 */
using UnityEngine;
using GARVINOR.Plugins.Enum;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class ArmorBlueprintModuleGroup : EnumBasedBlueprintModuleGroup<ArmorModule> {
		public ArmorBlueprintModuleGroup(BlueprintModuleGroupComponent component, OnModuleChangedCallBack onModuleChangedCB) : base(component, onModuleChangedCB) { }
	}
}
