/*
 * Toggle list bound to AINodeCondition values; it adds nothing to its generic base.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.UI;

	using UnityEngine.UI;
	using UnityEngine;

	public class AINodeConditionUIList : ToggleList<AINodeCondition>
	{
		public AINodeConditionUIList() : base()
		{
		}
	}
}
