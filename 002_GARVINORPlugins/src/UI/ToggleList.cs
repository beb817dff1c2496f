/*
 * Adds selection on top of the pooled list. Each element is cast to ToggleListElement, and its
 * AdvancedToggle state is the only record of what is selected. Reads scan all toggles in list
 * order, and writes set every toggle at once. The single-selection helpers work from the first
 * toggle that is on, while the plural variants support several selected elements. Previous and
 * next moves are built from GetSelectedElementIndex and SelectElementByIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
	public class ToggleList<T_DATA> : UIList<T_DATA>
    {
		/// <summary>
		/// Returns the data of the first toggle that is on, scanning in list order. With nothing
		/// selected it returns default(T_DATA) and logs an error, unless allowNoSelection is true.
		/// </summary>
		public T_DATA GetSelectedElement(bool allowNoSelection = false)
        {
            if (uiElements != null)
            {
                for (int i = 0; i < uiElements.Count; i++)
                {
                    UIListElement<T_DATA> uiElement = uiElements[i];

                    ToggleListElement<T_DATA> uiToggleElement = uiElement as ToggleListElement<T_DATA>;
                    if (uiToggleElement.AdvancedToggle.GetState())
                    {
                        return uiElement.ElementData;
                    }
                }

                if (!allowNoSelection)
                {
                    Debug.LogError("Unable to get current selected element index!");
                }
            }

			return default(T_DATA);
		}

        /// <summary>
        /// Uses the same scan as GetSelectedElement but returns the position. When no toggle is on
        /// it logs and returns 0, so a result of 0 covers both the first element being selected and
        /// no selection at all.
        /// </summary>
        public int GetSelectedElementIndex()
        {
            if (uiElements != null)
            {
                for (int i = 0; i < uiElements.Count; i++)
                {
                    UIListElement<T_DATA> uiElement = uiElements[i];

                    ToggleListElement<T_DATA> uiToggleElement = uiElement as ToggleListElement<T_DATA>;
                    if (uiToggleElement.AdvancedToggle.GetState())
                    {
                        return i;
                    }
                }

                Debug.LogError("Unable to get current selected element index!");
            }

			return 0;
		}

        /// <summary>
        /// Collects the data of every toggle that is on, in list order. It returns an empty list,
        /// never null, when the list is unset or nothing is on.
        /// </summary>
        public List<T_DATA> GetSelectedElements()
        {
            List<T_DATA> elements = new List<T_DATA>();

            if (uiElements != null)
            {
                for (int i = 0; i < uiElements.Count; i++)
                {
                    UIListElement<T_DATA> uiElement = uiElements[i];

                    ToggleListElement<T_DATA> uiToggleElement = uiElement as ToggleListElement<T_DATA>;
                    if (uiToggleElement.AdvancedToggle.GetState())
                    {
                        elements.Add(uiElement.ElementData);
                    }
                }
            }

            return elements;
        }

		/// <summary>
		/// Turns on each toggle whose data Equals the given value and turns off all others. If
		/// several elements hold equal data, all of them end up selected.
		/// </summary>
		public void SelectElement(T_DATA selectedElementData)
		{
            if (uiElements == null || uiElements.Count == 0)
            {
                Debug.LogError("Unable to select an element: no elements!");
                return;
            }

            for (int i = 0; i < uiElements.Count; i++)
            {
                UIListElement<T_DATA> uiElement = uiElements[i];

                ToggleListElement<T_DATA> uiToggleElement = uiElement as ToggleListElement<T_DATA>;
                uiToggleElement.AdvancedToggle.SetState(uiElement.ElementData.Equals(selectedElementData));
            }
		}

		public void SelectElementByIndex(int selectedElementIndex)
		{
            if (uiElements == null || uiElements.Count == 0)
            {
                Debug.LogError("Unable to select an element: no elements!");
                return;
            }

            // Clamps an index that is too large to the last element; for example, index 7 in a
            // 5-element list selects index 4. A negative index matches no i, so every toggle is
            // turned off.
            if (selectedElementIndex >= uiElements.Count && uiElements.Count > 0)
            {
				selectedElementIndex = uiElements.Count - 1;
            }

            for (int i = 0; i < uiElements.Count; i++)
            {
                UIListElement<T_DATA> uiElement = uiElements[i];

                ToggleListElement<T_DATA> uiToggleElement = uiElement as ToggleListElement<T_DATA>;
                uiToggleElement.AdvancedToggle.SetState(i == selectedElementIndex);
            }
		}

		/// <summary>
		/// Turns each toggle on exactly when its data is found by List.Contains in the given list.
		/// Entries in the given list that no element holds are ignored.
		/// </summary>
		public void SelectElements(List<T_DATA> elements)
		{
            if (uiElements == null || uiElements.Count == 0)
            {
                Debug.LogError("Unable to select elements: no elements!");
                return;
            }

            for (int i = 0; i < uiElements.Count; i++)
            {
                UIListElement<T_DATA> uiElement = uiElements[i];

                ToggleListElement<T_DATA> uiToggleElement = uiElement as ToggleListElement<T_DATA>;
                uiToggleElement.AdvancedToggle.SetState(elements.Contains(uiElement.ElementData));
            }
        }

        /// <summary>
        /// Steps back from the first selected element. At index 0, or with nothing selected (which
        /// also reports 0), it does nothing.
        /// </summary>
        public void SelectPreviousElement()
        {
            int currentSelectedElementIndex = GetSelectedElementIndex();
            if (currentSelectedElementIndex <= 0)
            {
                return;
            }

            SelectElementByIndex(currentSelectedElementIndex - 1);
        }

		/// <summary>
		/// Steps forward one element. If the last element is already selected, for example index 4
		/// of 5, it returns without change. With nothing selected the index reads 0, so index 1
		/// gets selected.
		/// </summary>
		public void SelectNextElement()
        {
            int currentSelectedElementIndex = GetSelectedElementIndex();
			if (currentSelectedElementIndex >= uiElements.Count - 1)
			{
				return;
            }

			SelectElementByIndex(currentSelectedElementIndex + 1);
		}
	}
}
