using System.Linq;
using System.Text;
using GARVINOR.Plugins.Transform;
using UnityEngine;
using UnityEngine.UI;

namespace GARVINOR.Games.Gladiabots
{
    /// <summary>
    /// What the screen shows of the Game scene beyond the UI's texts and controls, one line per object, for the typed
    /// input's `show`: the entity viewers of the world, the stat bars, the bot model of the blueprint preview.
    /// </summary>
    public static partial class GameScene
    {
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            // Each entity viewer: its position (engine units), and the fill of its health and shield bars where shown.
            foreach (GladiabotsEntityViewer viewer in Game.EntityViewersParentTfm.GetComponentsInChildren<GladiabotsEntityViewer>())
            {
                sb.Append(viewer.transform.GetScenePath()).Append(' ').Append(viewer.transform.position);
                BarFill(sb, viewer.transform.Find("UI/HealthBar"), "health");
                BarFill(sb, viewer.transform.Find("UI/ShieldBar"), "shield");
                sb.Append('\n');
            }
            foreach (StatBar bar in Canvas.GetComponentsInChildren<StatBar>())
            {
                sb.Append(bar.transform.GetScenePath()).Append(" [StatBar]");
                foreach (Image cell in bar.GetComponentsInChildren<Image>())
                {
                    sb.Append(' ').Append(CellNames[System.Array.IndexOf(CellColors, cell.color)]);
                }
                sb.Append('\n');
            }
            UnityEngine.Transform bot = Canvas.Find("BlueprintsScreen/BotContainer");
            if (bot.gameObject.activeInHierarchy && bot.childCount > 0)
            {
                sb.Append(bot.GetScenePath()).Append(" [Model] ");
                sb.Append(string.Join(" ", bot.GetComponentsInChildren<UnityEngine.Transform>().Skip(1).Select(part => part.name))).Append('\n');
            }
            return sb.ToString();
        }

        private static void BarFill(StringBuilder sb, UnityEngine.Transform group, string name)
        {
            if (group != null && group.gameObject.activeInHierarchy)
            {
                sb.Append(' ').Append(name).Append(' ').Append(Mathf.RoundToInt(group.Find("Bar").localScale.x * 100f)).Append('%');
            }
        }
    }
}
