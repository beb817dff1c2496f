using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	/// Elements inside the GameScreenAIUIList
	public class GameScreenAIUIListElement : ToggleListElement<AI> {

		// Inspector fields
		[SerializeField] private Text nameLabel;

		public override void SetData(AI ai) {
			base.SetData(ai);

			// Set the ui elements according to the AI
			nameLabel.text = ElementData.Name;
		}

		protected override void OnToggleClicked() {
			base.OnToggleClicked();

			GladiabotsGame.Instance.SetSelectedBotAI(ElementData);
		}
	}
}
