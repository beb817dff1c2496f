/*
 * An empty screen that keeps only the behavior inherited from GladiabotsUIScreen.
 */
using GARVINOR.Plugins.Camera;
using GARVINOR.Plugins.UI;
using UnityEngine;

namespace GARVINOR.Games.Gladiabots
{
    public class BotEditorScreen : GladiabotsUIScreen
    {
    }
}
