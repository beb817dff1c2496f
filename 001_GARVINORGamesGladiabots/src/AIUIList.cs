using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GARVINOR.Plugins.UI;

namespace GARVINOR.Games.Gladiabots {
	/**
	 * List that contains AI.
	 */
	public class AIUIList : ToggleList<AI> {
	}
}
