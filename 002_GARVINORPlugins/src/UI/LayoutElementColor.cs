using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Plugins.UI
{
    /// <summary>
    /// Changes the LayoutElement normal color based on the sibling index between two colors.
    /// </summary>
    public class LayoutElementColor : MonoBehaviour
    {
        /// <summary>
        /// The color of the elements when the sibling index is odd.
        /// </summary>
        [SerializeField]
        private UnityEngine.Color oddColor;
        /// <summary>
        /// The color of the elements when the sibling index is even.
        /// </summary>
        [SerializeField]
        private UnityEngine.Color evenColor;

        /// <summary>
        /// The reference of the sibling Button component.
        /// </summary>
        private Button button;

        /// <summary>
        /// Overriden Start method. Grabs the Button reference and its sibling index and sets the color accordingly.
        /// </summary>
        public void Start()
        {
            button = GetComponent<Button>();
            RectTransform rectTfm = GetComponent<RectTransform>();
            ColorBlock cBlock = button.colors;

            if (rectTfm.GetSiblingIndex() % 2 == 0)
            {
                cBlock.normalColor = evenColor;
            }
            else
            {
                cBlock.normalColor = oddColor;
            }
            button.colors = cBlock;
        }
    }
}
