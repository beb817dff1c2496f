/*
 * Stores a named set of chosen modules, one per kind, serialized through its JSON properties.
 * CopyData copies the base stored data, then all four module choices. GetStats starts from an
 * all-zero stats value and adds the configured stats of the locomotion, weapon and armor modules.
 */
using GARVINOR.Plugins.DataStorage;
using Newtonsoft.Json;

namespace GARVINOR.Games.Gladiabots
{
	[System.Serializable]
	public class Blueprint : StorableObject
	{
		[JsonProperty]
		public LocomotionModule locomotionModule;
		[JsonProperty]
		public WeaponModule weaponModule;
		[JsonProperty]
		public ArmorModule armorModule;
		[JsonProperty]
		public CapacityModule capacityModule;

        public Blueprint()
        {
        }

        public Blueprint(string name):
            base(name)
        {
        }

        public override void CopyData(StorableObject originalObject)
        {
            base.CopyData(originalObject);
            Blueprint originalBlueprint = (Blueprint)originalObject;
            this.locomotionModule = originalBlueprint.locomotionModule;
            this.weaponModule = originalBlueprint.weaponModule;
            this.armorModule = originalBlueprint.armorModule;
            this.capacityModule = originalBlueprint.capacityModule;
        }

        /// <summary>
        /// Each lookup goes through ModuleManager.Instance, so that manager must exist and hold a
        /// config for each chosen module. The capacity module adds nothing to the total here.
        /// </summary>
        public BlueprintStats GetStats()
        {
            BlueprintStats stats = new BlueprintStats();
            stats += ModuleManager.Instance.GetLocomotionModuleConfig(this.locomotionModule).Stats;
            stats += ModuleManager.Instance.GetWeaponModuleConfig(this.weaponModule).Stats;
            stats += ModuleManager.Instance.GetArmorModuleConfig(this.armorModule).Stats;
            return stats;
        }
	}
}
