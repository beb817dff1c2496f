/*
 * Colors groups of UI Graphics from ColorManager on every LateUpdate, in edit mode as well as play
 * mode. Each group blends the colors of the two states that bracket a fractional stateF. The enum
 * field and the float field are kept in step, and whichever changed since the previous frame
 * drives the other. In play mode, rich-text Text components also have [State]…[/State] tags
 * replaced with color tags for that category.
 */
using UnityEngine.UI;
using HeavyDutyInspector;

namespace GARVINOR.Plugins.Color{
using UnityEngine;

[ExecuteInEditMode]
public class UIColorSetter : MonoBehaviour {

    [System.Serializable]
    public struct GraphicsColor {

        public string Category;
        public Graphic[] Graphics;
    }
    /// <summary>
    /// Each entry names a ColorManager category and the graphics that take its color.
    /// </summary>
    [SerializeField] public GraphicsColor[] graphicsColors;
    [SerializeField] public ColorsConfig.State state;
    [SerializeField] public float stateF;
    [Button("Set colors", "SetColors", true)]
    public bool _SetColorsButton;
    private ColorsConfig.State previousState;
    private float previousStateF;

    protected virtual void LateUpdate()
    {
        // The enum is checked first, so if both fields changed in the same frame, state wins and
        // stateF is reset to its whole number.
        if (state != previousState)
        {
            stateF = (int)state;
            previousState = state;
            previousStateF = stateF;
        }
        else if (stateF != previousStateF)
        {
            // The cast truncates, so typing 2.7 selects Pressed while stateF keeps 2.7 for
            // blending.
            state = (ColorsConfig.State)(int)stateF;
            previousStateF = stateF;
            previousState = state;
        }
        SetColors();
    }

    private void SetColors()
    {
        if (graphicsColors == null || graphicsColors.Length < 1)
        {
            return;
        }
        ColorsConfig.State[] allStates = System.Enum.GetValues(typeof(ColorsConfig.State)) as ColorsConfig.State[];
        for (int i = 0; i < graphicsColors.Length; i++)
        {
            GraphicsColor graphicsColor = graphicsColors[i];
            // Example: stateF 1.25 gives Highlighted (floor) and Pressed (ceil) with t 0.25, a
            // quarter of the way toward Pressed. A whole number gives the same state twice.
            float state1F = Mathf.Floor(stateF);
            float state2F = Mathf.Ceil(stateF);
            ColorsConfig.State state1 = (ColorsConfig.State)(int)state1F;
            ColorsConfig.State state2 = (ColorsConfig.State)(int)state2F;
            Color color1;
            ColorManager.Instance.TryGetColor(graphicsColor.Category, state1, out color1);
            Color color2;
            ColorManager.Instance.TryGetColor(graphicsColor.Category, state2, out color2);
            Color finalColor = Color.Lerp(color1, color2, stateF - state1F);
            for (int j = 0; j < graphicsColor.Graphics.Length; j++)
            {
                Graphic graphic = graphicsColor.Graphics[j];
                // Only the blended RGB is applied, and each graphic keeps its own alpha.
                graphic.color = ColorTools.MixRGBAndA(finalColor, graphic.color);
                if (Application.isPlaying)
                {
                    // In edit mode this is skipped, so the bracket markup saved in the scene stays
                    // as authored.
                    if (graphic is Text && (graphic as Text).supportRichText)
                    {
                        Text text = graphic as Text;
                        for (int k = 0; k < allStates.Length; k++)
                        {
                            ColorsConfig.State specificState = allStates[k];
                            string specificStateString = specificState.ToString();
                            Color specificColor;
                            if (ColorManager.Instance.TryGetColor(graphicsColor.Category, specificState, out specificColor, false))
                            {
                                string richStatesString = text.text;
                                // ToHex has no #, so the format adds it. The result is written
                                // back, so once a tag is replaced, later frames find nothing left
                                // to replace.
                                richStatesString = richStatesString.Replace(string.Format("[{0}]", specificStateString), string.Format("<color=#{0}>", specificColor.ToHex()));
                                richStatesString = richStatesString.Replace(string.Format("[/{0}]", specificStateString), "</color>");
                                text.text = richStatesString;
                            }
                        }
                    }
                }
            }
        }
    }
}
}
