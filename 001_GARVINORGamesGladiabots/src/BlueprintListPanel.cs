/*
 * Panel listing the game's blueprints, rebuilt from the game each time it is about to show.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
	public class BlueprintListPanel : UIPanel
	{
		public static BlueprintListPanel Instance { get; private set; }
		public BlueprintListPanel() { Instance = this; }

		[SerializeField] private BlueprintUIList blueprintList;
		public BlueprintUIList BlueprintList { get { return blueprintList; } }

	    protected override void PreShow()
	    {
	        base.PreShow();
	        UpdateList();
	    }

	    public void UpdateList()
	    {
	        // The selected index is saved before SetData rebuilds the rows and reapplied after, so
	        // the selection keeps its position rather than following a particular blueprint.
	        int index = blueprintList.GetSelectedElementIndex();
            List<Blueprint> blueprints = GladiabotsGame.Instance.GetBlueprints();
		    blueprintList.SetData(blueprints);
		    blueprintList.SelectElementByIndex(index);
	    }	    
	}
}
