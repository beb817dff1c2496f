/*
 * One row of the blueprint list: shows a blueprint's name and five stat bars, loads it into the
 * blueprints screen when clicked, and offers rename, duplicate and delete. Each action opens a
 * modal panel; on confirmation it changes the blueprint and calls BlueprintListPanel.UpdateList so
 * the rows are rebuilt.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
	public class BlueprintUIListElement : ToggleListElement<Blueprint>
	{
		// Inspector fields
		[SerializeField] private Text nameLabel;
		[SerializeField] private StatBar mobilityStatBar;
		[SerializeField] private StatBar armorStatBar;
		[SerializeField] private StatBar damagesStatBar;
		[SerializeField] private StatBar rateOfFireStatBar;
		[SerializeField] private StatBar precisionStatBar;
		
		public override void SetData(Blueprint blueprint)
		{
			base.SetData(blueprint);

			// Set the ui elements according to the blueprint
			nameLabel.text = ElementData.Name;

			// Stats are read once per SetData, so a row shows the values from when the list was
			// last filled.
			BlueprintStats stats = ElementData.GetStats();
			mobilityStatBar.SetValue(stats.Mobility);
			armorStatBar.SetValue(stats.Armor);
			damagesStatBar.SetValue(stats.Damages);
			rateOfFireStatBar.SetValue(stats.RateOfFire);
			precisionStatBar.SetValue(stats.Precision);
		}
		
		protected override void OnToggleClicked()
		{
			base.OnToggleClicked();

		    BlueprintsScreen blueprintsScreen = UIScreenManager.Instance.GetScreen<BlueprintsScreen>();
		    blueprintsScreen.LoadBlueprint(ElementData);
            BlueprintListPanel.Instance.Hide();    
		}

	    public void OnRenameButtonClick()
	    {
            // This blueprint's own name is left out of the used names, so confirming the rename
            // without changing it is not rejected as taken.
            List<Blueprint> blueprints = ElementData.StorageManager.GetObjects_Generic() as List<Blueprint>;
            List<string> usedBPNames = new List<string>();
            for (int i = 0; i < blueprints.Count; i++)
            {
                if (blueprints[i] == ElementData) continue;
                usedBPNames.Add(blueprints[i].Name);
            }
            TextInputPanel.Instance.ShowFor("ENTER BLUEPRINT NAME", "<Blueprint name>", ElementData.Name,
                3, 30, usedBPNames, "Name already used!", (string blueprintName) =>
                {
                    // The name is set before Save so the stored blueprint carries it, then the
                    // list refreshes to show it.
                    ElementData.Name = blueprintName;
                    ElementData.Save();
                    BlueprintListPanel.Instance.UpdateList();
                },
                null, TextInputPanel.SQL_UNSAFE_CHARS);            
        }

        public void OnDuplicateButtonClick()
        {
            List<Blueprint> blueprints = GladiabotsGame.Instance.GetBlueprints();
            List<string> usedBPNames = new List<string>();
            for (int i = 0; i < blueprints.Count; i++)
            {                
                // Here every name counts as used, this blueprint's included, so the copy needs a
                // new name; the suggestion adds " Copy" to the current one.
                usedBPNames.Add(blueprints[i].Name);
            }
            TextInputPanel.Instance.ShowFor("ENTER BLUEPRINT NAME", "<Blueprint name>", ElementData.Name+" Copy",
                3, 30, usedBPNames, "Name already used!", (string blueprintName) =>
                {
                    ElementData.Duplicate(blueprintName);
                    BlueprintListPanel.Instance.UpdateList();
                },
                null, TextInputPanel.SQL_UNSAFE_CHARS);
        }

        public void OnDeleteButtonClick()
        {
            ABQuestionPanel.Instance.Show("DELETE BLUEPRINT", "Are you sure you want to delete this blueprint?",
                "DELETE", "CANCEL", () =>
                {
                    // Deletion happens only in the confirm action; the cancel action is null.
                    ElementData.Delete();
                    BlueprintListPanel.Instance.UpdateList();
                }, null);
        }
	}
}
