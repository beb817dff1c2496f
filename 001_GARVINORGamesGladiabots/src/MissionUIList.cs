using System.Collections.Generic;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	/**
	 * List that contains Missions.
	 */
	public class MissionUIList : UIList<Mission> {}
}
