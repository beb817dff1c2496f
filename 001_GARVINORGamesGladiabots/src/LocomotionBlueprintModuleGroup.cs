/*
 * Module group offering every LocomotionModule enum value, with all lookups and naming done by the
 * enum-based base group.
 */
using UnityEngine;
using GARVINOR.Plugins.Enum;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class LocomotionBlueprintModuleGroup : EnumBasedBlueprintModuleGroup<LocomotionModule> {

		public LocomotionBlueprintModuleGroup(BlueprintModuleGroupComponent component, OnModuleChangedCallBack onModuleChangedCB) : base(component, onModuleChangedCB) { }
	}
}
