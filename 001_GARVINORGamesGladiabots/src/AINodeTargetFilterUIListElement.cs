/*
 * Draws one target filter as a toggle row with its label and an icon that is hidden when no sprite
 * exists. The filter's category config sets the grouping and look. Categories that allow several
 * filters show a checkbox and leave the toggle ungrouped. The rest show a radio button and call
 * SetFirstParentGroup on the toggle.
 */
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots {

	public class AINodeTargetFilterUIListElement : ToggleListElement<AINodeTargetFilter> {
		
		[SerializeField] Text label;
		[SerializeField] Image icon;
		[SerializeField] RectTransform checkbox;
		[SerializeField] RectTransform radioButton;

		// --------------------------------------------------------------
		// PUBLIC METHODS
		// --------------------------------------------------------------

		public override void SetData(AINodeTargetFilter filter) {	
			base.SetData(filter);
			label.text = filter.ToString();
			Sprite iconSprite = GladiabotsGame.Instance.GetTargetFilterSprite(filter);
			if (iconSprite != null) {
				icon.sprite = iconSprite;
			}
			icon.enabled = iconSprite != null;
			AINodeTargetFilterCategoryConfig config = GladiabotsGame.Instance.GetTargetFilterCategoryConfig(filter);
			if (config.AllowMultipleFilters) {
				AdvancedToggle.SetGroup(null);
			} else {
				AdvancedToggle.SetFirstParentGroup();
			}
			checkbox.SetVisibility(config.AllowMultipleFilters, false);
			radioButton.SetVisibility(!config.AllowMultipleFilters, false);
		}

	}
	
}
