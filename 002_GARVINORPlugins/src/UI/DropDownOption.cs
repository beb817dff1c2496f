using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// A reusable component attached to an option entry of a DropDown list.
    /// </summary>
    public class DropDownOption : MonoBehaviour
    {
        /// <summary>
        /// The simple text to display.
        /// </summary>
        [SerializeField]
        private Text text;
        /// <summary>
        /// The parent list this option belongs to.
        /// </summary>
        private DropDown list;
        /// <summary>
        /// The index of this option.
        /// </summary>
        private int index;

        /// <summary>
        /// Initializes the option with the parent list, index and the string to display.
        /// </summary>
        public void Init(DropDown list, int index, string content)
        {
            this.list = list;
            this.index = index;
            this.text.text = content;
        }

        /// <summary>
        /// Called when this option is clicked. Calls the parent list to select then the index for this option.
        /// </summary>
        public void OnOptionClick()
        {
            list.OnOptionClick(index);
        }
    }
}
