/*
 * List row that shows one AINodeAction as a text label plus an optional icon. When the row's
 * toggle is clicked, it reports that action to the node editor panel singleton as the chosen
 * action value.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.UI;

	using UnityEngine;
	using UnityEngine.UI;

	public class AINodeActionUIListElement : ToggleListElement<AINodeAction>
	{
		[SerializeField]
		private	Text	label;
		[SerializeField]
		private	Image	icon;

		public AINodeActionUIListElement() : base()
		{
		}

		public override void SetData(AINodeAction action)
		{
			base.SetData(action);

			this.label.text = action.ToString();

			var sprite = GladiabotsGame.Instance.GetActionSprite(action);
			if (sprite != null)
			{
				this.icon.sprite = sprite;
			}
			// The old sprite is left in place when none is found, so disabling the Image is what
			// keeps an earlier row's icon from showing.
			this.icon.enabled = sprite != null;
		}

		protected override void OnToggleClicked()
		{
			base.OnToggleClicked();

			AINodeEditorPanel.Instance.OnActionValueSelected(this.ElementData);
		}
	}
}
