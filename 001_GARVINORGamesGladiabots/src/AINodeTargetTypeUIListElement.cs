/*
 * Toggle list entry for one AI node target type: labels itself with the enum name, shows the
 * game's sprite for the type, and passes clicks to the node editor panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	/// Elements inside AINodeTargetTypeUIList
	public class AINodeTargetTypeUIListElement : ToggleListElement<AINodeTargetType> {

		// Inspector fields
		[SerializeField] private Text label;
		[SerializeField] private Image icon;

		public override void SetData(AINodeTargetType type) {
			base.SetData(type);

			// Set the ui elements according the the target type
			label.text = type.ToString();

			Sprite sprite = GladiabotsGame.Instance.GetTargetTypeSprite(type);
			if(sprite != null)
				icon.sprite = sprite;
			// With no sprite the icon is disabled, so an old sprite is never shown.
			icon.enabled = sprite != null;
		}

		protected override void OnToggleClicked() {
			base.OnToggleClicked();
			AINodeEditorPanel.Instance.OnTargetTypeValueSelected(ElementData);
		}
	}
}
