/*
 * Shows one filter category as a collapsible section that holds its filters as toggles. SetData
 * finds the category's config in the game config and fills the filter list from it. When the
 * config allows only one filter, every toggle joins the shared toggle group so picks exclude each
 * other. Opening and closing resize the section through its LayoutElement.
 */
using System.Collections.Generic;
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots {

	public class AINodeTargetFilterCategoryUIListElement : UIListElement<AINodeTargetFilterCategory> {
		
		[SerializeField] Text label;
		[SerializeField] AINodeTargetFilterUIList filterList;
		LayoutElement layoutElement;
		/// <summary>
		/// Collapsed height; an open section adds heightByFilter per filter row, so an overhead of
		/// 40 with 30 per filter and 3 filters gives 130.
		/// </summary>
		[SerializeField] float heightOverhead;
		[SerializeField] float heightByFilter;
		[SerializeField] ToggleGroup toggleGroup;
		[SerializeField] RectTransform openIcon;
		[SerializeField] RectTransform closeIcon;

		protected override void Awake() {
			base.Awake();
			layoutElement = GetComponent<LayoutElement>();
		}

		// --------------------------------------------------------------
		// PUBLIC METHODS
		// --------------------------------------------------------------

		public override void SetData(AINodeTargetFilterCategory category) {	
			base.SetData(category);
			label.text = category.ToString();
			foreach (AINodeTargetFilterCategoryConfig config in GladiabotsGame.Instance.Config.TargetFilterCategoryConfigs) {
				// Only the first config matching the category is used; with no match, the label is
				// set but the filter list keeps its previous data.
				if (config.Category == category) {
					filterList.SetData(config.Filters);
					for (int i=0; i<filterList.GetElementCount(); i++) {
						AINodeTargetFilterUIListElement filterElement = filterList.GetElement(i) as AINodeTargetFilterUIListElement;
						filterElement.AdvancedToggle.SetGroup(config.AllowMultipleFilters ? null : toggleGroup);
					}
					break;
				}
			}
		}

		public void SelectFilters(List<AINodeTargetFilter> filters) {
			filterList.SelectElements(filters);
			// A category with any checked filter opens, and one with none collapses.
			if (filterList.GetSelectedElements().Count > 0) {
				Open();
			} else {
				Close();
			}
		}
		public List<AINodeTargetFilter> GetSelectedFilters() {
			return filterList.GetSelectedElements();
		}

		// --------------------------------------------------------------
		// UI CALLBACKS
		// --------------------------------------------------------------

		public void OnToggleCollapseButtonClick() {
			Toggle();
		}

		void Toggle() {
			if (filterList.RectTfm.IsShown()) {
				// An open section with checked filters ignores the collapse click, so selected
				// filters stay visible.
				if (GetSelectedFilters().Count == 0) {
					Close();
				}
			} else {
				Open();
			}
		}
		void Open() {
			filterList.RectTfm.Show();
			openIcon.Hide();
			closeIcon.Show();
			layoutElement.preferredHeight = heightOverhead + heightByFilter * filterList.GetElementCount();
		}
		void Close() {
			filterList.RectTfm.Hide();
			openIcon.Show();
			closeIcon.Hide();
			layoutElement.preferredHeight = heightOverhead;
		}

	}
	
}
