/*
 * Game screen panel listing the game's AIs; Init refills the list from the game, selects the given
 * AI among the new rows and shows the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class GameScreenAIListPanel : UIPanel {

		// Inspector fields
		[SerializeField] private GameScreenAIUIList aiList;

		public GameScreenAIUIList AIList { get { return aiList; } }

		public void Init(AI selectedAI) {
			UpdateList();

			aiList.SelectElement(selectedAI);
			Show();
		}

		public void UpdateList() {
			List<AI> ais = GladiabotsGame.Instance.GetAIs();
			aiList.SetData(ais);
		}
	}
}
