/*
 * Viewer for a hotspot entity. SelectionBase makes scene clicks on its children select this
 * object.
 */
using UnityEngine;
using GARVINOR.Plugins.Vector;
using GARVINOR.Plugins.DeterministGame;

namespace GARVINOR.Games.Gladiabots
{
    [SelectionBase]
    public class HotspotViewer : GladiabotsEntityViewer
    {
        public HotspotViewer() : base() { }
    }
}
