/*
 * List row for a mission: shows its name, and for unlocked missions its victory condition and an
 * enabled button that starts the mission on the game screen.
 */
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	public class MissionUIListElement : UIListElement<Mission> {

		[SerializeField] private Text missionNameLabel;
		[SerializeField] private Text gameTypeLabel;
		[SerializeField] private Button button;
		public Button Button { get { return button; } }

		public override void SetData(Mission mission) {
			base.SetData(mission);
			

			// Display
			missionNameLabel.text = ElementData.Name;

			bool unlocked = mission.IsUnlocked();
			// A locked mission leaves the type label untouched, so it keeps any earlier text.
			if(unlocked)
				gameTypeLabel.text = string.Format("[{0}]", ElementData.VictoryCondition);
			button.interactable = unlocked;
		}

		public void OnClick() {
			GameScreen gameScreen = UIScreenManager.Instance.GetScreen<GameScreen>();
			gameScreen.PlayMission(ElementData, true, true, false);
		}
	}
}
