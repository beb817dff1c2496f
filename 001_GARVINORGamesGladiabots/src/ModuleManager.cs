/*
 * Holds the inspector-assigned config arrays for each module kind and answers lookups by module.
 * On the first lookup for a kind, that kind's array is indexed into a dictionary, and later
 * lookups use the dictionary. The last constructed instance is published as Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
	public class ModuleManager : MonoBehaviour 
	{
		#region SERIALIZABLE FIELDS

		[SerializeField]
		private LocomotionModuleConfig[] locomotionModuleConfigs; 
		[SerializeField]
		private ArmorModuleConfig[] armorModuleConfigs; 
		[SerializeField]
		private WeaponModuleConfig[] weaponModuleConfigs; 
		[SerializeField]
		private CapacityModuleConfig[] capacityModuleConfigs; 

		#endregion

		#region ACCESSORS

		public static ModuleManager Instance{ get; private set; }

		#endregion

		#region INIT

		public ModuleManager()
		{
			ModuleManager.Instance=this;
		}
		#endregion

		#region METHODS

		/// <summary>
		/// Builds the index only when the field is still null, so changes to an array after the
		/// first lookup are not seen. The ref parameter lets this store the new dictionary in the
		/// caller's field. Two configs with the same Module make Dictionary.Add throw.
		/// </summary>
		private void AssertModuleConfigIndexation<T_MODULE>(ModuleConfig<T_MODULE>[] moduleConfigs, ref Dictionary<T_MODULE, ModuleConfig<T_MODULE>> indexedModuleConfigs)
		{
			if (indexedModuleConfigs == null)
			{
				indexedModuleConfigs = new Dictionary<T_MODULE, ModuleConfig<T_MODULE>>();
				for(int i=0;i<moduleConfigs.Length;i++)
				{
					ModuleConfig<T_MODULE> moduleConfig = moduleConfigs[i];
					indexedModuleConfigs.Add(moduleConfig.Module, moduleConfig);
				}
			}
		}

		/// <summary>
		/// The cast back to the concrete type holds because every value in this dictionary comes
		/// from the typed array. A module with no config makes the indexer throw
		/// KeyNotFoundException.
		/// </summary>
		public LocomotionModuleConfig GetLocomotionModuleConfig(LocomotionModule module)
		{
			AssertModuleConfigIndexation(this.locomotionModuleConfigs, ref this.indexedLocomotionModuleConfigs);
			return (LocomotionModuleConfig)this.indexedLocomotionModuleConfigs[module];
		}

		public ArmorModuleConfig GetArmorModuleConfig(ArmorModule module)
		{
			AssertModuleConfigIndexation(this.armorModuleConfigs, ref this.indexedArmorModuleConfigs);
			return (ArmorModuleConfig)this.indexedArmorModuleConfigs[module];
		}

		public WeaponModuleConfig GetWeaponModuleConfig(WeaponModule module)
		{
			AssertModuleConfigIndexation(this.weaponModuleConfigs, ref this.indexedWeaponModuleConfigs);
			return (WeaponModuleConfig)this.indexedWeaponModuleConfigs[module];
		}

		public CapacityModuleConfig GetCapacityModuleConfig(CapacityModule module)
		{
			AssertModuleConfigIndexation(this.capacityModuleConfigs, ref this.indexedCapacityModuleConfigs);
			return (CapacityModuleConfig)this.indexedCapacityModuleConfigs[module];
		}

		#endregion

		#region FIELDS

		/// <summary>
		/// These stay null until the first lookup of their kind builds them.
		/// </summary>
		private Dictionary<LocomotionModule, ModuleConfig<LocomotionModule>> indexedLocomotionModuleConfigs;
		private Dictionary<ArmorModule, ModuleConfig<ArmorModule>> indexedArmorModuleConfigs;
		private Dictionary<WeaponModule, ModuleConfig<WeaponModule>> indexedWeaponModuleConfigs;
		private Dictionary<CapacityModule, ModuleConfig<CapacityModule>> indexedCapacityModuleConfigs;

		#endregion
	}
}
