/*
 * Draws one target selector as a toggle row with a label and an icon that shows only when a sprite
 * exists, and reports clicks to the editor panel singleton.
 */
using GARVINOR.Plugins.Collection;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots {
	public class AINodeTargetSelectorUIListElement : ToggleListElement<AINodeTargetSelector> {

		[SerializeField] Text label;
		[SerializeField] Image icon;

		// --------------------------------------------------------------
		// PUBLIC METHODS
		// --------------------------------------------------------------

		public override void SetData(AINodeTargetSelector selector) {	
			base.SetData(selector);
			label.text = selector.ToString();
			Sprite iconSprite = GladiabotsGame.Instance.GetTargetSelectorSprite(selector);
			if (iconSprite != null) {
				icon.sprite = iconSprite;
			}
			icon.enabled = iconSprite != null;
		}

		// --------------------------------------------------------------
		// UI CALLBACKS
		// --------------------------------------------------------------

		protected override void OnToggleClicked() {
			base.OnToggleClicked();
			// Runs after the base toggle handling; the editor then hides this list, stores the
			// selector, validates and redraws.
			AINodeEditorPanel.Instance.OnTargetSelectorValueSelected(ElementData);
		}

	}
	
}
