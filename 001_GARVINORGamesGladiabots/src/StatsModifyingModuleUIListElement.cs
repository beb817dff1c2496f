/*
 * Module list entry that also shows five stat modifiers, each as signed text colored by its sign.
 * Subclasses supply the stats through GetModuleStats, which SetData calls after the base has
 * stored the module; the display name is the module's ToString.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public abstract class StatsModifyingModuleUIListElement<T_DATA> : ModuleUIListElement<T_DATA> {

		private const string NEUTRAL_TEXT = "-";

		// Inspector fields
		[SerializeField] protected Text mobilityModLabel;
		[SerializeField] protected Text armorModLabel;
		[SerializeField] protected Text damagesModLabel;
		[SerializeField] protected Text rateOfFireModLabel;
		[SerializeField] protected Text precisionModLabel;
		[SerializeField] protected Color bonusColor;
		[SerializeField] protected Color malusColor;
		[SerializeField] protected Color neutralColor;

		protected abstract BlueprintStats GetModuleStats();

		public override void SetData(T_DATA module) {
			base.SetData(module);

			BlueprintStats stats = GetModuleStats();
			mobilityModLabel.text = GetStatValueStr(stats.Mobility);
			mobilityModLabel.color = GetStatValueColor(stats.Mobility);

			armorModLabel.text = GetStatValueStr(stats.Armor);
			armorModLabel.color = GetStatValueColor(stats.Armor);

			damagesModLabel.text = GetStatValueStr(stats.Damages);
			damagesModLabel.color = GetStatValueColor(stats.Damages);

			rateOfFireModLabel.text = GetStatValueStr(stats.RateOfFire);
			rateOfFireModLabel.color = GetStatValueColor(stats.RateOfFire);

			precisionModLabel.text = GetStatValueStr(stats.Precision);
			precisionModLabel.color = GetStatValueColor(stats.Precision);
		}

		/// <summary>
		/// Positive values get a plus sign, so 2 shows "+2"; negatives keep their own minus, so -1
		/// shows "-1"; zero shows the neutral dash.
		/// </summary>
		private string GetStatValueStr(int valueInt) {
			if(valueInt > 0) {
				return "+" + valueInt.ToString();
			} else if(valueInt < 0) {
				return valueInt.ToString();
			} else {
				return NEUTRAL_TEXT;
			}
		}

		/// <summary>
		/// Splits on sign exactly as GetStatValueStr does, so each label's text and color agree.
		/// </summary>
		private Color GetStatValueColor(int valueInt) {
			if(valueInt > 0) {
				return bonusColor;
			} else if(valueInt < 0) {
				return malusColor;
			} else {
				return neutralColor;
			}
		}

		protected override string GetModuleName() {
			return ElementData.ToString();
		}
	}
}
