/*
 * Test behaviour that toggles the assigned RectTransform's visibility on the frame Space is
 * pressed.
 */
using GARVINOR.Plugins.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIHideTest : MonoBehaviour
{
    // Members
    [SerializeField] private RectTransform rectTfm;

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Space))
        {
            rectTfm.ToggleVisibility();
        }
    }
}
