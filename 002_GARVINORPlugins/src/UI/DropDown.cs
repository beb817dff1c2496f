using GARVINOR.Plugins.Enum;
using HeavyDutyInspector;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// A class to imitate the behaviour of a dropdown list - containing a simple string to properly display what the dropdown is displaying and a list with various options that can be clicked and which will trigger events.
    /// Doesn't use any unitys dropdown components, basically everything is a RectTransform.
    /// </summary>
    public class DropDown : AdvancedUIMonoBehaviour
    {
        /// <summary>
        /// This event is executed when an option is selected. Returns as parameter the option index.
        /// </summary>
        public event OnOptionSelectedDLG OnOptionSelected;
        /// <summary>
        /// Static reference to which dropdown is currently displayed so it can hide the previous displayed dropdown when displaying a new one.
        /// </summary>
        private static DropDown displayedDD = null;
        /// <summary>
        /// A simple string component to display the selected option. Not nullable. Required to hold the size for the option prefabs.
        /// </summary>
        [SerializeField]
        private Text selectedText;
        /// <summary>
        /// RectTransform of the list displaying the options. Displays/Hides when the Button or this dropdown ToggleList method is called.
        /// </summary>
        [SerializeField]
        private RectTransform listRT;
        /// <summary>
        /// The dropdown option prefab to populate the dropdown list with. Not nullable.
        /// </summary>
        [SerializeField]
        private GameObject optionPfb;
        /// <summary>
        /// RectTransform that displays all options. It's to hold the vertical layout group for instanced prefabs.
        /// </summary>
        [SerializeField]
        private RectTransform optionsTableRT;
        /// <summary>
        /// The arrow that gets rotated when ToggleList/Hide/Show is called.
        /// </summary>
        [SerializeField]
        private RectTransform arrowIconRT;
        /// <summary>
        /// The canvas RectTransform that this dropdown options get parented to when they are displayed. Gets set at Start.
        /// </summary>
        [SerializeField]
        private RectTransform parentRT;
        /// <summary>
        /// An additional height adjustments to the options table.
        /// </summary>
        [SerializeField]
        private float optionsTableAdditionalHeight;
        /// <summary>
        /// Strings that contains the available options.
        /// </summary>
        private string[] optionStrs;

        /// <summary>
        /// Utility method to hide the dropdown list that is the currently displayed one.
        /// </summary>
        public static void HideDisplayedDropDown()
        {
            if (displayedDD != null)
            {
                displayedDD.ToggleList();
            }
        }

        #region RectTransform parent

        /// <summary>
        /// Overriden Start method. Calls base and grabs the Canvas RectTransform for the options list to be parented to when displayed.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            if (parentRT == null)
            {
                parentRT = listRT.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
            }
        }


        /// <summary>
        /// [Optional] Changes the reference to the canvas RectTransform set in Start.
        /// </summary>
        public void SetParentRT(RectTransform parentRT)
        {
            this.parentRT = parentRT;
        }

        #endregion

        #region init

        /// <summary>
        /// [Optional] Initializes the dropdown with an Enum.
        /// </summary>
        public void InitForEnum<T>([Optional]T selectedOption)
        {
            T[] values = EnumTools.GetEnumValues<T>();
            string[] strs = new string[values.Length];
            int selectedOptionIdx = 0;
            for (int i = 0; i < values.Length; i++)
            {
                strs[i] = values[i].ToString();
                if (strs[i] == selectedOption.ToString())
                {
                    selectedOptionIdx = i;
                }
            }
            InitForStrings(strs, selectedOptionIdx);
        }

        /// <summary>
        /// [Optional] Initializes the dropdown with an string array and a selected index.
        /// </summary>
        public void InitForStrings(string[] optionStrs, int selectedOptionIndex = 0)
        {
            this.optionStrs = optionStrs;

            foreach (DropDownOption oldOption in optionsTableRT.GetComponentsInChildren<DropDownOption>(true))
            {
                Destroy(oldOption.gameObject);
            }
            for (int i = 0; i < this.optionStrs.Length; i++)
            {
                GameObject optionGO = GameObject.Instantiate(optionPfb, Vector3.zero, Quaternion.identity) as GameObject;
                RectTransform optionRT = optionGO.GetComponent<RectTransform>();
                optionRT.SetParent(optionsTableRT);
                optionRT.localScale = Vector3.one;
                DropDownOption ddOption = optionGO.GetComponent<DropDownOption>();
                ddOption.Init(this, i, this.optionStrs[i]);
            }
            OnOptionClick(selectedOptionIndex);
        }

        #endregion

        #region list show and hide
        /// <summary>
        /// Hide or Show the options list depending on their current display state.
        /// Also parents it to the out of canvas RectTransfrom when displayed, which makes it be on top of whatever component it is displayed near to.
        /// </summary>
        public void OnButtonClick()
        {
            ToggleList();
        }

        /// <summary>
        /// Toggles the option list.
        /// Also parents it to the out of canvas RectTransfrom when displayed, which makes it be on top of whatever component it is displayed near to.
        /// </summary>
        public void ToggleList()
        {
            if (listRT.IsShown(RectTransformHidingMethod.Auto))
            {
                HideList();
            }
            else
            {
                ShowList();
            }
        }

        /// <summary>
        /// Shows the option list.
        /// Also parents it to the out of canvas RectTransfrom when displayed, which makes it be on top of whatever component it is displayed near to.
        /// </summary>
        public void ShowList()
        {
            if (listRT.IsShown(RectTransformHidingMethod.Auto))
            {
                return;
            }

            listRT.Show(false, RectTransformHidingMethod.Auto);
            //parent it to something outside the canvas, so HoverToggle works when options get covered.
            listRT.SetParent(parentRT);
            listRT.SetAsLastSibling();

            //hides any other dropdown that may still be open
            HideDisplayedDropDown();
            displayedDD = this;

            //rotates the arrow icon
            arrowIconRT.eulerAngles = 180 * Vector3.forward;
        }

        /// <summary>
        /// Hides the option list.
        /// Also parents it to the dropdown canvas RectTransfrom it is already contained within.
        /// </summary>
        public void HideList()
        {
            if (!listRT.IsShown(RectTransformHidingMethod.Auto))
            {
                return;
            }

            listRT.Hide(false, RectTransformHidingMethod.Auto);
            listRT.SetParent(RectTfm);

            if (displayedDD == this)
            {
                displayedDD = null;
            }

            //rotates the icon back
            arrowIconRT.eulerAngles = Vector3.zero;
        }

        #endregion

        #region select option
        /// <summary>
        /// Called by an option in the list when it is clicked.
        /// </summary>
        /// <param name="optionIndex"></param>
        public void OnOptionClick(int optionIndex)
        {
            SelectOptionByIndex(optionIndex, true);
            HideList();
        }


        /// <summary>
        /// Selects an option by its index.
        /// </summary>
        public void SelectOptionByIndex(int optionIndex, bool triggerEvent = true)
        {
            selectedText.text = optionStrs[optionIndex];
            if (triggerEvent && OnOptionSelected != null)
            {
                OnOptionSelected(optionIndex);
            }
        }

        /// <summary>
        /// Selects an option by the provided enum value.
        /// </summary>
        public void SelectOptionByEnum<T>(T option, bool triggerEvent = true)
        {
            T[] values = EnumTools.GetEnumValues<T>();
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].ToString() == (option.ToString()))
                {
                    SelectOptionByIndex(i, triggerEvent);
                    return;
                }
            }
            //default to the first one
            SelectOptionByIndex(0, triggerEvent);
        }
        #endregion

        #region MonoBehaviour
        /// <summary>
        /// Update method to follow the RectTransform position - parenting it directly to the RectTransform didn't seem to work to make it follow the position on the screen when scrolling with a ScrollRect.
        /// </summary>
        private void Update()
        {
            listRT.position = RectTfm.position;
        }
        private void OnDestroy()
        {
            GameObject.Destroy(listRT.gameObject);
        }
        #endregion

        #region callback definitions

        /// <summary>
        /// Signature of the callback to the event that is fired when an option from the dropdown is selected.
        /// </summary>
        public delegate void OnOptionSelectedDLG(int optionIndex);

        #endregion
    }
}
