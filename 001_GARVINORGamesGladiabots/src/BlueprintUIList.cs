/*
 * Toggle list of blueprints, held by the blueprint list panel, with no added behaviour.
 */
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots
{
	public class BlueprintUIList : ToggleList<Blueprint>
	{
        
	}
}
