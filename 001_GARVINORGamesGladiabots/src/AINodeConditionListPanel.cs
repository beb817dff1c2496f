/*
 * Panel subclass with only a constructor, so all its behaviour comes from UIPanel.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.UI;

	using UnityEngine.UI;
	using UnityEngine;

	public class AINodeConditionListPanel : UIPanel
	{
		public AINodeConditionListPanel() : base()
		{
		}
	}
}
