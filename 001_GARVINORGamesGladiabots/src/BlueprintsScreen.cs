/*
 * Edits robot blueprints. LoadBlueprint sets the current blueprint, and each module setter, called
 * back by a module group, writes one module into it, redraws the screen and saves all blueprints.
 * UpdateDisplay refreshes the name, the module selectors and the stat bars, then rebuilds the 3D
 * preview. The locomotion model is built first because the weapon and capacity models mount on
 * slots inside it and its armor pieces are toggled there. The previous and next buttons step
 * through the stored blueprint list without wrapping.
 */
using UnityEngine;
using GARVINOR.Plugins.UI;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    public class BlueprintsScreen : GladiabotsUIScreen
    {
        [SerializeField] private Text nameLabel;
        [SerializeField] private BlueprintModuleGroupComponent weaponModuleGroupCpnt;
        [SerializeField] private BlueprintModuleGroupComponent locomotionModuleGroupCpnt;
        [SerializeField] private BlueprintModuleGroupComponent capacityModuleGroupCpnt;
        [SerializeField] private BlueprintModuleGroupComponent armorModuleGroupCpnt;
        [SerializeField] private BlueprintModuleGroupComponent aiModuleGroupCpnt;
        [SerializeField] private StatBar mobilityStatBar;
        [SerializeField] private StatBar armorStatBar;
        [SerializeField] private StatBar damagesStatBar;
        [SerializeField] private StatBar rateOfFireStatBar;
        [SerializeField] private StatBar precisionStatBar;
        [SerializeField] private Transform botContainerTfm;

        /// <summary>
        /// These module groups wrap the serialized components and call the setters below when the
        /// player picks a module.
        /// </summary>
        WeaponBlueprintModuleGroup weaponModuleGroup;
        LocomotionBlueprintModuleGroup locomotionModuleGroup;
        CapacityBlueprintModuleGroup capacityModuleGroup;
        ArmorBlueprintModuleGroup armorModuleGroup;
        AIBlueprintModuleGroup aiModuleGroup;

        /// <summary>
        /// Stays null until LoadBlueprint runs; UpdateDisplay and the module setters need it set.
        /// </summary>
        Blueprint currentBlueprint = null;



        /*
        * MonoBehaviour methods
        */
        protected override void Start()
        {
            base.Start();

            // The groups are built in Start, so module callbacks can reach the setters only after
            // that.
            armorModuleGroup = new ArmorBlueprintModuleGroup(armorModuleGroupCpnt, SetArmorModule);
            locomotionModuleGroup = new LocomotionBlueprintModuleGroup(locomotionModuleGroupCpnt, SetLocomotionModule);
            weaponModuleGroup = new WeaponBlueprintModuleGroup(weaponModuleGroupCpnt, SetWeaponModule);
            capacityModuleGroup = new CapacityBlueprintModuleGroup(capacityModuleGroupCpnt, SetCapacityModule);
        }

        protected override void PreShow()
        {
            base.PreShow();

            // The blueprint list panel is refreshed and shown each time this screen opens.
            BlueprintListPanel.Instance.UpdateList();
            BlueprintListPanel.Instance.Show();
        }



        /*
        * Public methods
        */
        public void LoadBlueprint(Blueprint blueprint)
        {
            currentBlueprint = blueprint;

            UpdateDisplay();
        }



        public void SetArmorModule(ArmorModule armorModule)
        {
            currentBlueprint.armorModule = armorModule;
            // Every module change redraws the screen and saves straight away.
            OnBlueprintUpdate();
        }
        public void SetLocomotionModule(LocomotionModule locomotionModule)
        {
            currentBlueprint.locomotionModule = locomotionModule;
            OnBlueprintUpdate();
        }
        public void SetWeaponModule(WeaponModule weaponModule)
        {
            currentBlueprint.weaponModule = weaponModule;
            OnBlueprintUpdate();
        }
        public void SetCapacityModule(CapacityModule capacityModule)
        {
            currentBlueprint.capacityModule = capacityModule;
            OnBlueprintUpdate();
        }



        /*
        * Private methods
        */
        private void UpdateDisplay()
        {
            nameLabel.text = currentBlueprint.Name;
            armorModuleGroup.SetModule(currentBlueprint.armorModule);
            locomotionModuleGroup.SetModule(currentBlueprint.locomotionModule);
            weaponModuleGroup.SetModule(currentBlueprint.weaponModule);
            capacityModuleGroup.SetModule(currentBlueprint.capacityModule);

            BlueprintStats stats = currentBlueprint.GetStats();
            mobilityStatBar.SetValue(stats.Mobility);
            armorStatBar.SetValue(stats.Armor);
            damagesStatBar.SetValue(stats.Damages);
            rateOfFireStatBar.SetValue(stats.RateOfFire);
            precisionStatBar.SetValue(stats.Precision);

            string moduleName;
            GameObject modulePfb;

            // Each model is named after its module, so SetModule can tell when the current model
            // already matches.
            moduleName = currentBlueprint.locomotionModule.ToString();
            modulePfb = ModuleManager.Instance.GetLocomotionModuleConfig(currentBlueprint.locomotionModule).ModelPfb;
            Transform locomotionTfm = SetModule(moduleName, modulePfb, botContainerTfm);

            moduleName = currentBlueprint.weaponModule.ToString();
            modulePfb = ModuleManager.Instance.GetWeaponModuleConfig(currentBlueprint.weaponModule).ModelPfb;
            // The weapon and capacity slots are looked up inside the locomotion model, so they
            // change whenever it is replaced.
            WeaponSlot weaponSlot = locomotionTfm.GetComponentInChildren<WeaponSlot>();
            SetModule(moduleName, modulePfb, weaponSlot.transform);

            moduleName = currentBlueprint.capacityModule.ToString();
            modulePfb = ModuleManager.Instance.GetCapacityModuleConfig(currentBlueprint.capacityModule).ModelPfb;
            CapacitySlot capacitySlot = locomotionTfm.GetComponentInChildren<CapacitySlot>();
            SetModule(moduleName, modulePfb, capacitySlot.transform);

            // Inactive armor elements are included so a hidden one can be turned back on; only the
            // elements matching the blueprint's armor module stay active.
            ArmorElement[] armorElements = locomotionTfm.GetComponentsInChildren<ArmorElement>(true);
            for (int i = 0; i < armorElements.Length; i++)
            {
                ArmorElement armorElement = armorElements[i];
                armorElement.gameObject.SetActive(armorElement.ArmorModule == currentBlueprint.armorModule);
            }
        }

        private Transform SetModule(string moduleName, GameObject modulePfb, Transform parentTfm)
        {
            // A single child with the wanted name is kept; for example, changing only the weapon
            // leaves the locomotion model and its children in place.
            if (parentTfm.childCount == 1 && parentTfm.GetChild(0).name == moduleName)
            {
                return parentTfm.GetChild(0);
            }


            for (int i = 0; i < parentTfm.childCount; i++)
            {
                Transform child = parentTfm.GetChild(i);
                // Otherwise every existing child is destroyed before the new model is created.
                GameObject.Destroy(child.gameObject);
            }


            // The model is created at the parent's position and rotation, then parented, so it
            // sits at the slot.
            GameObject moduleGO = (GameObject)Object.Instantiate(modulePfb, parentTfm.position, parentTfm.rotation);
            moduleGO.name = moduleName;

            Transform moduleTfm = moduleGO.transform;
            moduleTfm.parent = parentTfm;

            return moduleTfm;
        }



        public void OnAddBlueprintButtonClick()
        {
            List<Blueprint> blueprints = GladiabotsGame.Instance.GetBlueprints();
            List<string> excludedBlueprintNames = new List<string>();
            for (int i = 0; i < blueprints.Count; i++)
            {
                excludedBlueprintNames.Add(blueprints[i].Name);
            }

            TextInputPanel.Instance.ShowFor("ENTER BLUEPRINT NAME", "<Blueprint name>", string.Empty, 3, 30, excludedBlueprintNames, "Name already used!", (string blueprintName) =>
            {
                // The new blueprint is stored and listed but not loaded into the editor.
                Blueprint blueprint = new Blueprint(blueprintName);
                PlayerBlueprintStorageManager.Instance.AddObject(blueprint);
                BlueprintListPanel.Instance.UpdateList();
            });
        }
        public void OnNextBlueprintButtonClick()
        {
            ChangeCurrentBlueprintIndex(1);
        }
        public void OnPreviousBlueprintButtonClick()
        {
            ChangeCurrentBlueprintIndex(-1);
        }
        private void ChangeCurrentBlueprintIndex(int delta)
        {
            // There is nothing to step from until a blueprint is loaded.
            if (currentBlueprint == null)
            {
                return;
            }

            List<Blueprint> blueprints = GladiabotsGame.Instance.GetBlueprints();
            int currentBlueprintIndex = blueprints.IndexOf(currentBlueprint);
            int newBlueprintIndex = currentBlueprintIndex + delta;
            // Out-of-range steps are ignored: at index 0, a delta of -1 gives -1 and nothing
            // loads. A blueprint that is not found gives index -1, so next loads index 0.
            if (newBlueprintIndex >= 0 && newBlueprintIndex < blueprints.Count)
            {
                LoadBlueprint(blueprints[newBlueprintIndex]);
            }
        }
        private void OnBlueprintUpdate()
        {
            UpdateDisplay();
            GladiabotsGame.Instance.SaveBlueprints();
        }
    }
}
