/*
 * List row that shows one AINodeCondition as a text label plus an optional icon. When the row's
 * toggle is clicked, it reports that condition to the node editor panel singleton as the chosen
 * condition value.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.UI;

	using UnityEngine;
	using UnityEngine.UI;

	public class AINodeConditionUIListElement : ToggleListElement<AINodeCondition>
	{
		[SerializeField]
		private	Text	label;
		[SerializeField]
		private	Image	icon;

		public AINodeConditionUIListElement() : base()
		{
		}

		public override void SetData(AINodeCondition condition)
		{
			base.SetData(condition);

			this.label.text = condition.ToString();

			var sprite = GladiabotsGame.Instance.GetConditionSprite(condition);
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

			AINodeEditorPanel.Instance.OnConditionValueSelected(this.ElementData);
		}
	}
}
