/*
 * Module group whose choices are all values of an enum, with names from ToString and parsed back
 * through ToEnum.
 */
using UnityEngine;
using GARVINOR.Plugins.Enum;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class EnumBasedBlueprintModuleGroup<ENUM_T> : BlueprintModuleGroup<ENUM_T> {

		public EnumBasedBlueprintModuleGroup(BlueprintModuleGroupComponent component, OnModuleChangedCallBack onModuleChangedCB) : base(component, onModuleChangedCB) { }

		protected override void GatherAvailableModules() {
			// Values and names come from separate EnumTools calls and are expected to line up
			// index by index.
			availableModules = EnumTools.GetEnumValues<ENUM_T>();
			availableModuleNames = EnumTools.GetEnumNames<ENUM_T>();
		}

		protected override ENUM_T GetModuleFromName(string moduleName) {
			return EnumExtensions.ToEnum<ENUM_T>(moduleName);
		}

		protected override string GetModuleName(ENUM_T module) {
			return module.ToString();
		}
	}
}
