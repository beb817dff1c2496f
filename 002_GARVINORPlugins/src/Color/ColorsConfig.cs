/*
 * Asset data for ColorManager: named categories, each holding a list of per-state colors.
 */
namespace GARVINOR.Plugins.Color{
using UnityEngine;

public class ColorsConfig : ScriptableObject {

    [System.Serializable]
    public struct ColorCategory {

        public string Name;
        public ColorState[] States;
    }
    [System.Serializable]
    public struct ColorState {

        public State State;
        public Color Color;
    }
    /// <summary>
    /// Declaration order sets the numbers that UIColorSetter blends between, so reordering the
    /// values changes its fades.
    /// </summary>
    public enum State {

        Normal,
        Highlighted,
        Pressed,
        Disabled,
        Selected,
        Valid,
        Invalid
    }
    public ColorCategory[] Categories;
}
}
