/*
 * Toggle list bound to AINodeAction values; it adds nothing to its generic base.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.UI;
	
	public class AINodeActionUIList : ToggleList<AINodeAction>
	{
		public AINodeActionUIList() : base()
		{
		}
	}
}
