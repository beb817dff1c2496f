/*
 * Drives one blueprint module slot: a label showing the current module, previous and next buttons,
 * and a button opening a list panel of every choice. Subclasses fill availableModules and
 * availableModuleNames and convert between modules and names; this class tracks the current module
 * as an index into availableModules. Previous and next step that index, refresh the label and
 * button states and report the new module through the callback, while SetModule moves the index
 * without reporting.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GARVINOR.Plugins.UI;
using GARVINOR.Plugins.Enum;

namespace GARVINOR.Games.Gladiabots {
	public abstract class BlueprintModuleGroup<T_MODULE> {

		public delegate void OnModuleChangedCallBack(T_MODULE module);

		// Members
		private BlueprintModuleGroupComponent groupCpnt;
		protected T_MODULE[] availableModules;
		private int currentModuleIndex;
		private OnModuleChangedCallBack onModuleChangedCB;
		public string[] availableModuleNames { get; protected set; }
		private ModuleListPanel<T_MODULE> moduleListPanel;

		protected abstract void GatherAvailableModules();
		protected abstract T_MODULE GetModuleFromName(string moduleName);
		protected abstract string GetModuleName(T_MODULE module);

		public BlueprintModuleGroup(BlueprintModuleGroupComponent groupCpnt, OnModuleChangedCallBack onModuleChangedCB) {
			// This virtual call runs from the base constructor, before any subclass constructor
			// body, so overrides cannot depend on fields a subclass constructor sets.
			GatherAvailableModules();

			// Get component
			this.groupCpnt = groupCpnt;
			this.groupCpnt.OnModuleButtonClickEvt += OnModuleButtonClick;
			this.groupCpnt.OnPreviousModuleButtonClickEvt += OnPreviousModuleButtonClick;
			this.groupCpnt.OnNextModuleButtonClickEvt += OnNextModuleButtonClick;
			moduleListPanel = this.groupCpnt.ModuleListPanelGO.GetComponent<ModuleListPanel<T_MODULE>>();
			this.onModuleChangedCB = onModuleChangedCB;
		}

		public void SetModule(T_MODULE module) {
			// A module not found in availableModules leaves currentModuleIndex where it was, so
			// the label keeps showing the old module.
			for(int i = 0; i < availableModules.Length; i++) {
				if(availableModules[i].Equals(module)) {
					currentModuleIndex = i;
					break;
				}
			}

			UpdateModuleFromIndex(false);
		}

		private void SelectModule(String moduleName) {
			T_MODULE module = GetModuleFromName(moduleName);
			SetModule(module);
		}

		private void OnModuleButtonClick() {
			moduleListPanel.ShowFor(availableModules, groupCpnt.ListElementPfb, currentModuleIndex);
		}

		private void OnPreviousModuleButtonClick() {
			if(currentModuleIndex > 0) {
				currentModuleIndex--;
				UpdateModuleFromIndex();
			}
		}

		private void OnNextModuleButtonClick() {
			// With one module, both bounds checks fail and stepping does nothing.
			if(currentModuleIndex < availableModules.Length - 1) {
				currentModuleIndex++;
				UpdateModuleFromIndex();
			}
		}

		private T_MODULE GetCurrentModule() {
			return availableModules[currentModuleIndex];
		}

		private void UpdateModuleFromIndex(bool triggerOnModuleChangedCB = true) {
			T_MODULE module = GetCurrentModule();

			// Update UI
			groupCpnt.NameLabel.text = GetModuleName(module);

			// Call delegate only if ordered to
			// Used so it's called only when the user changes a module, not when a module is set for stuff like initialization
			if(triggerOnModuleChangedCB)
				onModuleChangedCB.Invoke(module);

			// Disable or enable buttons
			groupCpnt.PreviousButton.interactable = currentModuleIndex > 0;
			groupCpnt.NextButton.interactable = currentModuleIndex < availableModules.Length - 1;
		}
	}
}
