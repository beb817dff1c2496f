/*
 * Describes module configuration data. BlueprintStats holds five integer stats and adds two values
 * field by field. ModuleConfig pairs a module value with its stats, and ModuleWithModelConfig adds
 * a model prefab. Each module kind has a non-generic subclass; armor has no model.
 */
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
	[System.Serializable]
	public struct BlueprintStats
	{
		public int Armor;
		public int Mobility;
		public int Damages;
		public int RateOfFire;
		public int Precision;

		/// <summary>
		/// Each field is summed on its own, for example Armor 2 + 3 gives 5. A default value is all
		/// zeros, which makes it the starting point for a sum.
		/// </summary>
		public static BlueprintStats operator+ (BlueprintStats a, BlueprintStats b) 
		{
			BlueprintStats newStats = new BlueprintStats();
			newStats.Armor = a.Armor + b.Armor;
			newStats.Mobility = a.Mobility + b.Mobility;
			newStats.Damages = a.Damages + b.Damages;
			newStats.RateOfFire = a.RateOfFire + b.RateOfFire;
			newStats.Precision = a.Precision + b.Precision;
			return newStats;
		}
	}

	[System.Serializable]
	public class ModuleConfig<T> 
	{
		public T Module;
		public BlueprintStats Stats;
	}

	[System.Serializable]
	public class ModuleWithModelConfig<T> : ModuleConfig<T>
	{
		public GameObject ModelPfb;
	}

	[System.Serializable]
	public class LocomotionModuleConfig : ModuleWithModelConfig<LocomotionModule> {}

	[System.Serializable]
	public class ArmorModuleConfig : ModuleConfig<ArmorModule> {}

	[System.Serializable]
	public class WeaponModuleConfig : ModuleWithModelConfig<WeaponModule> {}

	[System.Serializable]
	public class CapacityModuleConfig : ModuleWithModelConfig<CapacityModule> {}
}
