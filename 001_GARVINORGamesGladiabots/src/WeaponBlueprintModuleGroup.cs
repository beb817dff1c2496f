/*
 * Module group offering every WeaponModule enum value, with all lookups and naming done by the
 * enum-based base group.
 */
using UnityEngine;
using GARVINOR.Plugins.Enum;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class WeaponBlueprintModuleGroup : EnumBasedBlueprintModuleGroup<WeaponModule> {
		public WeaponBlueprintModuleGroup(BlueprintModuleGroupComponent component, OnModuleChangedCallBack onModuleChangedCB) : base(component, onModuleChangedCB) { }
	}
}
