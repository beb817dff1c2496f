/*
 * Looks up colors by category name and state in a serialized ColorsConfig, and exposes the most
 * recently constructed manager through the static Instance.
 */
namespace GARVINOR.Plugins.Color{
using UnityEngine;

public class ColorManager : MonoBehaviour {

    public static ColorManager Instance{get; private set;}


    public ColorManager()
        {
            Instance = this;
        }



    [SerializeField] private ColorsConfig config;

    /// <summary>
    /// Scans every category whose Name matches, so a later category with the same name is searched
    /// if an earlier one lacks the state, and returns the first match. On no match it logs unless
    /// logError is false, outputs white and returns false.
    /// </summary>
    public bool TryGetColor(string category, ColorsConfig.State state, out Color color, bool logError = true)
    {
        for (int i = 0; i < config.Categories.Length; i++)
        {
            ColorsConfig.ColorCategory colorCategory = config.Categories[i];
            if (colorCategory.Name != category)
            {
                continue;
            }
            for (int j = 0; j < colorCategory.States.Length; j++)
            {
                ColorsConfig.ColorState colorState = colorCategory.States[j];
                if (colorState.State != state)
                {
                    continue;
                }
                color = colorState.Color;
                return true;
            }
        }
        if (logError)
        {
            Debug.LogErrorFormat("Unable to find {0}/{1} color!", category, state);
        }
        color = Color.white;
        return false;
    }
}
}
