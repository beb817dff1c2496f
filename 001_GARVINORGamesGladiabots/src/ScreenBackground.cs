using GARVINOR.Plugins.UI;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class ScreenBackground : AdvancedUIMonoBehaviour
    {
        // Properties
        public static ScreenBackground Instance
        {
            get;
            private set;
        }

        // Init
        public ScreenBackground()
        {
            // Every construction overwrites Instance, so the object built most recently is the one
            // exposed.
            Instance = this;
        }
    }
}
