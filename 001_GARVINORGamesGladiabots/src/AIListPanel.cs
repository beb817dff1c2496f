/*
 * Holds the AI list widget and refills it from the game's stored AIs on request, optionally
 * putting the selection back where it was.
 */
namespace GARVINOR.Games.Gladiabots
{
	using GARVINOR.Plugins.UI;
	
	using UnityEngine;
	
	public class AIListPanel : UIPanel
	{
		[SerializeField]
		private AIUIList	aiList;
		public AIUIList		AIList
		{
			get { return this.aiList; }
		}

		public AIListPanel() : base()
		{
		}

		public void UpdateList(bool keepSelection = true)
		{
			// Read the index before SetData replaces the data, because the selection is then
			// restored by position, not by the same AI.
			var selectedElementIndex = this.aiList.GetSelectedElementIndex();

			this.aiList.SetData(GladiabotsGame.Instance.GetAIs());

			if (keepSelection)
			{
				this.aiList.SelectElementByIndex(selectedElementIndex);
			}
		}
	}
}
