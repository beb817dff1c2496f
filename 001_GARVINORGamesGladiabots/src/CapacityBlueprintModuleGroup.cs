/*
 * Module group offering every CapacityModule enum value, with all lookups and naming done by the
 * enum-based base group.
 */
using UnityEngine;
using GARVINOR.Plugins.Enum;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class CapacityBlueprintModuleGroup : EnumBasedBlueprintModuleGroup<CapacityModule> {

		public CapacityBlueprintModuleGroup(BlueprintModuleGroupComponent component, OnModuleChangedCallBack onModuleChangedCB) : base(component, onModuleChangedCB) { }
	}
}
